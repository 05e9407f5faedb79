/*
 * OpenShopWindow opens the GUI's shop, using the junkyard shop when isJunkyard is set.
 */
using UnityEngine;

public class ShopObject : MonoBehaviour
{
	public bool isJunkyard;

	void OpenShopWindow()
	{
		GameGuiController.instance.OpenShopWindow(isJunkyard);
	}
}
