/*
 * One hotwire input. It stores whether it carries power and whether it is the selected start. Its
 * child mesh shows as a highlight for 0.1 s after each OnCursorOver call, so the caller has to
 * keep calling it every frame to keep the highlight on.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class MetalObjectInput : MonoBehaviour
{
    [SerializeField]
    private bool isElectric;
    private bool isMetalActive;
    [SerializeField]
    private GameObject metal;
    public GameObject fixedMetalPosition;
    [SerializeField]
    private GameObject secondEnd;
    [SerializeField]
    private GameObject middleEnd;
    private bool secondStage;
    private MeshRenderer highlighted;

    private float highlightTime;
    public void OnCursorOver()
    {
        highlightTime = Time.time + 0.1f;
    }

    public bool GetIsElectric()
    {
        return isElectric;
    }

    public void SetIsElectric(bool boolToSet)
    {
        isElectric = boolToSet;
    }


    public bool GetIsMetalActive()
    {
        return isMetalActive;
    }

    public void SetMetalActive(bool boolToSet)
    {
        isMetalActive = boolToSet;
    }

    public void ChangePosition(Vector3 clickedPosition)
    {
    }

    void Start()
    {
        isMetalActive = false;
        // The first MeshRenderer found on this object or its children serves as the highlight.
        highlighted = GetComponentInChildren<MeshRenderer>();
    }

    void Update()
    {
        if(highlightTime > Time.time)
        {
            highlighted.enabled = true;
        }
        else
        {
            highlighted.enabled = false;
        }
    }
}
