// Stand-in for the Sharpnado.Shades package, which no registry serves. Its initializer readies the
// platform renderers of the shadows; there is no platform here, so it has nothing to do.
namespace Sharpnado.Shades
{
    public static class Initializer
    {
        public static void Initialize(bool loggingEnabled, bool debugLogginEnabled = true)
        {
        }
    }
}
