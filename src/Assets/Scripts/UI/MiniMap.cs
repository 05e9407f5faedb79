/*
 * Keeps one UI image per tracked object under iconsContainer, ordered by layer. Each LateUpdate
 * places every image at its target's offset from the player, times mapScale, turned with the
 * player when gameMinimapRotate is on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MiniMap : MonoBehaviour
{
	class Icon
	{
		public GameObject target;
		public Image image;
		public bool center;
		public int layer;
	}

	public RectTransform iconsContainer;
	public float mapScale = 2f;

	private List<Icon> icons = new List<Icon>();

	private static MiniMap _instance;

	public static MiniMap instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<MiniMap>();
			}
			return _instance;
		}
	}

	public void AddIcon(GameObject target, Sprite sprite, bool center, int layer = 0)
	{
		Icon icon = new Icon();
		icon.target = target;
		icon.center = center;
		icon.layer = layer;
		icon.image = new GameObject(target.name).AddComponent<Image>();
		icon.image.sprite = sprite;
		icon.image.transform.SetParent(iconsContainer, false);
		int index = 0;
		// Inserting after every icon of equal or lower layer keeps the list sorted: adding layers
		// 0, 2 and then 1 ends as 0, 1, 2. Later siblings draw on top.
		while (index < icons.Count && icons[index].layer <= layer)
		{
			index++;
		}
		icons.Insert(index, icon);
		for (int i = 0; i < icons.Count; i++)
		{
			icons[i].image.transform.SetSiblingIndex(i);
		}
	}

	void LateUpdate()
	{
		Vector3 playerPosition = PlayerController.instance.GetPlayerPosition();
		Quaternion rotation = Quaternion.identity;
		if (GameController.instance.settingValues["gameMinimapRotate"].GetBool())
		{
			rotation = Quaternion.Euler(0f, -PlayerController.instance.GetPlayerRotationEuler().y, 0f);
		}
		// Looping over a copy lets icons whose targets were destroyed be removed during the loop.
		foreach (Icon icon in icons.ToArray())
		{
			if (icon.target == null)
			{
				Destroy(icon.image.gameObject);
				icons.Remove(icon);
				continue;
			}
			Vector3 offset = icon.center ? Vector3.zero : rotation * (icon.target.transform.position - playerPosition) * mapScale;
			// World x and z become map x and y: a target 3 units east at mapScale 2 sits 6 to the
			// right.
			icon.image.rectTransform.anchoredPosition = new Vector2(offset.x, offset.z);
			icon.image.enabled = icon.target.activeInHierarchy;
		}
	}
}
