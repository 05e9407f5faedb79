/*
 * Runs an engraving-removal minigame. While running, it raycasts each frame, and holding the mouse
 * button activates the pilnik. Over a highlighted object, Function1 clicks it and swaps the search
 * camera for the removal camera. Over a pilnikArea object, the pilnik follows the hit point. Over
 * a removable engraving, it files: opacity falls with mouse movement until it drops below zero and
 * the minigame ends.
 */
using UnityEngine;

public class EngraveRemoveMinigameController : MiniGameController
{
    [SerializeField]
    private bool pilnikIsActive;
    [SerializeField]
    private Vector3 positionToGo;
    [SerializeField]
    private AudioSource audioSource;
    [SerializeField]
    private HighlightedObject currentHighlightedObject;
    [SerializeField]
    private Transform cameraTarget;
    [SerializeField]
    private GameObject engraveRemoveCamera;
    [SerializeField]
    private GameObject engraveSearchCamera;
    [SerializeField]
    private GameObject pilnik;

    /// <summary>
    /// One opacity shared by all engraving objects, counting down from 1.
    /// </summary>
    private float maxOpacity = 1f;
    [SerializeField]
    private float removeEngraveDamage = 0.005f;

    void Start()
    {
        audioSource = gameObject.GetComponent<AudioSource>();
        positionToGo = cameraTarget.transform.position;
    }

    void Update()
    {
        
        if (currentState == State.isRunning)
        {
            PerformRaycasts();
           
            if (Input.GetMouseButtonDown(0))
            {
                pilnikIsActive = true;
            }
           
            if (Input.GetMouseButtonUp(0))

            {
                pilnikIsActive = false;
            }
        }
    }

    protected override void OnMouseOverHighlightedObject(HighlightedObject highlightedObject, Vector3 hitPosition)
    {
        // Every hovered object is cast to EngraveHighlightedObject. Removable engravings are never
        // marked selected.
        if (!(highlightedObject as EngraveHighlightedObject).engraveRemobavle)
            highlightedObject.isSelected = true;

        if (GameController.player.GetButtonUp("Function1"))
        {
            highlightedObject.OnClick();

            engraveRemoveCamera.SetActive(true);
            engraveSearchCamera.SetActive(false);
        }

        if (pilnikIsActive && (highlightedObject as EngraveHighlightedObject).pilnikArea)
        {
            pilnik.transform.position = new Vector3(hitPosition.x, hitPosition.y, hitPosition.z);

        }

        // Filing needs the button held over a removable object. If the button is up or the object
        // isn't removable, the filing sound stops.
        if (pilnikIsActive && (highlightedObject as EngraveHighlightedObject).engraveRemobavle)
        {
            if (!(highlightedObject as EngraveHighlightedObject).pilnikArea)
                RemoveEngrave(highlightedObject as EngraveHighlightedObject, removeEngraveDamage, hitPosition );
        }
        else
        {
            audioSource.Stop();
        }
     }

    void RemoveEngrave(EngraveHighlightedObject engrave, float damage, Vector3 hitPosition)
    {
        // Filing goes on while opacity is 0 or more. The first call after it goes negative ends
        // the game.
        if(maxOpacity >= 0)
        {
            if (!audioSource.isPlaying)
                audioSource.Play();

            pilnik.transform.position = new Vector3(hitPosition.x, hitPosition.y, hitPosition.z);
            // Damage scales with mouse speed on both axes. At 0.005 damage, a frame with X 2 and Y
            // −1 removes 0.005·2 + 0.005·1 = 0.015. Holding still removes nothing.
            maxOpacity -= (damage * Mathf.Abs((Input.GetAxis("Mouse X"))) + damage * Mathf.Abs((Input.GetAxis("Mouse Y"))));
            // Only alpha changes; the colour channels are copied from the current material.
            engrave.gameObject.GetComponent<MeshRenderer>().material.SetColor("_Color", new Vector4(engrave.gameObject.GetComponent<MeshRenderer>().material.color.r,
            engrave.gameObject.GetComponent<MeshRenderer>().material.color.g, engrave.gameObject.GetComponent<MeshRenderer>().material.color.b, maxOpacity));
        }
        else
        {
            currentState = State.isDone;
            audioSource.Stop();
        }
    }

    protected override void PerformRaycasts()
    {
        base.PerformRaycasts();
    }

    protected override void HandleHighlighting(HighlightedObject highlightedObject)
    {
        base.HandleHighlighting(highlightedObject);
    }

    protected override bool RaycastForHighlightedObject(Ray ray)
    {
        base.RaycastForHighlightedObject(ray);
        return false;
    }
}
