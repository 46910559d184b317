// Stand-in for the Xamarin.CommunityToolkit package, which no registry serves. XCT.Init keeps the
// toolkit's platform renderers from being trimmed away; there is no platform here.
namespace Xamarin.CommunityToolkit.Helpers
{
    public static class XCT
    {
        public static void Init()
        {
        }
    }
}
