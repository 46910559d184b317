// Stand-in for the programme's SOAP back end (the services of 003_WSClient).
namespace ElsaZa.StandIn
{
    public static class SoapRoutes
    {
        public static void Map(WebApplication app, DataFolder data)
        {
        }
    }
}
