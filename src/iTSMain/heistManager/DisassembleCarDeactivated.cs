/*
 * Stands for a stolen car at the disassembly site. The car is hidden unless its asset was stolen
 * and isn't the car now being disassembled. On Start each part's UniqueId gets the theft count
 * appended, so saved removals from earlier thefts no longer match. EnableCar then replays saved
 * removals, and PrepareForDisassembly saves and puts the car on the lift.
 */
using System.Collections.Generic;
using UnityEngine;



public class DisassembleCarDeactivated : MonoBehaviour
{

    public StealableCarAsset stealableCarAsset;

    public CarsDisassembleController disController;

    List<CarPart> carPartsAll = new List<CarPart>();

    void Start()
    {
        disController = FindObjectOfType<CarsDisassembleController>();
        carPartsAll.AddRange(GetComponentsInChildren<CarPart>());

        foreach (var item in carPartsAll)
        {
            if(item!=null && item.GetComponent<UniqueId>()!=null)
            {
                if(PlayerInventory.currentDisassembledCar!=null)
                if (PlayerInventory.currentDisassembledCar.timesStolen > 0)
                {
                    UniqueId id = item.GetComponent<UniqueId>();
                        // Example: id "door" with timesStolen 2 becomes "door2"; with a count of
                        // zero or no current car the id is unchanged.
                        id.uniqueId = id.uniqueId + "" + PlayerInventory.currentDisassembledCar.timesStolen;
                }
            }
        }

        EnableCar();

    }

    void EnableCar()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        GetComponent<BoxCollider>().enabled = true;
        // Collected again after the first child is activated, since GetComponentsInChildren skips
        // inactive objects by default.
        carPartsAll.AddRange(GetComponentsInChildren<CarPart>());

        foreach (var item in SaveController.savedCarPartsGlobal)
        {
            RemovePartByLoad(item.partName, item.carName, item.partId);
        }

    }

    void Update()
    {
        if(!stealableCarAsset.wasStolen || PlayerInventory.currentDisassembledCar==stealableCarAsset)
        {
            transform.GetChild(0).gameObject.SetActive(false);
            GetComponent<BoxCollider>().enabled = false;
        }
        else if(!transform.GetChild(0).gameObject.activeSelf)
        {
            EnableCar();
        }
    }

    public void PrepareForDisassembly()
    {
        // Saves before switching the car onto the lift.
        SaveController.Save();

        disController.LoadCar(stealableCarAsset);
        FindObjectOfType<LoadCarOnLiftMinigame>().SendMessage("LateStartMinigame");
        RequestDoneHud.instance.ShowDone(stealableCarAsset.GetCarName()+" "+ TranslationController.Gt("is on the lift"));
    }

    public void RemovePartByLoad(string partAssetName, string carAssetName, string unId)
    {
        if(stealableCarAsset.name==carAssetName)
        {
            foreach (var item in carPartsAll)
            {
                // A part must match both the asset name and the UniqueId, including any theft
                // suffix; only the first match is removed.
                if(item!=null && item.carPartAsset.name== partAssetName && item.GetComponent<UniqueId>().uniqueId == unId)
                {
                    item.RemovePartByLoad();
                    break;
                }
            }
        }
    }

}
