using UnityEngine;

public static partial class Scenes
{
    // The player's home: items to steal and carry, and a bed.
    static void House()
    {
        Gameplay();
        var room = new GameObject("House");
        Place(room, "Watch", "watch1", 1f, 1f, 3f);
        Place(room, "Laptop", "laptop1", -1f, 1f, 3f);
        Place(room, "TV", "tv1", 0f, 0.5f, 5f);
        StoryHome();
    }

    // An item of the scene: its prefab put in place, with the id its save is kept under.
    static ItemObject Place(GameObject parent, string item, string id, float x, float y, float z)
    {
        var go = Object.Instantiate(Data.items.Find(i => i.name == item).itemPrefab, new Vector3(x, y, z), Quaternion.identity);
        go.name = item;
        go.transform.SetParent(parent.transform, true);
        go.GetComponent<UniqueId>().uniqueId = id;
        return go.GetComponent<ItemObject>();
    }
}
