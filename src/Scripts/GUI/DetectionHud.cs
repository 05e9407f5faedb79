using UnityEngine;
using UnityEngine.UI;

public class DetectionHud : MonoBehaviour 
{
	
	public Image detectedImage;

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
		// Maps detectionPercent to bar width; for example, 50 gives an x scale of 0.5. There is no
		// clamping.
		detectedImage.transform.localScale = new Vector3 (PlayerController.instance.detectionPercent / 100.0f, 1, 1);

	}
}
