// Stand-in for UnityEngine.Screen and Resolution: a fixed portrait phone screen, 1080 x 1920.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        public static int width => 1080;
        public static int height => 1920;
        public static float dpi => 440;
        public static Resolution currentResolution => new Resolution { width = width, height = height };
    }
}
