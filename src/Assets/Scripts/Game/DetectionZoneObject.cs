/*
 * Marks a zone, front yard or not, and caches its BoxCollider in Awake.
 */
using UnityEngine;

public class DetectionZoneObject : MonoBehaviour
{
	public bool isFrontYard;
	public BoxCollider boxCollider;

	void Awake()
	{
		boxCollider = GetComponent<BoxCollider>();
	}
}
