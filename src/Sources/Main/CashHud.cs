/*
 * Shows the player's cash and carried weight, plays a bag animation when the weight changes, and
 * shows a car icon while the thief vehicle's big item spot holds an item. The work runs at random
 * intervals of half a second to one second rather than every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class CashHud : MonoBehaviour {
    public Animation bagAnimation;
    public Text cashText;
    public Text loadText;
    public Image loadImage;
    public Image carIcon;
    float lastLoad;
    float nextUpdate;

    // Use this for initialization
    void Start ()
    {
        lastLoad = PlayerInventory.instance.GetCurrentWeight();
	}
	
	// Update is called once per frame
	void Update ()
    {
        // For example, at Time.time 10 the next refresh falls between 10.5 and 11.
        if(nextUpdate < Time.time)
        {
            nextUpdate = Time.time + Random.Range(0.5f, 1f);
            if (lastLoad != PlayerInventory.instance.GetCurrentWeight())
            {
                lastLoad = PlayerInventory.instance.GetCurrentWeight();
                bagAnimation.Play();
            }

            if (PlayerController.instance.thiefVehicle != null && (PlayerController.instance.thiefVehicle.carBigItemSpot.slottedItem != null))
            {
                if (carIcon.gameObject.activeSelf == false)
                {
                    carIcon.gameObject.SetActive(true);
                }
            }
            else if(carIcon.gameObject.activeSelf)
            {
                carIcon.gameObject.SetActive(false);
            }

            loadText.text = Mathf.RoundToInt(PlayerInventory.instance.GetCurrentWeight()) + "/" + Mathf.RoundToInt(PlayerInventory.instance.currentMaxWeight);
            cashText.text = "$" + PlayerInventory.cash;
            // Fills the bar vertically by weight over capacity; for example, 30 of 60 gives a y
            // scale of 0.5.
            loadImage.transform.localScale = new Vector3(1, (PlayerInventory.instance.GetCurrentWeight() / PlayerInventory.instance.currentMaxWeight), 1);
        }
	}
}
