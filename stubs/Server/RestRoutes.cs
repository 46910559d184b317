// Stand-in for the programme's REST back end (the calls of 001_APIClient).
namespace ElsaZa.StandIn
{
    public static class RestRoutes
    {
        public static void Map(WebApplication app, DataFolder data)
        {
        }
    }
}
