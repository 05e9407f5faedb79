using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The pawn shop: the counter where loot is sold and the spot for a big item to sell.
    static void Pawn()
    {
        Gameplay();
        Floor();
        Counter(false);
        var spot = new GameObject("BigItemSpot", typeof(BigItemPawnSpot));
        spot.transform.position = new Vector3(2.5f, 1f, 3f);
        var box = spot.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(1.5f, 2f, 1.5f);
    }

    // A shop counter: the shopkeeper's window opens on use.
    static void Counter(bool junkyard)
    {
        var counter = new GameObject("Counter");
        counter.transform.position = new Vector3(0f, 1f, 3f);
        counter.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 0.5f);
        counter.AddComponent<ShopObject>().isJunkyard = junkyard;
        var use = counter.AddComponent<vp_Switch>();
        use.Target = counter;
        use.TargetMessage = "OpenShopWindow";
    }

    // The shopkeeper's window: categories (the junkyard's parts, cars and other), the list, the preview and selling.
    static CanvasWindow ShopWindow(Transform parent)
    {
        var s = Window<ShopCanvasWindow>(parent, "Shop");
        s.categoriesContainter = UI("Categories", s.transform, 0, 400);
        foreach (string c in new[] { "Parts", "Cars", "Other" })
            s.categoryButtons.Add(Btn(s.categoriesContainter.transform, c, c, s, "OnCategory" + c, -200 + s.categoryButtons.Count * 200));
        s.currentCategoryButton = s.categoryButtons[0];
        Wire(s);
        Object.Destroy(s.currentButton);
        s.sellButton.onClick.AddPersistentListener(s, "SellItem");
        Localized(s.sellButton.transform, "Text", "Sell");
        s.itemButtonPrefab = ItemButton<Button>("ShopItem");
        Btn(s.transform, "Close", "Back", s, "CloseWindow", 0, -450);
        return s;
    }
}
