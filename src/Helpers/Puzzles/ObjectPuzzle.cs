/*
 * Clickable puzzle goal. With isStorage set, a click only opens the storage. Otherwise clicks are
 * limited to one per 2 s, and a required item completes the puzzle when it is in the inventory
 * (and is consumed) or matches the remembered car key. Completion plays the animation, and Update
 * then marks the minigame done and sends messageOnClick.
 */
using HighlightingSystem;
using UnityEngine;

public class ObjectPuzzle : HighlightedObject
{
	public string messageOnClick = "MinigameDone";

	[SerializeField]
	private ItemAsset requiredItemPuzzleAsset;

	[SerializeField]
	private AnimationClip animationName;

	[SerializeField]
	private MiniGameController miniGameController;

	private Animation animationKeys;

	public GameObject interactParticle;

	private float animationTimeEnd;

	private bool puzzleDone;

	private bool sendMessage;

	public bool isStorage;

	private float timeOutClick;

	protected override void Start()
	{
		base.Start();
		animationKeys = GetComponent<Animation>();
		if (requiredItemPuzzleAsset == null)
		{
			// With no required item the puzzle counts as done from the start, so the first click
			// triggers it.
			puzzleDone = true;
		}
	}

	public override void OnClick(params Vector3[] allVectors3)
	{
		if (isStorage)
		{
			gameObject.GetComponent<StorageObject>().OnOpenStorage();
			return;
		}
		if (timeOutClick > Time.time)
		{
			return;
		}
		// A click at t = 10 blocks further clicks until t = 12.
		timeOutClick = Time.time + 2f;
		if (!puzzleDone)
		{
			// The loop stops at the first matching item, so only that one is consumed.
			foreach (PlayerInventory.InventoryItem item in PlayerInventory.itemsList)
			{
				if (item.itemAsset == requiredItemPuzzleAsset)
				{
					StartAnimation();
					PlayerInventory.instance.RemoveItemByAsset(requiredItemPuzzleAsset);
					puzzleDone = true;
					break;
				}
			}
			// The remembered car key also satisfies the requirement, without touching the
			// inventory.
			if (PlayerController.carStealKeyRemembered != null && PlayerController.carStealKeyRemembered == requiredItemPuzzleAsset)
			{
				StartAnimation();
				puzzleDone = true;
			}
		}
		else
		{
			// Once done, every later click replays the animation and sends the message again.
			StartAnimation();
		}
	}

	private void StartAnimation()
	{
		if (interactParticle != null)
		{
			Object.Instantiate(interactParticle, transform.position, transform.rotation);
		}
		if (animationKeys != null && animationName != null)
		{
			animationKeys.Play(animationName.name);
			// The message waits for the clip length; without an animation it waits 0.1 s.
			animationTimeEnd = Time.time + animationName.length;
		}
		else
		{
			animationTimeEnd = Time.time + 0.1f;
		}
		sendMessage = true;
	}

	protected override void Update()
	{
		base.Update();
		if (MinigamesContainer.instance.currentMinigame == null)
		{
			// Leaving the minigame cancels a pending message.
			sendMessage = false;
		}
		if (sendMessage && Time.time > animationTimeEnd)
		{
			sendMessage = false;
			miniGameController.SetState(MiniGameController.State.isDone);
			miniGameController.SendMessage(messageOnClick);
			StopHighlight();
		}
	}
}
