/*
 * ToggleLight switches the Light on this object. Every frame while it is on, Update sets
 * PlayerController's flashLightOn to true. The static instance is found lazily.
 */
using UnityEngine;

public class FlashlightObject : MonoBehaviour
{
	public bool flashlightOn;

	private static FlashlightObject _instance;

	public static FlashlightObject instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<FlashlightObject>();
			}
			return _instance;
		}
	}

	public void ToggleLight()
	{
		flashlightOn = !flashlightOn;
		GetComponent<Light>().enabled = flashlightOn;
	}

	void Update()
	{
		if (flashlightOn)
		{
			PlayerController.instance.flashLightOn = true;
		}
	}
}
