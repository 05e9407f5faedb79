/*
 * Scrolls a noise texture sideways and stretches the image vertically to follow the player's noise
 * level, hiding both images in hard mode.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoiseHud : MonoBehaviour
{
	public Image noiseImage;
	float vel;
	float offsetX;
	
	void Start ()
	{
	
	}

	void Update ()
	{

		if(GameController.hardmode && noiseImage.enabled){
			noiseImage.enabled = false;
			GetComponent<Image>().enabled = false;
		}

		if(!GameController.hardmode && !noiseImage.enabled){
			noiseImage.enabled = true;
			GetComponent<Image>().enabled = true;
		}

		noiseImage.material.SetTextureOffset ("_MainTex", new Vector2 (offsetX, 0));
		offsetX += Time.deltaTime;
		// Wrapping at 50 keeps the offset value small.
		if (offsetX > 50) {
			offsetX -= 50;
		}
		// A noisePercent of 50 gives a target y-scale of 2, which SmoothDamp approaches with a 0.1
		// second smooth time.
		noiseImage.transform.localScale = new Vector3 (1, Mathf.SmoothDamp (noiseImage.transform.localScale.y, PlayerController.instance.noisePercent / 25, ref vel, 0.1f), 1);
	}
}
