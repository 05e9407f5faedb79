using UnityEngine;

public static partial class Scenes
{
    // The splash screen: LogoController passes to the main menu on any key or after 2 seconds.
    static void Logo()
    {
        Controllers();
        var canvas = new GameObject("Canvas", typeof(RectTransform));
        Label(canvas.transform, "Logo", "Real House Robbery");
        LoadingScreen(canvas.transform);
        new GameObject("Logo").AddComponent<LogoController>();
    }
}
