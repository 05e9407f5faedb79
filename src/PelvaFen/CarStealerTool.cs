/*
 * Works as a key detector. Each frame it finds the nearest key lying on the scene or held by a
 * human indoors, and lights one of four green lamps by distance band. A candidate within 5 units
 * is kept so that TryRegister can store its asset as the remembered key. The red lamp shows
 * whether any key is remembered.
 */
using UnityEngine;


public class CarStealerTool : MonoBehaviour
{

    static CarStealerTool _instance;

    public GameObject greenFar;
    public GameObject greenMid;
    public GameObject greenClose;
    public GameObject greenReady;
    public GameObject redLight;

    public GameObject successSound;

    public static CarStealerTool instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<CarStealerTool>();

            return _instance;
        }
    }


    /// <summary>
    /// Rebuilt every frame in Update, so TryRegister only registers while a key is within 5 units.
    /// </summary>
    ItemAsset closeKeyToRegister;

    public void TryRegister()
    {
        if(closeKeyToRegister!=null)
        {
            PlayerController.carStealKeyRemembered = closeKeyToRegister;
            if (successSound != null)
                Instantiate(successSound, transform.position, transform.rotation);
        }

    }


    void Update()
    {
        GameObject closestObj = null;
        closeKeyToRegister = null;
        // With no candidates closestObj stays null and the distance stays 99999, so every lamp
        // turns off and the branch that reads closestObj is never entered.
        float closestDis = 99999;


        foreach (var item in PlayerController.instance.keysOnScene)
        {
            if(item!=null)
            {
                float dis = Mathf.Abs((PlayerController.instance.GetPlayerPosition() - item.transform.position).magnitude);
                // The first valid candidate is taken regardless of distance; later ones replace it
                // only when they are strictly closer.
                if (closestObj == null || dis < closestDis)
                {
                    closestObj = item.gameObject;
                    closestDis = dis;
                }
            }
        }
        foreach (var item in PlayerController.instance.humans)
        {
            if (item != null && item.holdingKey != null && !item.isOutside)
            {
                float dis = Mathf.Abs((PlayerController.instance.GetPlayerPosition() - item.transform.position).magnitude);
                if (closestObj == null || dis < closestDis)
                {
                    closestObj = item.gameObject;
                    closestDis = dis;
                }
            }
        }

        // Bands are strict: a key at 12 units fails <5 and <10 and lights the mid lamp; at exactly
        // 20 or more, no green lamp is lit.
        if (closestDis < 5)
        {
            greenReady.SetActive(true);
            greenClose.SetActive(false);
            greenMid.SetActive(false);
            greenFar.SetActive(false);

            if (closestObj.GetComponent<HumanAIObject>() != null)
            {
                closeKeyToRegister = closestObj.GetComponent<HumanAIObject>().holdingKey;
            }

            // If the object has both components, the ItemObject asset wins because it is assigned
            // last.
            if (closestObj.GetComponent<ItemObject>() != null)
            {
                closeKeyToRegister = closestObj.GetComponent<ItemObject>().itemAsset;
            }

        }
        else if (closestDis < 10)
        {
            greenReady.SetActive(false);
            greenClose.SetActive(true);
            greenMid.SetActive(false);
            greenFar.SetActive(false);
        }
        else if (closestDis < 15)
        {
            greenReady.SetActive(false);
            greenClose.SetActive(false);
            greenMid.SetActive(true);
            greenFar.SetActive(false);
        }   
        else if (closestDis < 20)
        {
            greenReady.SetActive(false);
            greenClose.SetActive(false);
            greenMid.SetActive(false);
            greenFar.SetActive(true);
        }
        else
        {
            greenReady.SetActive(false);
            greenClose.SetActive(false);
            greenMid.SetActive(false);
            greenFar.SetActive(false);
        }



        if (PlayerController.carStealKeyRemembered!=null )
        {

            redLight.SetActive(true);

        }
        else
            redLight.SetActive(false);
    }
}
