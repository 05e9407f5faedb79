using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using static Play;
using Object = UnityEngine.Object;

public class Scratch
{
    readonly ITestOutputHelper o;
    public Scratch(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Debug()
    {
        string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rhr-" + System.Guid.NewGuid().ToString("N"));
        Start("mainmenu", folder);
        Run("wait 2", "click Canvas/MainMenu/ProfileSelect/Profile0/Select", "set Canvas/MainMenu/NewProfile/Name Alice", "click Canvas/MainMenu/NewProfile/OK");
        Start("house", folder);
        Run("wait 2");
        string console(string c) => Run("key BackQuote", "set Canvas/Hud/ConsoleHud/Input " + c, "key Return");
        console("stealpickupold");
        Run("walk -12 0 0", "look House/Lift/CarSpot/CarOnLift(Clone)", "press FunctionE", "wait 0.5", "hold Function1 0.1");
        Run("down Function1", "wait 7", "up Function1");
        var st = Object.FindObjectOfType<CarsDisassembleController>().storageForParts;
        o.WriteLine("storage: " + string.Join(",", st.itemsList.Select(x => x.itemAsset.name + "/" + x.id)));
        var mc2 = MinigamesContainer.instance;
        o.WriteLine("before: mg " + mc2.currentMinigame + " own " + mc2.currentMinigame.hasOwnCamera + " exit " + mc2.currentMinigame.exitOnInteract + " timeout " + mc2.minigameControlTimeout + " t " + Time.time + " mcactive " + mc2.isActiveAndEnabled);
        Rewired.ReInput.Press("FunctionE");
        for (int k = 0; k < 3; k++) { Engine.Step(); var pl = (Rewired.Player)typeof(MinigamesContainer).GetField("player", System.Reflection.BindingFlags.NonPublic|System.Reflection.BindingFlags.Instance).GetValue(mc2); o.WriteLine("frame " + Time.frameCount + " down " + GameController.player.GetButtonDown("FunctionE") + " mcplayer " + (pl == null ? "null" : pl.GetButtonDown("FunctionE").ToString()) + " mg " + mc2.currentMinigame + " n " + Object.FindObjectsOfType<MinigamesContainer>().Length); }
        Run("wait 1");
        o.WriteLine("mg " + MinigamesContainer.instance.currentMinigame + " cut " + PlayerController.instance.isCutscene + " cam " + PlayerController.instance.GetCurrentCamera() + " fps " + PlayerController.instance.ufpsController.enabled);
        o.WriteLine(Run("walk -3 0 0", "look House/Bed", "screen", "press FunctionE", "wait 0.5", "screen", "click Canvas/Hud/SleepWindow(Clone)/Exit"));
        foreach (var f in System.IO.Directory.GetFiles(folder, "*", System.IO.SearchOption.AllDirectories)) if (f.Contains("items")) o.WriteLine(f + ": " + System.IO.File.ReadAllText(f));
    }
}
