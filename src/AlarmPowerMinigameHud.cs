/*
 * Mirrors the alarm-removal minigame on a HUD every frame. Checkmarks show progress, a bar is
 * scaled to the win zone, and a marker slides along a fixed track to match the movable part's
 * world X position. The controller is looked up once in Start from whatever minigame is current,
 * so that minigame must already be set when this HUD starts.
 */
using UnityEngine;

public class AlarmPowerMinigameHud : MonoBehaviour
{
	public GameObject positionObject;

	public GameObject fieldObject;

	public GameObject checkMark1;

	public GameObject checkMark2;

	public GameObject checkMark3;
	
	private AlarmRemoveMinigameController minigameController;

	private void Start()
	{
		this.minigameController = MinigamesContainer.instance.currentMinigame.GetComponent<AlarmRemoveMinigameController>();
	}

	private void Update()
	{
		// If the current minigame has no AlarmRemoveMinigameController, the field stays null and
		// the HUD does nothing.
		if(this.minigameController != null)
		{
			// stage counts down: 2 shows no checks, 1 shows one, 0 shows two. The isDone test
			// comes last, so it overrides these and shows all three.
			if(this.minigameController.stage == 2)
			{
				this.checkMark1.SetActive(false);
				this.checkMark2.SetActive(false);
				this.checkMark3.SetActive(false);
			}

			if(this.minigameController.stage == 1)
			{
				this.checkMark1.SetActive(true);
				this.checkMark2.SetActive(false);
				this.checkMark3.SetActive(false);
			}

			if(this.minigameController.stage == 0)
			{
				this.checkMark1.SetActive(true);
				this.checkMark2.SetActive(true);
				this.checkMark3.SetActive(false);
			}

			if(this.minigameController.currentState == MiniGameController.State.isDone)
			{
				this.checkMark1.SetActive(true);
				this.checkMark2.SetActive(true);
				this.checkMark3.SetActive(true);
			}

			// Both distances are measured from pointB along world X only; Y and Z are ignored.
			float rangeWidth = this.minigameController.pointA.transform.position.x - this.minigameController.pointB.transform.position.x;
			float currentPosition = this.minigameController.movablePart.transform.position.x - this.minigameController.pointB.transform.position.x;
			
			// winSpaceInPercentage is used directly as the X scale of the bar.
			this.fieldObject.transform.localScale = new Vector3(this.minigameController.winSpaceInPercentage, this.fieldObject.transform.localScale.y, this.fieldObject.transform.localScale.z);

			float maxSpace = 60;
			// Maps the fraction of the range onto a 60-unit track centred on zero. For example,
			// currentPosition 0 gives -30, half of rangeWidth gives 0, and the full rangeWidth
			// gives +30. Positions outside pointB to pointA land past the ends of the track.
			float uiPosition = ((currentPosition / rangeWidth) * maxSpace) - (maxSpace / 2);
			
			this.positionObject.transform.localPosition = new Vector3(uiPosition, this.positionObject.transform.localPosition.y, this.positionObject.transform.localPosition.z);
		}
	}
}
