/*
 * Drives the home scene through scripted input and checks the result on two sides: the game's
 * static state (cash, inventory, story and hint flags, saved records) and the text of the screen
 * dump. Each test calls Start, sends command strings through Run, then asserts. OpenWebsite and
 * Give build common setups: one walks to the computer and picks a site tab, the other puts items
 * straight into the bag. OakHint and Saved read results back. Tests that read save files call
 * Start(true), because Saved only looks in profile 0's folder.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

// At home: the computer's website, the workbench, the storage chest, decorating; each run with no exception.
public class HomeTests : NoExceptions
{
    /// <summary>
    /// Every website path sits under the pause canvas, so site clicks and screen lines are built on
    /// this prefix.
    /// </summary>
    const string Site = "Canvas/Pause/";
    /// <summary>
    /// Path of the first hint entry under the house on the forum; the buy button and the hint text
    /// both hang off it.
    /// </summary>
    const string Hint = Site + "HintForum/hintElementSpot/House(Clone)/hintElementSpot/Hint(Clone)/";

    // The house, saved to profile 0 with its story done when asked.
    static void Start(bool saved = false)
    {
        // The profile id is set only when saved is true, but the story flags are always assigned,
        // so a plain Start marks every story not done again.
        Play.Start("house");
        if (saved) SaveController.currentProfileId = 0;
        Data.stories.ForEach(s => s.isDone = saved);
        // Gives the freshly loaded scene a second before any test sends input.
        Run("wait 1");
    }

    /// <summary>
    /// The tests use index 0 as the hint bought on the forum and index 1 as the job accepted on the
    /// jobs forum.
    /// </summary>
    static HouseHintAsset OakHint(int i) => Data.houses.Find(h => h.name == "5 Oak Street").hintAssets[i];

    static string Run(params string[] commands) => Play.Run(commands);

    /// <summary>
    /// Walks two units left to face the computer, uses it, waits three seconds for the site to
    /// open, then clicks the named tab on the site bar.
    /// </summary>
    static void OpenWebsite(string tab) => Run("walk -2 0 0", "look House/Computer", "press FunctionE", "wait 3", "click " + Site + "Auctions/Website/" + tab);

    static void Give(params string[] items)
    {
        // Each item gets its name plus 1 as its id, so Give("Watch") creates Watch1, the id the
        // save checks look up.
        foreach (string item in items) PlayerInventory.instance.AddItem(Data.items.Find(i => i.name == item), 100f, item + "1", "", false, true);
    }

    [Fact]
    public void BuyingAHouseHintOnTheForum()
    {
        Start();
        OpenWebsite("Forum");
        // With no cash set the buy button refuses the click, and Run's text reports cannot click.
        Assert.Contains("cannot click", Run("click " + Hint + "buyButton"));
        PlayerInventory.cash = 150;
        string screen = Run("wait 0.1", "click " + Hint + "buyButton", "wait 0.5", "screen");
        // Cash goes from 150 to 50, so the hint costs 100 here.
        Assert.Equal(50, PlayerInventory.cash);
        Assert.True(OakHint(0).isKnown);
        Assert.Contains(Hint + "hintText: The back window is never locked", screen);
        Assert.Contains("Canvas/Hud/HintHud/hintTitleText: Hint Discovered", screen);
    }

    [Fact]
    public void AcceptingAJobOnTheJobsForum()
    {
        Start();
        OpenWebsite("Jobs");
        string screen = Run("click " + Site + "JobsForum/hintElementSpot/Job(Clone)/acceptButton", "wait 0.5", "screen");
        Assert.Contains(Site + "JobsForum/hintElementSpot/Job(Clone)/acceptedText/Text: Accepted", screen);
        Assert.Contains("Canvas/Hud/HintHud/hintTitleText: Job Accepted", screen);
        // Accepting the job sets isKnown on the Oak Street hint at index 1, the same flag that
        // buying sets on index 0.
        Assert.True(OakHint(1).isKnown);
    }

    [Fact]
    public void JobsStayInReachAfterSwitchingToAShorterLocation()
    {
        Start();
        // Making every request purchasable fills the jobs list, and the Mill Lane hint is turned
        // into a known, purchasable request so that a second location tab exists.
        foreach (HouseHintAsset job in Data.houses.SelectMany(h => h.hintAssets).Where(h => h.hintType == HouseHintAsset.HintTypes.Request)) job.isPurchasable = true;
        HouseHintAsset mill = Data.houses.Find(h => h.name == "7 Mill Lane").hintAssets[0];
        mill.hintType = HouseHintAsset.HintTypes.Request;
        mill.isPurchasable = mill.isKnown = true;
        OpenWebsite("Jobs");
        // The list is scrolled down twice before the location tab is clicked; the assert then
        // scrolls back up and expects the job text to be reachable after the switch.
        Run("axis Look Vertical -1 0.1", "wait 0.1", "axis Look Vertical -1 0.1", "wait 0.1", "click " + Site + "JobsForum/locationTabSpot/LocationTab(Clone)");
        Assert.Contains("Job(Clone)/hintText: Dogs in the yard", Run("axis Look Vertical 1 0.1", "wait 0.1", "screen"));
    }

    [Fact]
    public void BuyingThiefToolsInTheToolsShop()
    {
        Start();
        PlayerInventory.cash = 100;
        // tool clicks the first item in the shop list; the #2 and #3 suffixes pick later entries
        // with the same path.
        string shop = Site + "ToolsShop/", tool = "click " + shop + "itemsSpot/Tool(Clone)";
        OpenWebsite("Tools");
        // The shop opens with the first tool already selected, so buying at once spends 50 of the
        // 100 and adds a single Lockpick.
        Run("click " + shop + "buyButton");
        Assert.Equal(50, PlayerInventory.cash);
        Assert.Equal("Lockpick", Assert.Single(PlayerInventory.itemsList).itemAsset.name);
        // The second tool shows a skill requirement, and the next assert finds its buy button
        // disabled; the third tool is refused as well.
        Assert.Contains(shop + "itemDescText:  Requires: Lockpicking", Run(tool + "#2", "screen"));
        Assert.Contains("cannot click", Run("click " + shop + "buyButton"));
        Assert.Contains("cannot click", Run(tool + "#3", "click " + shop + "buyButton"));
        // A TV and a laptop leave no room in the bag, so buying the first tool again raises the
        // full-inventory question and cash stays at 50.
        Give("TV", "Laptop");
        string screen = Run(tool, "click " + shop + "buyButton", "screen");
        Assert.Contains("Canvas/Question/Desc: Inventory full!", screen);
        Assert.Equal(50, PlayerInventory.cash);
    }

    [Fact]
    public void ANewGamePlusToolIsNeitherListedNorSelectedInANormalGame()
    {
        Start();
        PlayerInventory.cash = 100;
        // With the first tool hidden outside New Game Plus, the next tool is the one shown and
        // selected, and the buy click adds nothing to the bag.
        Data.shopTools[0].onlyOnNGPlus = true;
        OpenWebsite("Tools");
        Assert.Contains(Site + "ToolsShop/itemNameText: Advanced lockpick", Run("click " + Site + "ToolsShop/buyButton", "screen"));
        Assert.Empty(PlayerInventory.itemsList);
    }

    [Fact]
    public void SellingToTheWantedList()
    {
        Start();
        // The watch goes into the bag and a laptop straight into the chest; the sale must draw on
        // both sources.
        Give("Watch");
        var chest = Object.FindObjectOfType<StorageObject>();
        chest.AddItem(Data.items.Find(i => i.name == "Laptop"), 100f, "laptop2", "");
        OpenWebsite("Wanted");
        string auction = Site + "Auctions/auctionSpot/Auction(Clone)/";
        Assert.Contains(auction + "itemSpot/RequiredItem(Clone)/itemText: Laptop", Run("screen"));
        string screen = Run("click " + auction + "sellButton", "screen");
        // Selling empties both the bag and the chest, marks the first auction done and removes its
        // entry from the site.
        Assert.Equal(840, PlayerInventory.cash);
        Assert.Empty(PlayerInventory.itemsList);
        Assert.Empty(chest.itemsList);
        Assert.True(Data.auctions[0].isDone);
        Assert.DoesNotContain(auction, screen);
    }

    [Fact]
    public void BrowsingTheWantedListOfAnotherCategory()
    {
        Start();
        // A bare auction with an empty type and only a watch adds a second category for the
        // horizontal axis and the second AuctionType tab to browse; the test checks only that
        // nothing throws.
        var single = ScriptableObject.CreateInstance<AuctionAsset>();
        single.auctionType = ScriptableObject.CreateInstance<AuctionTypeAsset>();
        single.items.Add(new AuctionAsset.AuctionItem { itemAsset = Data.items.Find(i => i.name == "Watch") });
        GameController.instance.auctionsList.Add(single);
        OpenWebsite("Wanted");
        Run("axis Look Horizontal 1 0.1", "wait 0.1", "click " + Site + "Auctions/auctionTypeSpot/AuctionType(Clone)#2", "axis Look Horizontal -1 0.1");
    }

    /// <summary>
    /// Loads profile 0's saved item list and returns where the item with this id is stored, or null
    /// when no record has that id.
    /// </summary>
    static string Saved(string id) => BayatGames.SaveGameFree.SaveGame.Load<SaveController.SaveItems>("Profile_0/items").savedItems.Find(i => i.id == id)?.storagedIn;

    [Fact]
    public void MovingItemsBetweenTheBagAndTheChest()
    {
        Start(true);
        Give("Watch", "Laptop");
        // The chest sequence is kept as one string and split on | into its walk, look and use
        // commands.
        string storage = "click " + Site + "Storage/", chest = "walk 0 0 -2|look House/Chest|press FunctionE";
        Run(chest.Split('|'));
        // The first bag entry is clicked twice, moving Watch1 and then Laptop1 into the chest;
        // clicking the second chest entry brings the laptop back, so only the laptop stays in the
        // bag.
        Run(storage + "Bag/StorageItem(Clone)", storage + "Bag/StorageItem(Clone)", storage + "Chest/StorageItem(Clone)#2", storage + "Close");
        Assert.Equal("Laptop", Assert.Single(PlayerInventory.itemsList).itemAsset.name);
        // The watch's saved record names chest1, so closing the storage window wrote the save.
        Assert.Equal("chest1", Saved("Watch1"));
        Run(chest.Split('|'));
        // Trashing the only chest entry empties the chest and keeps the watch's record with
        // storagedIn set to stolenAndSold.
        Run(storage + "Chest/StorageItem(Clone)/trashIcon", storage + "Close");
        Assert.Empty(Object.FindObjectOfType<StorageObject>().itemsList);
        Assert.Equal("stolenAndSold", Saved("Watch1"));
    }

    [Fact]
    public void TakingJewelleryApartAtTheWorkbench()
    {
        Start();
        Give("Necklace");
        Assert.Contains(Site + "ItemSelect/itemNameText: Necklace", Run("walk 2 0 0", "look House/Jewelry", "press FunctionE", "screen"));
        Run("click " + Site + "ItemSelect/selectButton", "wait 0.5");
        Assert.IsType<CarDisasembleMiniGameController>(MinigamesContainer.instance.currentMinigame);
        // Two 2.5-second holds of Function1 finish the disassembly minigame, which closes and
        // leaves one Gold item in place of the necklace.
        Run("hold Function1 2.5", "hold Function1 2.5", "wait 0.5");
        Assert.Null(MinigamesContainer.instance.currentMinigame);
        Assert.Equal("Gold", Assert.Single(PlayerInventory.itemsList).itemAsset.name);
    }

    [Fact]
    public void PractisingTheAlarmPanelCallsNoPolice()
    {
        Start();
        Run("walk 2 0 0", "look House/AlarmPanel", "press FunctionE", "wait 0.5");
        var pins = MinigamesContainer.instance.currentMinigame.GetComponentsInChildren<AlarmCablesPin>();
        // Pressing Down once per leading powered pin lands the cursor on the first unpowered pin.
        // For pins powered, powered, unpowered, wrong is 2 and two presses are sent. When pin 0 is
        // the unpowered one, Down is pressed pins.Length times. When every pin is powered, wrong
        // is -1 and no press is sent.
        int wrong = Array.FindIndex(pins, p => !p.isPower);
        for (int i = 0; i < (wrong == 0 ? pins.Length : wrong); i++) Run("press Down");
        string screen = Run("press Function1", "screen");
        Assert.Contains("Alarmed: Alarm notified the police!", screen);
        Assert.Contains("tutorialItems/Text: Training", screen);
        // After four seconds the training panel has closed, with no police stars and no police on
        // the way, even though the alarm text appeared.
        Run("wait 4");
        Assert.Null(MinigamesContainer.instance.currentMinigame);
        Assert.Equal(0, PlayerController.instance.isPoliceStars);
        Assert.False(PlayerController.instance.isPoliceIncoming);
    }

    [Fact]
    public void PlacingADecorItemOnTheShelf()
    {
        Start(true);
        Give("Figurine");
        string items = "click Canvas/Pause/Menu/Items/";
        // Opens the pause menu, selects the figurine in the item list and takes it in hand with
        // the hold button.
        Run("press FunctionESC", "wait 0.5", items + "itemsSpot/ItemButton(Clone)", items + "holdButton", "wait 1");
        Assert.True(vp_ThiefGrab.holdingSomething);
        Clear("ItemCategoryButton.Initialize");  // the game's own: HoldItem refreshes the list after the pause canvas has closed (ItemsCanvasWindow.cs:416)
        Run("walk -3 0 -2", "look House/Shelf", "press FunctionE", "wait 1");
        // Saving after placing must record the figurine as stored in the house, at the shelf spot
        // to within 0.01, and leave the bag empty.
        SaveController.Save();
        var saved = BayatGames.SaveGameFree.SaveGame.Load<SaveController.SaveItems>("Profile_0/items").savedItems.Find(i => i.id == "Figurine1");
        Assert.Equal("house", saved.storagedIn);
        Assert.True(Vector3.Distance(new Vector3(-3f, 0.98f, -2.8f), saved.position) < 0.01f);
        Assert.Empty(PlayerInventory.itemsList);
    }
}
