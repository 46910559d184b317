// Stand-in for the Sharpnado.Tabs package, which no registry serves. Its initializer readies the
// platform renderers of the tabs; there is no platform here, so it has nothing to do.
namespace Sharpnado.Tabs
{
    public static class Initializer
    {
        public static void Initialize(bool loggerEnable, bool debugLogEnable)
        {
        }
    }
}
