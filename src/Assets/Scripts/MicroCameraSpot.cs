/*
 * Lets the player place a micro camera item at a house hint. The hint unlocks a set time later,
 * and a later use then discovers it and gives a micro camera item back. OnPlaceCamera stores the
 * unlock moment on the hint asset and consumes the item, and the same call checks later whether
 * that moment has passed. Update runs one pass every one to two seconds. It switches the hint
 * text, the camera mesh and one of three particle icons to show not placed, waiting or ready.
 */
using UnityEngine;

public class MicroCameraSpot : HintedObject
{
    public GameObject cameraMeshObject;
    public GameObject particleIcon;
    public GameObject particleIconReady;
    public GameObject particleIconWait;
    public bool isReady;
    /// <summary>
    /// Earliest Time.time at which Update runs its next pass.
    /// </summary>
    private float nextUpdate;

    public void OnPlaceCamera()
    {
        // A cameraUnlockDay of 0 means no camera is placed yet; placing one needs the required
        // item in the inventory.
        if (houseHintAsset != null && houseHintAsset.cameraUnlockDay == 0)
        {
            if (requiredItem != null && PlayerInventory.instance.GetAmountOf(requiredItem) > 0)
            {
                // E.g. placed on day 3 at hour 14: the unlock is day 4, hour 14.
                houseHintAsset.cameraUnlockDay = WeatherController.turnDay + 1;
                houseHintAsset.cameraUnlockHour = WeatherController.hours;

                foreach (PlayerInventory.InventoryItem inventoryItem in PlayerInventory.itemsList)
                {
                    if (inventoryItem.itemAsset == requiredItem)
                    {
                        SaveController.SetToSold(inventoryItem.id);
                        break;
                    }
                }

                PlayerInventory.instance.RemoveItemByAsset(requiredItem);
            }
        }

        if (houseHintAsset != null && !houseHintAsset.isKnown && houseHintAsset.cameraUnlockDay > 0)
        {
            // Ready on the unlock day once the hour is reached, or on any later day; e.g. unlock
            // day 4, hour 14 is ready at day 4 hour 15 or day 5 hour 2, but not at day 4 hour 10.
            if ((houseHintAsset.cameraUnlockDay <= WeatherController.turnDay && houseHintAsset.cameraUnlockHour <= WeatherController.hours)
                || (houseHintAsset.cameraUnlockDay < WeatherController.turnDay))
            {
                houseHintAsset.Discover(true);

                string newItemID = "microcamera" + Random.Range(100000, 999999);
                PlayerInventory.instance.AddItem(GameController.instance.microcameraAsset, 100f, newItemID, string.Empty);
                SaveController.RaportBoughtObjectForSave(newItemID, GameController.instance.microcameraAsset, string.Empty);
            }
        }
    }

    private void Update()
    {
        // Reset every frame and set only on a pass that finds the camera ready, so it reads false
        // on the frames between passes.
        isReady = false;

        if (nextUpdate <= Time.time)
        {
            nextUpdate = Time.time + Random.Range(1f, 2f);
        }
        else
        {
            return;
        }

        if (houseHintAsset != null)
        {
            if (houseHintAsset.isKnown)
            {
                // Once the hint is known the spot deactivates, and its Update stops running.
                gameObject.SetActive(false);
            }

            if (houseHintAsset.cameraUnlockDay > 0)
            {
                cameraMeshObject.SetActive(true);

                if ((houseHintAsset.cameraUnlockDay <= WeatherController.turnDay && houseHintAsset.cameraUnlockHour <= WeatherController.hours)
                    || (houseHintAsset.cameraUnlockDay < WeatherController.turnDay))
                {
                    iteractHintText = " " + TranslationController.Gt("Mailbox");
                    isReady = true;
                    requiredItem = null;
                }
                else
                {
                    iteractHintText = " " + TranslationController.Gt("Come back after 24 hours");
                    requiredItem = null;
                }
            }
            else
            {
                cameraMeshObject.SetActive(false);
            }

            // Icons show only within 25 units of the player: particleIcon when no camera is
            // placed, particleIconWait while waiting, particleIconReady once unlocked. All three
            // are hidden first, so at most one stays on.
            if (Vector3.Distance(PlayerController.instance.GetPlayerPosition(), transform.position) < 25f)
            {
                particleIcon.SetActive(false);
                particleIconReady.SetActive(false);
                particleIconWait.SetActive(false);

                if (houseHintAsset.cameraUnlockDay > 0)
                {
                    cameraMeshObject.SetActive(true);

                    if ((houseHintAsset.cameraUnlockDay <= WeatherController.turnDay && houseHintAsset.cameraUnlockHour <= WeatherController.hours)
                    || (houseHintAsset.cameraUnlockDay < WeatherController.turnDay))
                    {
                        particleIconReady.SetActive(true);
                    }
                    else
                    {
                        particleIconWait.SetActive(true);
                    }
                }
                else
                {
                    particleIcon.SetActive(true);
                }
            }
            else
            {
                particleIcon.SetActive(false);
                particleIconReady.SetActive(false);
                particleIconWait.SetActive(false);
            }
        }
    }
}
