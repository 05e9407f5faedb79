/*
 * Breaks the object on Damage and then destroys it. It spawns breakPrefab, completes any known
 * unfinished hint tied to the item or the car window, marks the object broken in the save by its
 * UniqueId and reports one unit of achievement progress.
 */
using UnityEngine;

public class DamageableObject : MonoBehaviour
{
    [SerializeField]
    GameObject breakPrefab;

    public AchievementAsset achievementAsset;

    public GameObject particleSpot;

    public HouseHintAsset carWindowHintAsset;

    public void Damage(float damage)
    {
        // Items tied to a doable hint of any type other than Request are left untouched.
        if (GetComponent<ItemObject>() != null && GetComponent<ItemObject>().houseHintAsset != null &&
            GetComponent<ItemObject>().houseHintAsset.hintType != HouseHintAsset.HintTypes.Request && GetComponent<ItemObject>().houseHintAsset.isDoable)
        {
            return;
        }

        // Without particleSpot the effect uses the object's position but the prefab's own
        // rotation.
        if(particleSpot==null)
            Instantiate(breakPrefab, transform.position,breakPrefab.transform.rotation);
        else
            Instantiate(breakPrefab, particleSpot.transform.position, particleSpot.transform.rotation);

        if (GetComponent<ItemObject>() != null && GetComponent<ItemObject>().houseHintAsset != null && !GetComponent<ItemObject>().houseHintAsset.isDone && GetComponent<ItemObject>().houseHintAsset.isKnown)
        {
            GetComponent<ItemObject>().houseHintAsset.SetToDone();
            RequestDoneHud.instance.ShowDone();
        }
        if (GetComponent<UniqueId>() != null)
        {
            SaveController.instance.SetToBroken(GetComponent<UniqueId>().uniqueId);
        }

        if (carWindowHintAsset != null && !carWindowHintAsset.isDone && carWindowHintAsset.isKnown)
        {
            carWindowHintAsset.SetToDone();
            RequestDoneHud.instance.ShowDone();
        }

        if (achievementAsset != null)
        {
            achievementAsset.RaportProgress(1);
        }

        Destroy(gameObject);
    }


}
