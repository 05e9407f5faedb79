/*
 * Checks travel and selling by loading a saved profile with every story done, continuing it from
 * the main menu, then walking, looking and pressing keys as a player would. Load writes the scene,
 * position, player data and bag under Profile_0, then continues the game. Bag builds one inventory
 * item, with an optional car name. Results are checked both in live state and in what the game
 * saved back under Profile_0, which proves that travel and leaving a shop save. Two tests clear
 * exceptions the game logs itself, so the base class's check still passes.
 */
using System.Linq;
using BayatGames.SaveGameFree;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Travel, the post-heist summary, the pawn shop, the junkyard and the hideout; each run with no exception.
public class TravelTests : NoExceptions
{
    /// <summary>
    /// Prefix of the main menu's object paths.
    /// </summary>
    const string Menu = "Canvas/MainMenu/";

    // A saved profile, its story done (scene, position, level, cash, the bag) continued from the main menu.
    static void Load(string scene, SaveController.SavePlayerData data, Vector3 position, params SaveController.SaveItem[] items)
    {
        // The menu is open while the saves are written, and it reads them only when Continue
        // selects the slot.
        Play.Start("mainmenu");
        SaveGame.Save("Profile_0/name_", "Tess");
        SaveGame.Save("Profile_0/scene_", scene);
        SaveGame.Save("Profile_0/position_", position);
        // These overwrite whatever the caller set, so every loaded game starts at noon outside the
        // tutorial.
        data.hour = 12;
        data.isDoingTutorial = false;
        // Every story in the data is saved as done with its dialog shown, so no call or story step
        // gets in the way of the test.
        data.savedStory.AddRange(Data.stories.Select(s => new SaveController.SaveStory { id = s.name, isDone = true, dialogWasShown = true }));
        SaveGame.Save("Profile_0/playerdata", data);
        var saved = new SaveController.SaveItems();
        saved.savedItems.AddRange(items);
        SaveGame.Save("Profile_0/items", saved);
        Continue();
    }

    /// <summary>
    /// Selects slot 0 once the menu has settled, starts the game and gives the saved scene three
    /// seconds to load.
    /// </summary>
    static void Continue() => Play.Run("wait 2", "click " + Menu + "ProfileSelect/Profile0/Select", "click " + Menu + "GameMode/Start", "wait 3");

    /// <summary>
    /// The id is the asset name followed by 1, the item sits in the inventory, and the last
    /// argument carries the car name, empty for none.
    /// </summary>
    static SaveController.SaveItem Bag(string item, string car = "") =>
        new SaveController.SaveItem(item + "1", Vector3.zero, Vector3.zero, true, 100f, item, "inventory", "", car);

    [Fact]
    public void ContinuingAProfileLandsInItsSavedSceneWhereTheSavePutThePlayer()
    {
        Load("pawn", new SaveController.SavePlayerData { cash = 250, level = 3 }, new Vector3(1f, 0f, -2f));
        // The scene command prints scene, profile, cash, level and position, and all of them must
        // equal what Load saved.
        Assert.Equal("scene: pawn profile: 0 cash: 250 level: 3 position: (1.00, 0.00, -2.00)\n", Play.Run("scene"));
    }

    [Fact]
    public void TheVanTakesThePlayerToAnUnlockedPlaceAfterSaving()
    {
        Load("house", new SaveController.SavePlayerData { level = 22 }, Vector3.zero);
        // At level 22 in the house, the travel map is expected to offer the hideout and the second
        // neighborhood, but neither the factory nor home.
        string screen = Play.Run("walk 12.5 0 -7.5", "look Van/Body/Map", "press FunctionE", "screen");
        Assert.Contains("Canvas/Pause/Travel/Hideout/Text: Hideout", screen);
        Assert.Contains("Canvas/Pause/Travel/Neighborhoods/Neighborhood2/Text: Second neighborhood", screen);
        Assert.DoesNotContain("Travel/Neighborhoods/Factory", screen);
        Assert.DoesNotContain("Travel/Home", screen);
        Play.Run("click Canvas/Pause/Travel/Neighborhoods/Neighborhood2", "wait 5");
        Assert.Equal("neighborhood2", SceneManager.GetActiveScene().name);
        Assert.Equal(PlayerController.instance.thiefVehicle, PlayerController.currentControllableVehicle);
        // The saved position is where the player stood at the van's map, so travelling saved
        // before the scene changed.
        Assert.Equal(new Vector3(12.5f, 0f, -7.5f), SaveGame.Load<Vector3>("Profile_0/position_"));
        // SpecialFunction and then FunctionE get the player out of the van after arrival.
        Play.Run("press SpecialFunction", "wait 1", "press FunctionE", "wait 1.5");
        Assert.Null(PlayerController.currentControllableVehicle);
        Assert.InRange(PlayerController.instance.fpCamera.transform.position.y, 1.5f, 1.9f);  // at eye height, not the seat's
    }

    [Fact]
    public void PawnShopBuysLootStolenInAHouseAndABigItemFromItsSpot()
    {
        const string backDoor = "walk 10 0 -10", open = "look Van/Body/BackDoor", trunk = "look Van/Body/Trunk";
        Load("neighborhood1", new SaveController.SavePlayerData { cash = 100, level = 5 }, new Vector3(1.5f, 0f, 15.5f), Bag("Car battery"));
        // Takes the camera inside 9 Cedar Road, opens the van's back door, takes the fridge, stops
        // at the trunk, then travels to the pawn shop from the van's map.
        Play.Run("look 9 Cedar Road/Inside/Camera", "press FunctionE", backDoor, open, "press FunctionE", "walk -2 0 17", "look 9 Cedar Road/Inside/Fridge", "press FunctionE",
            "walk 10 0 -9.7", trunk, "wait 1", "walk 12.5 0 -7.5", "look Van/Body/Map", "press FunctionE", "click Canvas/Pause/Travel/Pawn");
        // At the shop the player gets out, reopens the back door, takes the fridge from the trunk
        // and looks at the big-item spot, which slots it.
        Play.Run("wait 4", "press SpecialFunction", "wait 0.5", backDoor, open, "press FunctionE", "wait 1.5", trunk, "press FunctionE", "walk 2.5 0 1.5", "look BigItemSpot", "wait 1");
        Clear("vp_ThiefGrab.StopGrab");  // the game's own: loading the saved fridge into the trunk sends StopGrab to an item never grabbed (vp_ThiefGrab.cs:435)
        Assert.Equal("Fridge(Clone)", Object.FindObjectOfType<BigItemPawnSpot>().slottedItem.name);
        string screen = Play.Run("walk 0 0 1.5", "look Counter", "press FunctionE", "screen");
        Assert.Contains("Canvas/Pause/Shop/itemsSpot/ShopItem(Clone)/itemName: Fridge", screen);
        Assert.Contains("Canvas/Pause/Shop/itemsSpot/ShopItem(Clone)/itemName: Camera", screen);
        screen = Play.Run("click Canvas/Pause/Shop/sellButton", "screen");
        // Selling everything at once is refused because of the car battery, and the sell button
        // disappears from the dump.
        Assert.Contains("Canvas/Pause/Shop/itemDescText: Shop wont buy car parts", screen);
        Assert.DoesNotContain("sellButton", screen);
        // Choosing the second listed item and selling prints nothing, and afterwards only the car
        // battery is left in the inventory.
        Assert.Equal("", Play.Run("click Canvas/Pause/Shop/itemsSpot/ShopItem(Clone)#2", "click Canvas/Pause/Shop/sellButton"));
        Assert.Equal("Car battery", Assert.Single(PlayerInventory.itemsList).itemAsset.name);
        Play.Run("click Canvas/Pause/Shop/Close");
        // Closing the shop saves: cash goes from 100 to 750, so the fridge and camera together
        // brought 650.
        Assert.Equal(750, SaveGame.Load<SaveController.SavePlayerData>("Profile_0/playerdata").cash);
        var saved = SaveGame.Load<SaveController.SaveItems>("Profile_0/items").savedItems;
        // Sold items keep their save entries, with storagedIn set to stolenAndSold instead of
        // being dropped.
        Assert.All(new[] { "9 Cedar Road/fridge", "9 Cedar Road/camera" }, id => Assert.Equal("stolenAndSold", saved.Find(i => i.id == id).storagedIn));
    }

    [Fact]
    public void JunkyardBuysCarPartsStolenCarsAndScrap()
    {
        var data = new SaveController.SavePlayerData { level = 5 };
        // The Sedan is saved as stolen, so both its part and the car itself can be sold.
        data.savedStealableCar.Add(new SaveController.SaveStealableCar { id = "Sedan", wasStolen = true });
        Load("junkyard_done", data, Vector3.zero, Bag("Car battery", "Sedan"), Bag("Scrap metal"), Bag("Camera"));
        string shop = "Canvas/Pause/Shop/";
        // A car part is listed with its car's name after the item name.
        Assert.Contains(shop + "itemsSpot/ShopItem(Clone)/itemName: Car battery Sedan", Play.Run("walk 0 0 1.5", "look Counter", "press FunctionE", "screen"));
        // After the part is sold, the Cars category offers the stolen Sedan.
        Assert.Contains(shop + "itemNameText: Sedan", Play.Run("click " + shop + "sellButton", "click " + shop + "Categories/Cars", "screen"));
        string other = Play.Run("click " + shop + "sellButton", "click " + shop + "Categories/Other", "screen");
        Assert.Contains(shop + "itemsSpot/ShopItem(Clone)/itemName: Scrap metal", other);
        // The Other category offers the scrap but not the camera.
        Assert.DoesNotContain("itemName: Camera", other);
        Play.Run("click " + shop + "sellButton", "click " + shop + "Close");
        // Selling the part, the car and the scrap raises cash from 0 to 855, clears the Sedan's
        // stolen flag and leaves the camera in the bag.
        Assert.Equal(855, SaveGame.Load<SaveController.SavePlayerData>("Profile_0/playerdata").cash);
        Assert.False(Data.sedan.wasStolen);
        Assert.Equal("Camera", Assert.Single(PlayerInventory.itemsList).itemAsset.name);
    }

    [Fact]
    public void HideoutShopDeliversFurnitureAndPaint()
    {
        Load("hideout_scene", new SaveController.SavePlayerData { cash = 1000, level = 22 }, Vector3.zero);
        string shop = "Canvas/Pause/HouseRipoff/";
        // Two sofas are bought, and the third attempt reports the delivery spot full.
        Play.Run("walk -1 0 1", "look Laptop", "press FunctionE", "click " + shop + "buyButton", "click " + shop + "buyButton");
        Assert.Contains("Canvas/Question/Desc: Delivery spot full", Play.Run("click " + shop + "buyButton", "screen"));
        Play.Run("click Canvas/Question/OK", "click " + shop + "Paints", "click " + shop + "buyButton", "click " + shop + "Close");
        // 650 of the 1000 was spent on two sofas and one paint.
        Assert.Equal(350, PlayerInventory.cash);
        // Furniture is delivered into the hideout rather than the bag, so the paint is the only
        // inventory item.
        Assert.Equal("Blue paint", Assert.Single(PlayerInventory.itemsList).itemAsset.name);
        var saved = SaveGame.Load<SaveController.SaveItems>("Profile_0/items").savedItems;
        // The two sofas are saved in the hideout at z 0 and z 2, one delivery place each.
        Assert.Equal(new[] { 0f, 2f }, saved.Where(i => i.itemAssetName == "Sofa" && i.storagedIn == "hideout_scene").Select(i => i.position.z).OrderBy(z => z));
    }

    [Fact]
    public void HideoutShopLeavesOutNewGamePlusFurnitureInANormalGame()
    {
        Load("hideout_scene", new SaveController.SavePlayerData { cash = 1000, level = 22 }, Vector3.zero);
        // Once the first furniture is marked New Game Plus, the shop opens on a Bookshelf, and
        // buying it costs 200.
        Data.furniture[0].onlyOnNGPlus = true;
        string shop = "Canvas/Pause/HouseRipoff/";
        Assert.Contains(shop + "itemNameText: Bookshelf", Play.Run("walk -1 0 1", "look Laptop", "press FunctionE", "click " + shop + "buyButton", "screen"));
        Assert.Equal(800, PlayerInventory.cash);
    }

    [Fact]
    public void PaintInHandPapersAHideoutWall()
    {
        Load("hideout_scene", new SaveController.SavePlayerData { level = 22 }, new Vector3(-3f, 0f, 3.5f), Bag("Blue paint"));
        // Escape opens the pause menu, where the only bag item is chosen and held.
        Play.Run("key Escape", "click Canvas/Pause/Menu/Items/itemsSpot/ItemButton(Clone)", "click Canvas/Pause/Menu/Items/holdButton");
        Clear("ItemCategoryButton.Initialize");  // the game's own: HoldItem refreshes the list after the pause canvas has closed (ItemsCanvasWindow.cs:416)
        Play.Run("wait 0.5", "look Wall0");
        var wall = GameObject.Find("Wall0");
        // While the wall is looked at with paint held, the renderer shows a wallpaper instance but
        // the base material is still plaster, so nothing is applied yet.
        Assert.Equal("Blue wallpaper (Instance)", wall.GetComponent<MeshRenderer>().material.name);
        Assert.Equal("Plaster", wall.GetComponent<HideoutWallElement>().baseMaterial.name);
        // FunctionE applies the paint: it is used up, and the wall is saved under hideoutwall0.
        Play.Run("press FunctionE", "wait 0.5");
        Assert.Empty(PlayerInventory.itemsList);
        Assert.Contains(SaveGame.Load<SaveController.SavePlayerData>("Profile_0/playerdata").wallsSaved, w => w.id == "hideoutwall0" && w.wallpaperName == "Blue wallpaper");
        // Restarting on the same folder and continuing must load the wallpaper onto Wall0, while
        // Wall1 stays plaster.
        Play.Start("mainmenu", Application.persistentDataPath);
        Continue();
        Assert.Equal("Blue wallpaper", GameObject.Find("Wall0").GetComponent<HideoutWallElement>().baseMaterial.name);
        Assert.Equal("Plaster", GameObject.Find("Wall1").GetComponent<HideoutWallElement>().baseMaterial.name);
    }

    [Fact]
    public void BackFromAHeistTheSummaryRatesTheLootAndLevelsUp()
    {
        var camera = new SaveController.SaveItem("camera1", new Vector3(11f, 1f, -9f), Vector3.zero, false, 100f, "Camera", "neighborhood1", "", "");
        Load("neighborhood1", new SaveController.SavePlayerData { level = 1 }, new Vector3(11f, 0f, -10.5f), camera);
        // Takes the saved camera near the van, then travels home, which ends the heist.
        Play.Run("look Camera(Clone)", "press FunctionE", "walk 12.5 0 -7.5", "look Van/Body/Map", "press FunctionE", "click Canvas/Pause/Travel/Home");
        string screen = Play.Run("wait 4", "screen");
        Assert.Contains("Canvas/Summary/summaryListSpot/SummaryItem(Clone)/itemName: Camera", screen);
        // The summary grants 187 experience and a C rating.
        Assert.Contains("Canvas/Summary/expText: 187", screen);
        Assert.Contains("Canvas/Summary/ratingText: C", screen);
        Assert.True(Object.FindObjectOfType<SummaryCanvasWindow>().star5.enabled);
        Assert.Contains("Canvas/Hud/PlayerHud/LevelUpHud/newXP: +187XP", Play.Run("press SpecialFunction", "wait 0.5", "screen"));
        // Back home at level 2 with 87 experience saved: from level 1, the 187 gained one level
        // and carried 87 over.
        Assert.Equal("scene: house profile: 0 cash: 0 level: 2 position: (0.00, 0.00, 0.00)\n", Play.Run("scene"));
        Assert.Equal(87, SaveGame.Load<SaveController.SavePlayerData>("Profile_0/playerdata").experience);
    }

    [Fact]
    public void LootWorthNoExperienceStillDoesTheRequestItFulfils()
    {
        var camera = new SaveController.SaveItem("camera1", new Vector3(11f, 1f, -9f), Vector3.zero, false, 100f, "Camera", "neighborhood1", "", "");
        Load("neighborhood1", new SaveController.SavePlayerData { level = 1 }, new Vector3(11f, 0f, -10.5f), camera);
        var asset = Data.items.Find(i => i.name == "Camera");
        // The camera's base experience is set to zero, and its prefab is tied to the first
        // delivery request.
        Data.Set(asset, "baseExp", 0f);
        var request = asset.itemPrefab.GetComponent<ItemObject>().houseHintAsset = Data.deliveries.Keys.First();
        Play.Run("look Camera(Clone)", "press FunctionE", "walk 12.5 0 -7.5", "look Van/Body/Map", "press FunctionE", "click Canvas/Pause/Travel/Home", "wait 4");
        // The request is still done and pays 150, even though the loot earned no experience.
        Assert.True(request.isDone);
        Assert.Equal(150, PlayerInventory.cash);
    }
}
