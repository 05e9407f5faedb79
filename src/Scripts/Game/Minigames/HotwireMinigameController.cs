/*
 * Runs a hotwiring minigame. Start marks two different random inputs as electric, and the player
 * must click one, then the other. Aiming uses a mouse ray, or, after a direction button, a ray
 * dropped onto the chosen input in a two-row grid. CastRay keeps the first electric input clicked
 * and sparks on wrong picks. Connecting the second electric input schedules completion one second
 * later. Update also highlights the hovered input and eases the cable ends toward their targets,
 * keeping the middle raised above their midpoint.
 */
using UnityEngine;
using System.Collections.Generic;

public class HotwireMinigameController : MiniGameController
{
    /// <summary>
    /// The first electric input clicked, set in CastRay.
    /// </summary>
    private MetalObjectInput firstClickedInput;
    [SerializeField]
    private List<MetalObjectInput> metalObjectsInputs;
    public MetalObjectInput[] metalObjectsArrayRow0;
    public MetalObjectInput[] metalObjectsArrayRow1;
	public int currentRow;
	public int currentColumn;
    /// <summary>
    /// Indices into metalObjectsInputs. Start keeps them different.
    /// </summary>
    private int randomInput1;
    private int randomInput2;
    public GameObject sparksPrefab;
    public GameObject interactParticle;
    public GameObject cableStart;
    public GameObject cableMiddle;
    public GameObject cableEnd;
    private Vector3 startPosition;
    private Vector3 middlePosition;
    private Vector3 endPosition;

    /// <summary>
    /// Velocities carried from frame to frame by SmoothDamp.
    /// </summary>
    private Vector3 oVectorStart;
    private Vector3 oVectorMiddle;
    private Vector3 oVectorEnd;

    private bool isGamepad;
	private float lastMouseX;
	public MetalObjectInput currentObjectInput;

    /// <summary>
    /// Set once the wire connects. It blocks further clicks and ends the game after
    /// autoDisableTime.
    /// </summary>
    private bool autoDisable;
    private float autoDisableTime;

    void Start()
    {
        startPosition = cableStart.transform.position;
        middlePosition = cableMiddle.transform.position;
        endPosition = cableEnd.transform.position;
        randomInput1 = Random.Range(0, metalObjectsInputs.Count);
        randomInput2 = Random.Range(0, metalObjectsInputs.Count);

        // Draws again until the indices differ, which requires at least two inputs.
        while(randomInput1 == randomInput2)
            randomInput2 = Random.Range(0, metalObjectsInputs.Count);

        metalObjectsInputs[randomInput1].SetIsElectric(true);
        metalObjectsInputs[randomInput2].SetIsElectric(true);
        Debug.Log("metalObjectsInputs[randomInput1] " + metalObjectsInputs[randomInput1] + " - " + metalObjectsInputs[randomInput2]);
    }

	void Update()
    {
		// Any horizontal mouse movement switches aiming back to the mouse.
		if (lastMouseX != Input.mousePosition.x)
		{
			isGamepad = false;
			lastMouseX = Input.mousePosition.x;
		}

		if (GameController.player.GetButtonDown("Down") || GameController.player.GetButtonDown("Up") || GameController.player.GetButtonDown("Left") || GameController.player.GetButtonDown("Right"))
		{
			isGamepad = true;
			if (GameController.player.GetButtonDown("Down"))
			{
				currentRow = 1;
			}

			if (GameController.player.GetButtonDown("Up"))
			{
				currentRow = 0;
			}

			if (GameController.player.GetButtonDown("Left"))
			{
				// The column is clamped to 0 through the row-0 length minus one. Row 1 uses the
				// same index, so it must be at least as long as row 0.
				currentColumn--;
				if (currentColumn < 0)
				{
					currentColumn = 0;
				}
			}

			if (GameController.player.GetButtonDown("Right"))
			{
				currentColumn++;
				if (currentColumn >= metalObjectsArrayRow0.Length)
				{
					currentColumn = metalObjectsArrayRow0.Length - 1;
				}
			}

			if(currentRow == 0)
			{
				currentObjectInput = metalObjectsArrayRow0[currentColumn];
			}
			else
			{
				currentObjectInput = metalObjectsArrayRow1[currentColumn];
			}
		}

		Ray ray = GetMiniGameCamera().ScreenPointToRay(Input.mousePosition);

		if (isGamepad)
		{
			// The gamepad ray starts 10 units above the selected input and points straight down.
			ray = new Ray(currentObjectInput.transform.position + Vector3.up * 10, -Vector3.up);
		}

		if (GameController.player.GetButtonDown("Function1") && !autoDisable)
        {
            CastRay(ray);
        }
		RaycastHit hit;
		// The hover highlight uses the same ray every frame, whether or not anything is clicked.
		if (Physics.Raycast(ray, out hit, 10000, LayerMask.GetMask("Minigames")))
        {
            if(hit.collider.gameObject.GetComponent<MetalObjectInput>() != null)
            {
                hit.collider.gameObject.GetComponent<MetalObjectInput>().OnCursorOver();
            }
        }

        cableStart.transform.position = Vector3.SmoothDamp(cableStart.transform.position, startPosition, ref oVectorStart, 0.2f);
        cableEnd.transform.position = Vector3.SmoothDamp(cableEnd.transform.position, endPosition, ref oVectorEnd, 0.2f);
        // The middle sits halfway between the two ends, raised by 10 on y.
        cableMiddle.transform.position = cableStart.transform.position + ((cableEnd.transform.position - cableStart.transform.position) / 2) + new Vector3(0f, 10f, 0f);

        if(autoDisable && autoDisableTime < Time.time)
        {
            currentState = State.isDone;
        }
    }

    void CastRay(Ray ray)
    {
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, 10000, LayerMask.GetMask("Minigames")))
        {
            MetalObjectInput metalInput = hit.collider.gameObject.GetComponent<MetalObjectInput>();
            Debug.DrawLine(ray.origin, hit.point);
            Debug.Log("metalInput " + metalInput + " " + Time.time);

            // A click made while the first electric input is active.
            if (metalInput && firstClickedInput != null && firstClickedInput.GetIsMetalActive())
            {       
                firstClickedInput.ChangePosition(metalInput.transform.position);

                // Only a different electric input completes the wire. Clicking the same one again,
                // or a plain input, makes sparks.
                if (metalInput.GetIsElectric() && metalInput != firstClickedInput)
                {
                    autoDisable = true;
                    autoDisableTime = Time.time + 1f;
                    // The cable end goes 1 unit below the clicked input, the same offset used for
                    // the start.
                    endPosition = metalInput.transform.position - new Vector3(0f, 1f, 0f);
                    if(interactParticle != null)
                        Instantiate(interactParticle, transform.position, transform.rotation);
                }
                else
                {
                    Instantiate(sparksPrefab, metalInput.transform.position, metalInput.transform.rotation);
                }
            }

            else if(metalInput && metalInput.GetIsElectric())
            {
                // A first click on an electric input selects it and moves the cable start beneath
                // it.
                firstClickedInput = metalInput;
                startPosition = metalInput.transform.position - new Vector3(0f, 1f, 0f);
                firstClickedInput.SetMetalActive(true);
            }
			else if (metalInput != null)
			{
				// Clicking a non-electric input before any selection only makes sparks.
				Instantiate(sparksPrefab, metalInput.transform.position, metalInput.transform.rotation);
			}
        }
    }
}
