/*
 * Swaps the renderer's material to cloakedMaterial while the player is cloaked and restores the
 * material read in Start afterwards. wasCloaked limits the swap to state changes instead of every
 * frame.
 */
using UnityEngine;

public class CloakingMaterialSwitcher : MonoBehaviour
{
    bool wasCloaked;

    public Material cloakedMaterial;

    Material defaultMaterial;

    void Start()
    {
        defaultMaterial = GetComponent<Renderer>().material;
    }

    void Update()
    {
        if(PlayerController.instance.isCloaked && !wasCloaked)
        {

            GetComponent<Renderer>().material = cloakedMaterial;

            wasCloaked = true;
        }
        else if(!PlayerController.instance.isCloaked && wasCloaked)
        {
            GetComponent<Renderer>().material = defaultMaterial;

            wasCloaked = false;
        }

    }
}
