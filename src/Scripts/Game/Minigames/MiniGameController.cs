/*
 * The base class for minigames, holding their state, camera and behaviour flags. Subclasses call
 * TurnOn, TurnOff and PerformRaycasts. A ray from the camera through the mouse finds a
 * HighlightedObject, HandleHighlighting keeps at most one object flagged as selected, and the
 * hovered object then goes to OnMouseOverHighlightedObject, which is empty here and meant for
 * subclasses to fill.
 */
using UnityEngine;

public class MiniGameController : MonoBehaviour
{
    public enum State
    {
        isRunning,
        isDone,
        disabled
    }

    public enum Difficulty
    {
        easy,
        medium,
        hard
    }

    public State currentState;
    public Difficulty currentDifficulty;
    public int minigameParameter;

    public Camera camera;
    public Transform cameraSpot;
    public GameObject minigameUiPrefab;
    public GameObject spawnedMinigameUi;

    public bool lockCursor;
    public bool hideCursor;
    public bool hideCursorReal;
    public bool hideGui;
    public bool hasOwnCamera;
    public bool exitOnInteract;
    public bool isSafeSpot;
    public bool isIllegalForPeople;
    public bool isTraining;

    protected float maxRaycastDepth = 100f;
    protected Rect screenRectAtStartRay;
    protected HighlightedObject currentHighlightObject;

    public void SetState(State newState)
    {
        currentState = newState;
    }

    public void DisableMinigame()
    {
        currentState = State.disabled;
    }

    public Camera GetMiniGameCamera()
    {
        return camera;
    }

    protected virtual void TurnOn()
    {
        currentState = State.isRunning;
        screenRectAtStartRay = new Rect(0f, 0f, Screen.width, Screen.height);
    }

    protected virtual void TurnOff()
    {
        currentState = State.disabled;
        // Passing null clears the flag on whatever object is currently highlighted.
        HandleHighlighting(null);
    }

    protected virtual void PerformRaycasts()
    {
        RaycastForHighlightedObject(GetMiniGameCamera().ScreenPointToRay(Input.mousePosition));
    }

    protected virtual bool RaycastForHighlightedObject(Ray ray)
    {
        RaycastHit hit;
        HighlightedObject highlightedObject = null;
        // Only the first collider within maxRaycastDepth (100) counts, so a collider without a
        // HighlightedObject blocks those behind it.
        if (Physics.Raycast(ray, out hit, maxRaycastDepth))
        {
            // GetComponent looks only on the hit collider's own GameObject, not on its parents.
            highlightedObject = hit.collider.GetComponent<HighlightedObject>();
        }
        // This runs on a miss too, so moving off an object clears its highlight.
        HandleHighlighting(highlightedObject);
        if (highlightedObject == null)
        {
            return false;
        }
        OnMouseOverHighlightedObject(highlightedObject, hit.point);
        return true;
    }

    protected virtual void HandleHighlighting(HighlightedObject highlightedObject)
    {
        // An object that stays hovered keeps isSelected true and is never unflagged in between.
        if (currentHighlightObject != null && currentHighlightObject != highlightedObject)
        {
            currentHighlightObject.isSelected = false;
        }
        if (highlightedObject != null)
        {
            highlightedObject.isSelected = true;
        }
        currentHighlightObject = highlightedObject;
    }

    protected virtual void OnMouseOverHighlightedObject(HighlightedObject highlightedObject, Vector3 hitPoint)
    {
    }
}
