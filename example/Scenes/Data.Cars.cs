using System.Collections.Generic;
using UnityEngine;

public static partial class Data
{
    public static VehicleAsset vanAsset;
    public static List<StealableCarAsset> stealableCars;
    public static CarPartConfig battery, screw;

    // The player's van, the cars to steal (named as the console's cheats name them) and the car parts they give.
    static void CreateCars()
    {
        vanAsset = Asset<VehicleAsset>("Van");
        vanAsset.isBought = vanAsset.isBoughtOnDefault = true;
        categories.Add(Asset<ItemCategoryAsset>("Car parts"));
        categories[categories.Count - 1].localizedCategoryName = Text("Car parts");
        battery = (CarPartConfig)Item("Battery", "Car parts", 60, 4f, 0, false, Asset<CarPartConfig>("Battery"));
        screw = Asset<CarPartConfig>("Screw");
        screw.localizedItemName = Text("Screw");
        screw.isGoingToStorage = false;
        stealableCars = new List<StealableCarAsset>();
        foreach (string name in new[] { "Pickup old car", "Pickup new car 1" })
        {
            var car = Asset<StealableCarAsset>(name);
            car.localizedCarName = Text(name);
            stealableCars.Add(car);
        }
    }
}
