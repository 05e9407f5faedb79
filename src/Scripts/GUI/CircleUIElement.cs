/*
 * Marks a radial-menu segment with the inventory slot index it selects.
 */
using UnityEngine;

public class CircleUIElement : MonoBehaviour {

    public int slotId;

    void Start()
    {

    }
    void Update()
    {

    }
}
