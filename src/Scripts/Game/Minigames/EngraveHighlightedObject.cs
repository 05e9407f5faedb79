/*
 * A highlightable part of the engraving minigame. A click hides it unless engraveRemobavle is set,
 * and pilnikArea marks the surface the pilnik may be moved over.
 */
using UnityEngine;

public class EngraveHighlightedObject : HighlightedObject
{
    public GameObject fixedPositionToGo;
    public bool engraveRemobavle;
    public bool pilnikArea;

    public override void OnClick(params Vector3[] allVectors3)
    {
        if (!engraveRemobavle)
            gameObject.SetActive(false);
    }

    protected override void Start()
    {
        base.Start();
    }

    protected override void Update()
    {
        base.Update();
    }
}
