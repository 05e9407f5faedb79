/*
 * A component that holds one string, uniqueId, and has no behaviour; nothing here enforces that
 * the value is unique.
 */
using UnityEngine;

public class UniqueId : MonoBehaviour
{
	public string uniqueId;
}
