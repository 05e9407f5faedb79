/*
 * Builds the home content: the tool shop list, items that disassemble into others (a necklace into
 * gold, a phone into its unlocked form), shelf decor, a cash pickup worth 200, one auction of
 * existing items, and a house with purchasable hints. It looks items and skills up by name, so
 * Create must have made them first.
 */
using System.Collections.Generic;
using UnityEngine;

public static partial class Data
{
    public static List<ItemAsset> shopTools;
    public static List<AuctionAsset> auctions;

    // At home: tools for sale, the wanted list, a house's hints and job for sale, jewellery and hackables to process, decor,
    // cash to steal.
    static void CreateHome()
    {
        var advanced = Item("Advanced lockpick", "Tools", 200, 0.1f);
        advanced.requiredSkillToPurchase = skills.Find(s => s.name == "Lockpicking");
        // items.Find returns null for a name it can't find. CreateHeist later appends the glass
        // knife to this list.
        shopTools = new List<ItemAsset> { items.Find(i => i.name == "Lockpick"), advanced, items.Find(i => i.name == "Night vision") };
        var gold = Item("Gold", "Jewelry", 150, 0.1f);
        var necklace = Item("Necklace", "Jewelry", 90, 0.2f);
        necklace.itemGroup = ItemAsset.ItemGroups.Jewelry;
        necklace.disassebleTo = gold;
        var phone = Item("Smartphone", "Electronics", 60, 0.3f);
        phone.itemGroup = ItemAsset.ItemGroups.Hackables;
        phone.disassebleTo = Item("Unlocked smartphone", "Electronics", 180, 0.3f);
        Item("Figurine", "Jewelry", 80, 1f).isShelfPlaceble = true;
        var cash = Item("Cash", "Loot", 0, 0.1f).itemPrefab.GetComponent<ItemObject>();
        cash.isCash = true;
        cash.cashValue = 200;

        var type = Asset<AuctionTypeAsset>("Collectors");
        type.localizedName = Text("Collectors");
        var auction = Asset<AuctionAsset>("Home office");
        auction.auctionType = type;
        // Each auction entry reuses the item asset that Create made and sets its durability to
        // 100.
        foreach (string item in new[] { "Watch", "Laptop" }) auction.items.Add(new AuctionAsset.AuctionItem { itemAsset = items.Find(i => i.name == item), durabiliy = 100f });
        auctions = new List<AuctionAsset> { auction };

        // No tenants are passed, so this house gets no routines.
        var oak = HouseAt("5 Oak Street", locations[0]);
        HouseHint(oak, "The back window is never locked", HouseHintAsset.HintTypes.Hint, false, 100).isPurchasable = true;
        HouseHint(oak, "Bring me a TV from 5 Oak Street", HouseHintAsset.HintTypes.Request, true, 500).isPurchasable = true;
    }
}
