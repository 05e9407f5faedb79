/*
 * Adds the Loot and Decor categories and the items that use them, a stealable sedan, the furniture
 * and paint lists, and assets for later use: a dialog, two stories and four cash achievements.
 * Create runs it after the first categories and items exist.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Data
{
    public static ItemCategoryAsset loot;
    public static List<ItemAsset> furniture, paints;
    public static StealableCarAsset sedan;
    public static DialogAsset secondHoodDialog;
    public static StoryAsset industrialStory, pawnSellStory;
    public static List<AchievementAsset> cashAchievements;

    // Loot with prices (the shops buy the "Loot" category), car parts, a stealable car, furniture and paints.
    static void CreateTravel()
    {
        // The categories must be added before the Item calls below, because Item finds its
        // category by name and would otherwise get null.
        categories.Add(loot = Asset<ItemCategoryAsset>("Loot"));
        loot.localizedCategoryName = Text("Loot");
        var decor = Asset<ItemCategoryAsset>("Decor");
        decor.localizedCategoryName = Text("Decor");
        categories.Add(decor);
        Item("Camera", "Loot", 150, 1f);
        Item("Painting", "Loot", 200, 2f);
        Item("Fridge", "Loot", 500, 20f, 0, true);
        Item("Scrap metal", "Loot", 5, 3f).baseJunkyardPrice = 15;
        // Passing a CarPartConfig makes Item fill in that asset instead of creating a plain
        // ItemAsset. CreateCars later finds it by the name "Car battery" and casts it back.
        var battery = Item("Car battery", "Loot", 60, 4f, 0, false, Asset<CarPartConfig>("Car battery"));
        battery.baseJunkyardPrice = 40;
        battery.itemGroup = ItemAsset.ItemGroups.CarPart;
        sedan = Asset<StealableCarAsset>("Sedan");
        sedan.localizedCarName = Text("Sedan");
        sedan.junkPrice = 800;
        furniture = new List<ItemAsset> { Item("Sofa", "Decor", 300, 5f, 0, true), Item("Bookshelf", "Decor", 200, 4f, 0, true) };
        paints = new List<ItemAsset> { Item("Blue paint", "Decor", 50, 1f), Item("Red paint", "Decor", 60, 1f) };
        foreach (ItemAsset f in furniture) f.isFurniture = true;
        foreach (ItemAsset p in paints)
        {
            p.isWallpaper = true;
            // Each paint gets its own material, named by replacing "paint": "Blue paint" gives
            // "Blue wallpaper".
            p.wallpaperMaterial = new Material(Shader.Find("Standard")) { name = p.name.Replace("paint", "wallpaper") };
        }
        secondHoodDialog = Asset<DialogAsset>("Second neighborhood");
        industrialStory = Asset<StoryAsset>("Factory unlocked");
        pawnSellStory = Asset<StoryAsset>("Sell at the pawn shop");
        cashAchievements = new List<AchievementAsset>();
        // The achievements are named Cash 1 to Cash 4.
        for (int i = 1; i <= 4; i++) cashAchievements.Add(Asset<AchievementAsset>("Cash " + i));
    }
}
