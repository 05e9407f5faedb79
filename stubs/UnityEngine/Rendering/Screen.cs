// Stand-in for UnityEngine.Screen, Resolution, Cursor and QualitySettings: the display settings, kept as values.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        public static bool fullScreen = true;
        public static Resolution[] resolutions => new[] { R(1280, 720), R(1366, 768), R(1600, 900), R(1920, 1080) };

        static Resolution R(int w, int h) => new Resolution { width = w, height = h, refreshRate = 60 };

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Width and height change at once here, while Unity applies a new resolution only
            // after the current frame ends.
            Screen.width = width; Screen.height = height; fullScreen = fullscreen;
        }
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public static class QualitySettings
    {
        static int level = 5;
        public static int vSyncCount = 1;

        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = Mathf.Clamp(index, 0, 5);
    }
}
