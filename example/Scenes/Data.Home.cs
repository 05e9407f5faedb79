using System.Collections.Generic;
using UnityEngine;

public static partial class Data
{
    public static List<ItemAsset> shopTools;
    public static List<AuctionAsset> auctions;
    public static List<HouseAsset> houses;
    public static List<HouseLocationAsset> locations;
    public static TutorialAsset bigItemTutorial;

    // At home: tools for sale, the wanted list, house hints and jobs for sale, jewellery and hackables to process, decor.
    static void CreateHome()
    {
        var advanced = Item("Advanced lockpick", "Tools", 200, 0.1f);
        advanced.requiredSkillToPurchase = skills.Find(s => s.name == "Lockpicking");
        shopTools = new List<ItemAsset> { items.Find(i => i.name == "Lockpick"), advanced, items.Find(i => i.name == "Night vision") };
        var gold = Item("Gold", "Jewelry", 150, 0.1f);
        var necklace = Item("Necklace", "Jewelry", 90, 0.2f);
        necklace.itemGroup = ItemAsset.ItemGroups.Jewelry;
        necklace.disassebleTo = gold;
        var phone = Item("Smartphone", "Electronics", 60, 0.3f);
        phone.itemGroup = ItemAsset.ItemGroups.Hackables;
        phone.disassebleTo = Item("Unlocked smartphone", "Electronics", 180, 0.3f);
        Item("Vase", "Electronics", 80, 1f).isShelfPlaceble = true;
        tutorials.Add(bigItemTutorial = Asset<TutorialAsset>("Big items"));
        bigItemTutorial.tutorialTitle = "Big items";
        bigItemTutorial.tutorialDesc = "Carry them in both hands, or place them.";

        var type = Asset<AuctionTypeAsset>("Collectors");
        type.localizedName = Text("Collectors");
        var auction = Asset<AuctionAsset>("Home office");
        auction.auctionType = type;
        foreach (string item in new[] { "Watch", "Laptop" }) auction.items.Add(new AuctionAsset.AuctionItem { itemAsset = items.Find(i => i.name == item), durabiliy = 100f });
        auctions = new List<AuctionAsset> { auction };

        var location = Asset<HouseLocationAsset>("Suburbs");
        location.sceneName = "neighborhood1";
        location.localizedLocationName = Text("Suburbs");
        locations = new List<HouseLocationAsset> { location };
        var house = Asset<HouseAsset>("Oak Street 5");
        house.houseLocationAsset = location;
        house.localizedAdressName = Text("Oak Street 5");
        house.hintAssets.Add(Hint("Back window", "The back window is never locked.", HouseHintAsset.HintTypes.Hint, 100));
        house.hintAssets.Add(Hint("Bring a TV", "Bring me a TV from Oak Street 5.", HouseHintAsset.HintTypes.Request, 500));
        houses = new List<HouseAsset> { house };
    }

    static HouseHintAsset Hint(string name, string text, HouseHintAsset.HintTypes type, int price)
    {
        var hint = Asset<HouseHintAsset>(name);
        hint.localizedHintDescription = Text(text);
        hint.hintType = type;
        hint.hintPrice = price;
        hint.isPurchasable = true;
        return hint;
    }
}
