/*
 * Builds the hideout level on top of the shared gameplay setup: a laptop that opens the House
 * Ripoff shop, a delivery spot with two slots for bought furniture, and two paintable walls. It
 * also builds the shop window that sells Data's furniture and paints. The laptop reaches the GUI
 * controller by finding it in the scene, so Gameplay must already have created one.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    // The hideout: a laptop with the House Ripoff shop, the furniture delivery spot and two walls to paint.
    static void Hideout()
    {
        Gameplay();
        Floor();
        var laptop = new GameObject("Laptop");
        laptop.transform.position = new Vector3(-1f, 1f, 2f);
        laptop.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.1f, 0.3f);
        var use = laptop.AddComponent<vp_Switch>();
        // FindObjectOfType needs a GameGuiController already in the scene when this runs.
        use.Target = Object.FindObjectOfType<GameGuiController>().gameObject;
        // Using the laptop sends this message to the GUI controller's object.
        use.TargetMessage = "OpenHouseRipoffWindow";
        var delivery = new GameObject("DeliverySpot").AddComponent<FurniturePickupSpot>();
        delivery.transform.position = new Vector3(4f, 0.5f, 0f);
        for (int i = 0; i < 2; i++)
        {
            var slot = new GameObject("Slot" + i).transform;
            slot.SetParent(delivery.transform, false);
            // The slots sit 2 units apart along z.
            slot.localPosition = new Vector3(0f, 0f, i * 2f);
            delivery.slots.Add(slot);
        }
        // One material is shared by both walls and also kept as their base material.
        var plaster = new Material(Shader.Find("Standard")) { name = "Plaster" };
        for (int i = 0; i < 2; i++)
        {
            var wall = new GameObject("Wall" + i, typeof(MeshRenderer), typeof(BoxCollider));
            wall.layer = LayerMask.NameToLayer("House");
            // The walls stand at x = -3 and x = 3.
            wall.transform.position = new Vector3(-3f + i * 6f, 1.5f, 5f);
            wall.GetComponent<BoxCollider>().size = new Vector3(3f, 3f, 0.2f);
            // Each wall gets its own id, hideoutwall0 and hideoutwall1.
            wall.AddComponent<UniqueId>().uniqueId = "hideoutwall" + i;
            wall.GetComponent<MeshRenderer>().sharedMaterial = plaster;
            wall.AddComponent<HideoutWallElement>().baseMaterial = plaster;
        }
    }

    // The House Ripoff website shop: furniture and paints for the hideout.
    static CanvasWindow RipoffWindow(Transform parent)
    {
        var r = Window<HouseRipoffShopCanvasWindow>(parent, "HouseRipoff");
        r.categoryButtons.Add(Btn(r.transform, "Furniture", "Furniture", r, "SwitchToFurniture", -100, 400));
        r.categoryButtons.Add(Btn(r.transform, "Paints", "Paints", r, "SwitchToPaints", 100, 400));
        // Furniture starts as the current category.
        r.currentCategory = r.categoryButtons[0];
        Wire(r);
        // The buy button calls BuyItem on the window.
        r.buyButton.onClick.AddPersistentListener(r, "BuyItem");
        Localized(r.buyButton.transform, "Text", "Buy");
        r.itemButtonPrefab = ItemButton<ButtonTexted>("RipoffItem");
        Btn(r.transform, "Close", "Back", r, "CloseWindow", 0, -450);
        return r;
    }
}
