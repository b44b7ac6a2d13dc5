// Part of the engine stand-in: the screen (1024x768 by default, set with StandIn.SetScreen).

namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;
    }

    public static class Screen
    {
        static readonly Resolution[] modes =
        {
            Mode(800, 600), Mode(1024, 768), Mode(1280, 720), Mode(1280, 800), Mode(1280, 1024),
            Mode(1366, 768), Mode(1440, 900), Mode(1600, 900), Mode(1680, 1050), Mode(1920, 1080),
        };

        public static int width { get; private set; } = 1024;
        public static int height { get; private set; } = 768;
        static bool mFullScreen;
        static bool? mPendingFullScreen;
        /// <summary>A change takes effect at the end of the frame.</summary>
        public static bool fullScreen { get { return mFullScreen; } set { mPendingFullScreen = value; } }

        /// <summary>The screen's mode when full screen, else the desktop's (the largest mode).</summary>
        public static Resolution currentResolution
        {
            get { return fullScreen ? Mode(width, height) : modes[modes.Length - 1]; }
        }

        public static Resolution[] resolutions { get { return (Resolution[])modes.Clone(); } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Set(width, height);
            fullScreen = fullscreen;
        }

        internal static void Set(int w, int h) { width = w; height = h; }

        internal static void EndFrame()
        {
            if (mPendingFullScreen.HasValue) mFullScreen = mPendingFullScreen.Value;
            mPendingFullScreen = null;
        }

        static Resolution Mode(int w, int h) { return new Resolution { width = w, height = h, refreshRate = 60 }; }
    }
}
