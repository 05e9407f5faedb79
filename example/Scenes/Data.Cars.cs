using System.Collections.Generic;
using UnityEngine;

public static partial class Data
{
    public static VehicleAsset pickupForSale;
    public static List<StealableCarAsset> stealableCars;
    public static CarPartConfig battery, screw;
    public static ItemAsset carStealer;

    // The player's van (and its parts) and a pickup for sale, the tools for cars, the cars to steal (named as the console's cheats name them) with their
    // radio keys, and the car parts they give (the car battery, loot that the junkyard buys, is made with the loot).
    static void CreateCars()
    {
        van.isBoughtOnDefault = true;
        foreach (string name in new[] { "Van wheel", "Van engine" })
        {
            var part = Asset<VehiclePartAsset>(name);
            part.vehicle = van;
            van.parts.Add(part);
        }
        pickupForSale = Asset<VehicleAsset>("Pickup");
        pickupForSale.id = 1;
        pickupForSale.price = 5000;
        battery = (CarPartConfig)items.Find(i => i.name == "Car battery");
        screw = Asset<CarPartConfig>("Screw");
        screw.localizedItemName = Text("Screw");
        screw.isGoingToStorage = false;
        carStealer = Item("Car stealer", "Tools", 300, 0.5f, 4);
        stealableCars = new List<StealableCarAsset>();
        foreach (string name in new[] { "Pickup old car", "Pickup new car 1", "Asian car 1" })
        {
            var car = Asset<StealableCarAsset>(name);
            car.localizedCarName = Text(name);
            car.keyAsset = Item(name + " key", "Tools", 0, 0.1f);
            car.keyAsset.itemPrefab.GetComponent<ItemObject>().isRadioKey = car.hasRadioKey = true;
            stealableCars.Add(car);
        }
    }
}
