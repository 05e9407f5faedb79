/*
 * Registers the wall with SaveController and loads its saved state on Start. A non-permanent
 * SetTempMaterial shows a preview that Update swaps back to baseMaterial once 0.1 s pass without
 * another call.
 */
using UnityEngine;

public class HideoutWallElement : MonoBehaviour
{
    public Material baseMaterial;

    private float previewTime;

    void Start()
    {
        SaveController.RaportWallObjectForSave(this);
        SaveController.GetWallState(this);
    }

    public void SetTempMaterial(Material material, bool permanent)
    {
        GetComponent<MeshRenderer>().material = material;
        if (permanent)
            baseMaterial = material;
        else
            previewTime = Time.time + 0.1f;
    }

    void Update()
    {
        if (previewTime > 0f && previewTime < Time.time)
        {
            previewTime = 0f;
            GetComponent<MeshRenderer>().material = baseMaterial;
        }
    }
}
