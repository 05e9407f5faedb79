/*
 * Central pause UI with four tabs (items, skills, notes, options) and a set of full-screen
 * containers for travel, item select, summary, storage, shops, auction, forums, tutorial and phone
 * dialog. Each Open method opens this window first and then, except for a phone dialog opened with
 * closeOther false, hides every container before showing the requested one. Most Close methods
 * hide the containers and then close this window. The last tab used is kept in
 * GameGuiController.lastOpenedTab and restored by OpenPauseMenu, and each frame the hint and
 * skill-point icons are refreshed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PauseCanvasWindow : CanvasWindow
{
	public CanvasWindow itemsWindow;
	public CanvasWindow optionsWindow;
	public CanvasWindow notesWindow;

	public CanvasWindow hintForumWindow;
	public CanvasWindow ratForumWindow;

	public CanvasWindow skillsWindow;

	public GameObject pauseMenuContainer;
	public GameObject travelWindowContainer;
	public GameObject itemSelectWindowContainer;
	public GameObject summaryWindowContainer;
	public CanvasWindow storageWindowContainer;
	public CanvasWindow shopWindowContainer;
	public CanvasWindow auctionWindowContainer;
	public CanvasWindow toolsShopWindowContainer;
	public CanvasWindow houseRipoffShopWindowContainer;
	public GameObject tutorialWindowContainer;
	public GameObject dialogWindowContainer;
	public GameObject newHintNotificationIcon;
	public GameObject skillPointsNotificationIcon;

	private static PauseCanvasWindow _instance;

	/// <summary>
	/// Filled on the first enable; the Count check keeps later enables from adding the same buttons
	/// again.
	/// </summary>
	public List<KeyButtonUi> keybuttonsOnlyJoy = new List<KeyButtonUi>(); 
	
	public static PauseCanvasWindow instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<PauseCanvasWindow> ();
			}
			return _instance;
		}
	}

	void OnEnable(){
		if(keybuttonsOnlyJoy.Count == 0){
			// Passing true includes inactive children, which matters because most of these windows
			// are hidden when this runs.
			keybuttonsOnlyJoy.AddRange(ratForumWindow.GetComponentsInChildren<KeyButtonUi>(true));
			keybuttonsOnlyJoy.AddRange(hintForumWindow.GetComponentsInChildren<KeyButtonUi>(true));
			keybuttonsOnlyJoy.AddRange(notesWindow.GetComponentsInChildren<KeyButtonUi>(true));
			keybuttonsOnlyJoy.AddRange(itemsWindow.GetComponentsInChildren<KeyButtonUi>(true));
			keybuttonsOnlyJoy.AddRange(optionsWindow.GetComponentsInChildren<KeyButtonUi>(true));
			keybuttonsOnlyJoy.AddRange(pauseMenuContainer.GetComponentsInChildren<KeyButtonUi>(true));
			keybuttonsOnlyJoy.AddRange(storageWindowContainer.GetComponentsInChildren<KeyButtonUi>(true));
			keybuttonsOnlyJoy.AddRange(shopWindowContainer.GetComponentsInChildren<KeyButtonUi>(true));
			keybuttonsOnlyJoy.AddRange(auctionWindowContainer.GetComponentsInChildren<KeyButtonUi>(true));
			keybuttonsOnlyJoy.AddRange(toolsShopWindowContainer.GetComponentsInChildren<KeyButtonUi>(true));

			// The house ripoff shop window may be unassigned, so it is only scanned when present.
			if(houseRipoffShopWindowContainer != null){
				keybuttonsOnlyJoy.AddRange(houseRipoffShopWindowContainer.GetComponentsInChildren<KeyButtonUi>(true));
			}

			keybuttonsOnlyJoy.AddRange(travelWindowContainer.GetComponentsInChildren<KeyButtonUi>(true));
			keybuttonsOnlyJoy.AddRange(itemSelectWindowContainer.GetComponentsInChildren<KeyButtonUi>(true));
			keybuttonsOnlyJoy.AddRange(summaryWindowContainer.GetComponentsInChildren<KeyButtonUi>(true));
			keybuttonsOnlyJoy.AddRange(dialogWindowContainer.GetComponentsInChildren<KeyButtonUi>(true));
			keybuttonsOnlyJoy.AddRange(tutorialWindowContainer.GetComponentsInChildren<KeyButtonUi>(true));

			// Every button gathered here is flagged joystick-only.
			foreach(KeyButtonUi bt in keybuttonsOnlyJoy){
				bt.isJoyOnly = true;
			}
		}
	}

	void Update ()
	{
		// The icon is turned off and then turned back on as soon as any house reports unseen
		// hints; break stops at the first match.
		newHintNotificationIcon.SetActive (false);
		foreach(HouseAsset house in GameController.instance.housesAssets){
			if(house.HasNotSeenHints()){
				newHintNotificationIcon.SetActive(true);
				break;
			}
		}

		// The icon follows the skill point count: on above zero, off at zero, and SetActive is
		// called only when the state differs.
		if(PlayerInventory.skillPoints == 0 && skillPointsNotificationIcon.activeSelf)skillPointsNotificationIcon.SetActive(false);
		if(PlayerInventory.skillPoints > 0 && !skillPointsNotificationIcon.activeSelf)skillPointsNotificationIcon.SetActive(true);
	}

	/// <summary>
	/// Hides the containers but leaves this window open.
	/// </summary>
	public void CloseWebsiteWindows(){
		CloseAllContainers ();
	}
	
	public void OpenPauseMenu ()
	{
		OpenWindow ();
		CloseAllContainers ();
		pauseMenuContainer.SetActive (true);

		// Tab values 0 to 3 open items, skills, notes and options; because the values are
		// exclusive, at most one branch runs, and any other value opens no tab.
		if (GameGuiController.lastOpenedTab == 0) {
			OnItemsButton ();
		} if (GameGuiController.lastOpenedTab == 1) {
			OnSkillsButton ();
		}
		
		if (GameGuiController.lastOpenedTab == 2) {
			OnNotesButton ();
		}
		if (GameGuiController.lastOpenedTab == 3) {
			OnOptionsButton ();
		}
	}

	// Called by UI
	public void OpenItemSelectMenu (GameObject returnObject,  ItemAsset.ItemGroups itemGroupFilter)
	{
		OpenWindow ();
		CloseAllContainers ();
		// Return object and group filter are set before OpenWindow, so the item select window has
		// them when it opens.
		itemSelectWindowContainer.GetComponent<ItemSelectCanvasWindow>().returnObject = returnObject;
		itemSelectWindowContainer.GetComponent<ItemSelectCanvasWindow>().itemGroupFilter = itemGroupFilter;
		itemSelectWindowContainer.GetComponent<CanvasWindow> ().OpenWindow ();
	}

	// Called by UI
	public void OpenTutorialWindow (TutorialAsset tutorialAsset)
	{
		OpenWindow ();
		CloseAllContainers ();
		tutorialWindowContainer.SetActive (true);
		tutorialWindowContainer.GetComponent<TutorialCanvasWindow> ().OnShowTutorial (tutorialAsset);
	}

	// Called by UI
	public void CloseTutorialWindow ()
	{
		CloseAllContainers ();
		tutorialWindowContainer.SetActive (false);
		CloseWindow ();
	}

	// Called by UI
	public void OpenPhoneWindow (DialogAsset dialogAsset, bool closeOther)
	{
		OpenWindow ();
		// When closeOther is false the dialog opens on top of whichever container is already
		// showing.
		if(closeOther)CloseAllContainers ();
		dialogWindowContainer.SetActive (true);
		// closeOther is passed on, and PhoneCanvasWindow hands it back to ClosePhoneWindow when it
		// closes.
		dialogWindowContainer.GetComponent<PhoneCanvasWindow> ().OnShowDialog (dialogAsset, closeOther);
	}

	// Called by UI
	public void ClosePhoneWindow ()
	{
		// Overload without parameters for UI events; it closes everything.
		ClosePhoneWindow (true);
	}

	public void ClosePhoneWindow (bool closeOther)
	{
		Debug.Log ("asd3");
		if(closeOther)CloseAllContainers ();
		Debug.Log ("asd4");
		dialogWindowContainer.SetActive (false);
		// When closeOther is false only the dialog hides and this window stays open; the quest
		// hint list is refreshed in both cases.
		if(closeOther)CloseWindow ();
		QuestHintHud.instance.RefreshList ();
	}

	// Called by UI
	public void OpenTravelMenu ()
	{
		OpenWindow ();
		CloseAllContainers ();
		travelWindowContainer.SetActive (true);
	}

	
	// Called by UI
	public void OpenSummaryMenu ()
	{
		OpenWindow ();
		CloseAllContainers ();
		summaryWindowContainer.SetActive (true);
		// SendMessage runs Initialize on the components of the summary object after it has been
		// activated.
		summaryWindowContainer.SendMessage ("Initialize");
	}

	// Called by UI
	public void CloseTravelMenu ()
	{
		CloseAllContainers ();
		travelWindowContainer.SetActive (false);
		CloseWindow ();
	}

	// Called by UI
	public void ExitGame ()
	{
	}

	// Called by UI
	public void CloseSummaryMenu ()
	{
		CloseAllContainers ();
		summaryWindowContainer.SetActive (false);
		CloseWindow ();
	}

	// Called by UI
	public void OpenStorageMenu ()
	{
		OpenWindow ();
		CloseAllContainers ();
		// Storage, shop and auction are CanvasWindows, so they are opened through OpenWindow
		// instead of SetActive.
		storageWindowContainer.OpenWindow ();
	}

	// Called by UI
	public void CloseStorageMenu ()
	{
		CloseAllContainers ();
		storageWindowContainer.gameObject.SetActive (false);
		CloseWindow ();
	}

	// Called by UI
	public void OpenAuctionMenu ()
	{
		OpenWindow ();
		CloseAllContainers ();
		auctionWindowContainer.OpenWindow ();
	}

	// Called by UI
	public void OpenHintForumMenu ()
	{
		OpenWindow ();
		CloseAllContainers ();
		hintForumWindow.OpenWindow ();
	}

	// Called by UI
	public void OpenRatForumMenu ()
	{
		OpenWindow ();
		CloseAllContainers ();
		ratForumWindow.OpenWindow ();
	}

	// Called by UI
	public void CloseAuctionMenu ()
	{
		CloseAllContainers ();
		auctionWindowContainer.gameObject.SetActive (false);
		CloseWindow ();
	}

	// Called by UI
	public void CloseItemSelectMenu ()
	{
		CloseAllContainers ();
		itemSelectWindowContainer.gameObject.SetActive (false);
		CloseWindow ();
	}

	// Called by UI
	public void CloseHintForumMenu ()
	{
		CloseAllContainers ();
		hintForumWindow.gameObject.SetActive (false);
		CloseWindow ();
	}
	// Called by UI
	public void OpenShopMenu (bool isJunkyard)
	{
		OpenWindow ();
		CloseAllContainers ();
		// Junkyard mode is set on the shop before it opens.
		shopWindowContainer.GetComponent<ShopCanvasWindow> ().isJunkyard = isJunkyard;
		shopWindowContainer.OpenWindow ();
	}

	// Called by UI
	public void OpenToolsShopMenu ()
	{
		OpenWindow ();
		CloseAllContainers ();
		toolsShopWindowContainer.OpenWindow ();
	}

	// Called by UI
	public void OpenHouseRipoffShopMenu ()
	{
		OpenWindow ();
		CloseAllContainers ();
		houseRipoffShopWindowContainer.OpenWindow ();
	}

	// Called by UI
	public void CloseShopMenu ()
	{
		CloseAllContainers ();
		shopWindowContainer.gameObject.SetActive (false);
		CloseWindow ();
	}

	/// <summary>
	/// Hides every container except dialogWindowContainer, whose visibility is set only by
	/// OpenPhoneWindow and ClosePhoneWindow; the tabs are handled separately by CloseAll.
	/// </summary>
	private void CloseAllContainers ()
	{
		itemSelectWindowContainer.gameObject.SetActive (false);
		auctionWindowContainer.gameObject.SetActive (false);

		if(houseRipoffShopWindowContainer != null){
			houseRipoffShopWindowContainer.gameObject.SetActive (false);
		}

		pauseMenuContainer.SetActive (false);
		travelWindowContainer.SetActive (false);
		tutorialWindowContainer.SetActive (false);
		storageWindowContainer.gameObject.SetActive (false);
		shopWindowContainer.gameObject.SetActive (false);
		summaryWindowContainer.gameObject.SetActive (false);
		toolsShopWindowContainer.gameObject.SetActive (false);
		hintForumWindow.gameObject.SetActive (false);
		ratForumWindow.gameObject.SetActive (false);
	}

	/// <summary>
	/// Closes the four tab windows without touching the containers.
	/// </summary>
	private void CloseAll ()
	{
		itemsWindow.CloseWindow ();
		optionsWindow.CloseWindow ();
		skillsWindow.CloseWindow ();
		notesWindow.CloseWindow ();
	}

	// Called by UI
	public void OnItemsButton ()
	{
		CloseAll ();
		itemsWindow.OpenWindow ();
		// Stores the tab index that OpenPauseMenu reopens next time.
		GameGuiController.lastOpenedTab = 0;
	}

	// Called by UI
	public void OnSkillsButton ()
	{
		CloseAll ();
		skillsWindow.OpenWindow ();
		GameGuiController.lastOpenedTab = 1;
	}

	// Called by UI
	public void OnNotesButton ()
	{
		CloseAll ();
		notesWindow.OpenWindow ();
		GameGuiController.lastOpenedTab = 2;
	}


	// Called by UI
	public void OnOptionsButton ()
	{
		CloseAll ();
		optionsWindow.OpenWindow ();
		GameGuiController.lastOpenedTab = 3;
	}

	/// <summary>
	/// Closing the pause window also closes all four tabs before the base close logic runs.
	/// </summary>
	protected override void OnClose ()
	{
		CloseAll ();
		base.OnClose ();
	}


}
