/*
 * Builds the home room and the website's windows from code. HomeData adds the shop tools and
 * wanted list to the GameController. Home places the furniture through Thing, which gives each
 * usable object a collider and a switch that messages the object itself, and it hands the
 * jewellery spot the minigame that JewelryMinigame builds. Website joins the forum, jobs, tools
 * and wanted windows into one site by giving each a tab bar over all four. Forum, ToolsShop,
 * ItemSelect, Storage and Auctions build those windows and the list-entry prefabs they fill.
 * Buttons are bound with persistent listeners named by string, so each name has to match a method
 * on its target.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The home's data in the GameController: tools for sale, the wanted list.
    static void HomeData(GameController gc)
    {
        // AddRange appends, so each call adds the data's entries again on top of whatever the
        // lists already hold.
        gc.toolsForShopAssets.AddRange(Data.shopTools);
        gc.auctionsList.AddRange(Data.auctions);
    }

    // The home's furniture: the computer (the website), the workbench's spots (loot to process, minigames to practise), the chest, a shelf.
    static void Home(GameObject room)
    {
        // Thing's switch targets the computer's own object with "OpenAuctionWindow", so the method
        // that handles it has to live on a component of this object.
        var pc = Thing(room, "Computer", -3f, 1f, 0f, "OpenAuctionWindow");
        pc.AddComponent<AuctionComputerObject>();
        // The chained assignment stores the new CameraSpot object both in cameraSpot and in seat,
        // so the lines below place the very spot the component points to.
        var seat = pc.AddComponent<PlayerAnimationScript>().cameraSpot = new GameObject("CameraSpot");
        seat.transform.SetParent(pc.transform, false);
        // This is a local offset from the computer: with the computer at (-3, 1, 0) and unrotated,
        // the spot lands at (-2.2, 1.5, 0). The rotation on the next line is set in world space.
        seat.transform.localPosition = new Vector3(0.8f, 0.5f, 0f);
        seat.transform.rotation = Quaternion.Euler(0f, -90f, 0f);
        var jewelry = Thing(room, "Jewelry", 3f, 1f, -1.5f, "OnUse").AddComponent<JewelryToolsSpot>();
        // The minigame is built as a child of the jewellery spot and sits 3 units below it.
        jewelry.carMinigame = JewelryMinigame(jewelry.transform);
        string[] spots = { "Hacking", "AlarmPanel", "SimpleLock", "Lock", "Safe" };
        // Five more spots sit on the same bench line, 0.6 apart along z: i = 0 gives -0.9 and i =
        // 4 gives 1.5, continuing on from the jewellery spot at -1.5. Hacking sends plain "OnUse",
        // like the jewellery spot. The others send "OnUse" plus their name, for example
        // "OnUseSafe".
        for (int i = 0; i < spots.Length; i++) Thing(room, spots[i], 3f, 1f, -0.9f + 0.6f * i, i == 0 ? "OnUse" : "OnUse" + spots[i]).AddComponent<JewelryToolsSpot>();
        var chest = Thing(room, "Chest", 0f, 0.5f, -3f, "OnOpenStorage");
        // A fixed id, set the same way Place sets the ids of the placed items.
        chest.AddComponent<UniqueId>().uniqueId = "chest1";
        chest.AddComponent<StorageObject>().limit = 50f;
        // With a null message Thing returns before adding a switch, so the shelf is only a
        // collider, tagged DecorFloor.
        Thing(room, "Shelf", -3f, 0.8f, -3f, null).tag = "DecorFloor";
        // Loot is set out in the home with fixed ids; each name must match an entry in Data.items.
        Place(room, "Necklace", "necklace1", 2f, 1f, -2.5f);
        Place(room, "Smartphone", "smartphone1", 2f, 1f, 2.5f);
        Place(room, "Figurine", "figurine1", -2f, 1f, -2.5f);
    }

    // A thing of the room to use: a box collider and a vp_Switch sending its message to itself.
    static GameObject Thing(GameObject parent, string name, float x, float y, float z, string message)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        // The position is set after parenting and in world space, so x, y and z are world
        // coordinates whatever the parent's transform is.
        go.transform.position = new Vector3(x, y, z);
        // Every thing gets the same 0.4-unit cube collider, whatever its real size.
        go.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
        // No message means no switch, so the object is left as a plain collider.
        if (message == null) return go;
        var s = go.AddComponent<vp_Switch>();
        s.Target = go;
        s.TargetMessage = message;
        s.InteractText = "Use";
        return go;
    }

    // The jewellery taken apart at the workbench: a minigame with its own camera; the piece's parts fill its view.
    static CarDisasembleMiniGameController JewelryMinigame(Transform parent)
    {
        var m = Add<CarDisasembleMiniGameController>(parent.gameObject, "Minigame");
        // The minigame sits three units below the spot's own position.
        m.transform.localPosition = new Vector3(0f, -3f, 0f);
        // The chained assignment sets all three flags to true.
        m.isJeweleryMinigame = m.hasOwnCamera = m.exitOnInteract = true;
        m.camera = Add<Camera>(m.gameObject, "Camera");
        // The camera sits half a unit back on local z from the minigame's origin and starts
        // disabled.
        m.camera.transform.localPosition = new Vector3(0f, 0f, -0.5f);
        m.camera.enabled = false;
        m.jewelryModel = Engine.Prefab("NecklaceParts");
        // Each part becomes a CarPart child of the model with a flat 1.5 × 1.5 × 0.02 collider.
        foreach (string part in new[] { "Clasp", "Setting" })
        {
            var p = Add<CarPart>(m.jewelryModel, part);
            // The clasp sits 0.1 lower on local z than the setting, so the two flat colliders
            // never share a plane.
            p.transform.localPosition = new Vector3(0f, 0f, part == "Clasp" ? -0.1f : 0f);
            p.gameObject.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1.5f, 0.02f);
        }
        return m;
    }

    // The website's windows over the pause canvas, each with the site's tabs.
    static void Website(PauseCanvasWindow pause)
    {
        // GetComponentInParent checks the pause window first, then its ancestors, for the
        // controller.
        var gui = pause.GetComponentInParent<GameGuiController>();
        // Both casts require these two windows to be HintForumWindow objects; any other type
        // throws InvalidCastException here.
        gui.hintsForumWindow = (HintForumWindow)pause.hintForumWindow;
        gui.jobsForumWindow = (HintForumWindow)pause.ratForumWindow;
        // The three arrays run in parallel, so index i pairs a window with its tab label and its
        // menu method. For example, 2 gives the tools shop, "Tools" and OnOpenTools.
        CanvasWindow[] sites = { pause.hintForumWindow, pause.ratForumWindow, pause.toolsShopWindowContainer, pause.auctionWindowContainer };
        string[] tabs = { "Forum", "Jobs", "Tools", "Wanted" }, methods = { "OnOpenForum", "OnOpenRat", "OnOpenTools", "OnOpenAuctions" };
        foreach (CanvasWindow site in sites)
        {
            // Each window gets its own menu, placed at y = 500 on that window's transform.
            var menu = UI("Website", site.transform, 0, 500).AddComponent<WebsiteCanvasMenu>();
            // All four tabs go into every menu, the current window's own tab included, so every
            // page offers the same four tabs.
            for (int i = 0; i < sites.Length; i++)
            {
                menu.tabs.Add(sites[i].gameObject);
                // The tabs are spread 200 apart: x = -300, -100, 100 and 300.
                var b = UI(tabs[i], menu.transform, -300 + i * 200).AddComponent<ButtonSound>();
                Localized(b.transform, "Text", tabs[i]);
                // The tab calls its method on this window's menu, not on the target window.
                b.onClick.AddPersistentListener(menu, methods[i]);
            }
            // The Close button calls CloseWindow on the window itself.
            Btn(site.transform, "Close", "Back", site, "CloseWindow", 0, -450);
        }
    }

    /// <summary>
    /// Builds one forum window. The jobs flag picks between the job list and the hint list, and the
    /// hint list nests hints under houses.
    /// </summary>
    static HintForumWindow Forum(Transform parent, string name, bool jobs)
    {
        var w = Wire(Window<HintForumWindow>(parent, name));
        w.isJobs = jobs;
        w.currentButton = null;
        w.scrollRect = w.gameObject.AddComponent<ScrollRect>();
        GameObject[] tabs = { w.tabNew, w.tabKnown, w.tabAll };
        string[] names = { "New", "Known", "All" };
        // Tab i calls SwitchToNew, SwitchToKnown or SwitchToAll, and uses the same word as its
        // text key.
        for (int i = 0; i < 3; i++)
        {
            tabs[i].AddComponent<Button>().onClick.AddPersistentListener(w, "SwitchTo" + names[i]);
            Localized(tabs[i].transform, "Text", names[i]);
        }
        w.locationTabPrefab = Engine.Prefab("LocationTab");
        w.locationTabPrefab.AddComponent<RectTransform>();
        var location = Wire(w.locationTabPrefab.AddComponent<HouseCategoryButton>());
        w.locationTabPrefab.AddComponent<Button>().onClick.AddPersistentListener(location, "OnButtonPress");
        var hint = Engine.Prefab(jobs ? "Job" : "Hint");
        hint.AddComponent<RectTransform>();
        var e = Wire(hint.AddComponent<HintForumElement>());
        e.buyButton.AddComponent<Button>().onClick.AddPersistentListener(e, "OnBuy");
        // Buy and Accept both call OnBuy; only one of the two is shown, as chosen below.
        e.acceptButton.AddComponent<Button>().onClick.AddPersistentListener(e, "OnBuy");
        Localized(e.buyButton.transform, "Text", "Buy");
        Localized(e.acceptButton.transform, "Text", "Accept");
        Localized(e.acceptedText.transform, "Text", "Accepted");
        (jobs ? e.buyButton : e.acceptButton).SetActive(false);
        // The accepted label starts hidden for both kinds.
        e.acceptedText.SetActive(false);
        var key = UI("Key", hint.transform);
        key.AddComponent<Image>();
        key.AddComponent<KeyButtonUi>().keyText = Label(key.transform, "Text", "");
        w.hintElementPrefab = hint;
        // For jobs, the list entries are the job prefab itself, and building stops here.
        if (jobs) return w;
        // For hints, the list entry is replaced by a House prefab. Its HouseElementForum holds the
        // hint prefab, so hints appear inside their house entries.
        w.hintElementPrefab = Engine.Prefab("House");
        w.hintElementPrefab.AddComponent<RectTransform>();
        Wire(w.hintElementPrefab.AddComponent<HouseElementForum>()).hintElementPrefab = hint;
        return w;
    }

    // An item's button in a list of the shop, item select and storage windows.
    static GameObject ListItem(string name)
    {
        var go = Engine.Prefab(name);
        go.AddComponent<RectTransform>();
        var b = Wire(go.AddComponent<ItemUiButton>());
        // ButtonTexted's click calls Select on the entry's own ItemUiButton.
        go.AddComponent<ButtonTexted>().onClick.AddPersistentListener(b, "Select");
        return go;
    }

    /// <summary>
    /// Builds the tools shop: Tool entries in a scroll view, plus a Buy button that calls BuyItem
    /// on the window.
    /// </summary>
    static ToolsShopCanvasWindow ToolsShop(Transform parent)
    {
        var w = Wire(Window<ToolsShopCanvasWindow>(parent, "ToolsShop"));
        w.itemButtonPrefab = ListItem("Tool");
        w.scrollRect = w.gameObject.AddComponent<ScrollRect>();
        w.buyButton.onClick.AddPersistentListener(w, "BuyItem");
        Localized(w.buyButton.transform, "Text", "Buy");
        return w;
    }

    /// <summary>
    /// Builds the item select window. Unlike the other builders, it returns the window's GameObject
    /// rather than the component.
    /// </summary>
    static GameObject ItemSelect(Transform parent)
    {
        var w = Wire(Window<ItemSelectCanvasWindow>(parent, "ItemSelect"));
        w.itemButtonPrefab = ListItem("Item");
        w.scrollRect = w.gameObject.AddComponent<ScrollRect>();
        // selectButton is a GameObject, so a Button is added to it here, while the shop's
        // buyButton is already a Button.
        w.selectButton.AddComponent<Button>().onClick.AddPersistentListener(w, "SelectItemButton");
        Localized(w.selectButton.transform, "Text", "Select");
        Localized(w.noItems.transform, "Text", "No items");
        Btn(w.transform, "Close", "Back", w, "CloseWindow", 0, -450);
        return w.gameObject;
    }

    /// <summary>
    /// Builds the storage window: one scroll list for the bag and one for the chest, with Take and
    /// Put buttons between them.
    /// </summary>
    static StorageCanvasWindow Storage(Transform parent)
    {
        var w = Window<StorageCanvasWindow>(parent, "Storage");
        // Scroll returns the scroll view's object and gives its scrollbar back through out, which
        // fills the matching field.
        w.itemsSpot = Scroll(w.transform, "Bag", out w.inventoryScrollbar);
        w.itemsChestSpot = Scroll(w.transform, "Chest", out w.storageScrollbar);
        Wire(w).currentItemButton = null;
        w.itemButtonPrefab = ListItem("StorageItem");
        w.itemButtonPrefab.AddComponent<CursorOverPreviewImage>();
        var item = w.itemButtonPrefab.GetComponent<ItemUiButton>();
        // Each entry's trash icon calls Trash on that entry's own ItemUiButton.
        item.trashIcon.AddComponent<Button>().onClick.AddPersistentListener(item, "Trash");
        w.takeButton.onClick.AddPersistentListener(w, "TakeItem");
        w.putButton.onClick.AddPersistentListener(w, "PutItem");
        Localized(w.takeButton.transform, "Text", "Take");
        Localized(w.putButton.transform, "Text", "Put");
        Btn(w.transform, "Close", "Back", w, "CloseWindow", 0, -450);
        return w;
    }

    /// <summary>
    /// Makes a vertical scroll view with the given name under parent and returns its object; the
    /// new scrollbar comes out through bar.
    /// </summary>
    static GameObject Scroll(Transform parent, string name, out Scrollbar bar)
    {
        var scroll = UI(name, parent).AddComponent<ScrollRect>();
        bar = scroll.verticalScrollbar = UI("Scrollbar", scroll.transform).AddComponent<Scrollbar>();
        return scroll.gameObject;
    }

    /// <summary>
    /// Builds the wanted list: auction-type buttons that call OnSelect, auction entries with a Sell
    /// button, and the required-item entries each auction lists.
    /// </summary>
    static AuctionCanvasWindow Auctions(Transform parent)
    {
        var w = Wire(Window<AuctionCanvasWindow>(parent, "Auctions"));
        w.currentButton = null;
        w.scrollRect = w.gameObject.AddComponent<ScrollRect>();
        w.auctionTypeButtonPrefab = Engine.Prefab("AuctionType");
        w.auctionTypeButtonPrefab.AddComponent<RectTransform>();
        var type = Wire(w.auctionTypeButtonPrefab.AddComponent<AuctionTypeButton>());
        w.auctionTypeButtonPrefab.AddComponent<ButtonTexted>().onClick.AddPersistentListener(type, "OnSelect");
        w.auctionPrefab = Engine.Prefab("Auction");
        w.auctionPrefab.AddComponent<RectTransform>();
        var auction = Wire(w.auctionPrefab.AddComponent<AuctionButton>());
        // Sell calls OnSell on the auction entry itself.
        auction.sellButton.AddComponent<Button>().onClick.AddPersistentListener(auction, "OnSell");
        Localized(auction.sellButton.transform, "Text", "Sell");
        Localized(auction.missingRequiredItems.transform, "Text", "Missing items");
        auction.itemPrefab = Engine.Prefab("RequiredItem");
        auction.itemPrefab.AddComponent<RectTransform>();
        var required = Wire(auction.itemPrefab.AddComponent<AuctionRequiredItemButton>());
        Label(required.checkedItem.transform, "Text", "(have)");
        // The preview image is a child UI object of the required-item entry.
        auction.itemPrefab.AddComponent<CursorOverPreviewImage>().previewImage = UI("Preview", auction.itemPrefab.transform);
        return w;
    }
}
