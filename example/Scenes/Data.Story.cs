/*
 * Sets up the story data: two neighbourhood locations, the waypoint translations, three houses
 * with tenants and hints, and four stories whose calls unlock hints. Helper builders turn short
 * argument lists into assets, register each one in its shared list (houses, stories, storyline)
 * and return it for further setup. Story keeps houseBoughtStory last in stories. storyline keeps
 * creation order, and the scene builders index into it.
 */
using System.Collections.Generic;
using UnityEngine;

// The story: stories with their calls, the houses to rob (shared by the heist maps) with their hints and tenants' routines.
public static partial class Data
{
    public static List<HouseAsset> houses;
    public static List<HouseLocationAsset> locations;
    public static List<TranslationController.TranslationWaypoint> waypoints;
    public static TutorialAsset callsTutorial;
    public static List<StoryAsset> storyline;

    static Sprite Photo(string name)
    {
        // A blank 8×8 texture, with its pivot at the bottom-left corner, stands in as the photo.
        var s = Sprite.Create(new Texture2D(8, 8), new Rect(0f, 0f, 8f, 8f), Vector2.zero);
        s.name = name;
        return s;
    }

    static DialogAsset Dialog(string name, bool quick, params string[] pages)
    {
        var d = Asset<DialogAsset>(name);
        // Every dialog gets the same owner text, since Text returns one asset per key.
        d.localizedDialogOwner = Text("Vinny");
        d.isQuickCall = quick;
        foreach (string p in pages) d.texts.Add(new DialogAsset.DialogItem { localizedText = Text(p) });
        return d;
    }

    static StoryAsset Story(string name, string quest, DialogAsset call)
    {
        var s = Asset<StoryAsset>(name);
        s.localizedQuestText = Text(quest);
        s.phoneDialog = call;
        // Inserting before houseBoughtStory keeps it last: [House bought] becomes [Vinny's call,
        // House bought], then [Vinny's call, Front door, House bought].
        stories.Insert(stories.IndexOf(houseBoughtStory), s);
        storyline.Add(s);
        return s;
    }

    static HouseHintAsset HouseHint(HouseAsset house, string text, HouseHintAsset.HintTypes type, bool doable = false, int price = 0)
    {
        // Prefixing the address keeps asset names apart when two houses share a hint text. The
        // localized text is still shared by key.
        var h = Asset<HouseHintAsset>(house.name + ": " + text);
        h.localizedHintDescription = Text(text);
        h.hintType = type;
        h.isDoable = doable;
        h.hintPrice = price;
        house.hintAssets.Add(h);
        return h;
    }

    // A house with its tenants; each routine is (start hour, end hour, waypoint) and covers the whole day.
    static HouseAsset HouseAt(string address, HouseLocationAsset location, params object[][] tenants)
    {
        var h = Asset<HouseAsset>(address);
        h.localizedAdressName = Text(address);
        h.houseLocationAsset = location;
        h.housePhoto = Photo(address);
        foreach (object[] t in tenants)
        {
            var r = Asset<HumanRoutineAsset>((string)t[0]);
            // Each tenant array must hold a name and then whole triples of boxed int, int, string.
            // For { "Mrs Maple", 0, 12, "Bedroom", 12, 0, "Kitchen" }, i takes the values 1 and 4.
            // Spans that cross midnight, such as 22 to 8, are stored as given.
            for (int i = 1; i < t.Length; i += 3)
                r.routines.Add(new HumanRoutineAsset.RoutineElement { hourStart = (int)t[i], hourEnd = (int)t[i + 1], waypointName = (string)t[i + 2] });
            h.routines.Add(r);
        }
        houses.Add(h);
        return h;
    }

    static void CreateStory()
    {
        locations = new List<HouseLocationAsset>();
        foreach (string[] l in new[] { new[] { "Green Hills", "neighborhood1" }, new[] { "Old Town", "neighborhood2" } })
        {
            var loc = Asset<HouseLocationAsset>(l[0]);
            loc.localizedLocationName = Text(l[0]);
            loc.sceneName = l[1];
            locations.Add(loc);
        }
        waypoints = new List<TranslationController.TranslationWaypoint>();
        foreach (string w in new[] { "Unknown", "Outside", "Bedroom", "Kitchen", "Saloon", "Garden" })
            waypoints.Add(new TranslationController.TranslationWaypoint { objectName = w, translation = Text(w).name });
        // This list must exist before the first HouseAt call, which adds to it. The heist houses
        // join the same list later.
        houses = new List<HouseAsset>();
        var birch = HouseAt("12 Birch Lane", locations[0], new object[] { "Mr Birch", 22, 8, "Bedroom", 8, 17, "Outside", 17, 22, "Saloon" },
            new object[] { "Mrs Birch", 23, 7, "Bedroom", 7, 23, "Kitchen" });
        var tv = HouseHint(birch, "A big TV in the saloon", HouseHintAsset.HintTypes.Hint, true, 100);
        tv.photo = Photo("tv hint");
        var key = HouseHint(birch, "A spare key lies under the mat", HouseHintAsset.HintTypes.Hint);
        HouseHint(birch, "Bring back the neighbour's laptop", HouseHintAsset.HintTypes.Request, true, 250);
        var night = HouseHint(birch, "Mr Birch sleeps until 8", HouseHintAsset.HintTypes.Hint);
        night.unlocksHouseRoutines = birch;
        // Sets both routine flags, whereas the heist's morning hint sets only the second.
        night.unlocksRoutineFirst = night.unlocksRoutineSecond = true;
        var maple = HouseAt("5 Maple Court", locations[0], new object[] { "Mrs Maple", 0, 12, "Bedroom", 12, 0, "Kitchen" });
        HouseHint(maple, "A safe behind the painting", HouseHintAsset.HintTypes.Hint, true, 300);
        var mill = HouseAt("7 Mill Lane", locations[1], new object[] { "Mr Mill", 0, 24, "Saloon" });
        HouseHint(mill, "Dogs in the yard", HouseHintAsset.HintTypes.Hint);

        storyline = new List<StoryAsset>();
        callsTutorial = Asset<TutorialAsset>("Phone calls");
        callsTutorial.localizedTutorialTitle = Text("Phone calls");
        callsTutorial.localizedTutorialDesc = Text("Answer the phone when it rings.");
        tutorials.Add(callsTutorial);
        // The tutorial: the first heist's stories (a new game plays them in neighborhood1).
        var call = Story("Vinny's call", "Pick up the watch", Dialog("Vinny's call", false, "Hey kid, it's Vinny.", "I hear you need cash.", "Start with the watch in 9 Cedar Road."));
        call.showTutorialAsset = callsTutorial;
        call.unlockHint = key;
        call.isTutorial = true;
        var quick = Dialog("Vinny's tip", true, "Got a tip on 12 Birch Lane.", "Meet me at the front door.");
        quick.unlocksHints.Add(tv);
        Story("Front door", "Go to the front door", quick).isTutorial = true;
        var plan = Story("The plan", "Reach level 2", Dialog("The plan", false, "Good. Now learn the trade.", "Come back at level 2."));
        plan.isAutoShowDialog = true;
        plan.unlockHint = night;
        Story("Boom", "Check the garage", null);
        houseBoughtStory.localizedQuestText = Text("Buy a house of your own");
    }
}
