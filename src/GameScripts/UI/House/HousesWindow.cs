/*
 * Lists the player's known houses grouped by location and shows the selected house's photo,
 * address, tenants and hints, split across info, loot and jobs tabs. Opening the window or picking
 * a location runs RefreshItemList, which rebuilds the location and house buttons and then selects
 * a first house through SelectItem. SelectItem destroys the previous house's entries, builds new
 * ones, sorts them into the three tab lists and calls RefreshTabHighlight to put the hint cursor
 * (currentNoteButton) on the first entry of the active tab. Update polls controller input every
 * frame: Up/Down change the house, Left/Right change the location, face buttons switch tabs or
 * toggle the favourite, and the look stick moves the hint cursor and a tenant's preview column. A
 * single latch, isLookAxisTimeout, makes each stick push move one step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HousesWindow : CanvasWindow
{
    /// <summary>
    /// RefreshItemList and SelectItem instantiate these prefabs, and the spot objects are the
    /// parents the copies go under.
    /// </summary>
    public GameObject houseButtonPrefab, houseLocationPrefab, houseTenantPrefab, hintPrefab, hintSpot, requestSpot, lootSpot, tenantsSpot, houseLocationSpot, houseButtonSpot;
    /// <summary>
    /// Buttons for the known houses of currentLocation, in housesAssets order. SetValue turns a
    /// button's index here into a scroll position.
    /// </summary>
    [HideInInspector]public List<GameObject> houseButtons = new List<GameObject>();
    /// <summary>
    /// One button per location that has a known house, in housesLocationAssets order. Left/Right
    /// step through this list by index.
    /// </summary>
    [HideInInspector]public List<GameObject> houseLocationButtons = new List<GameObject>();
    /// <summary>
    /// Every hint entry made by SelectItem. They are destroyed at the next SelectItem and in
    /// OnClose.
    /// </summary>
    [HideInInspector]public List<GameObject> houseHints = new List<GameObject>();
    /// <summary>
    /// Tenant entries made by SelectItem. They are destroyed at the next SelectItem.
    /// </summary>
    [HideInInspector]public List<GameObject> houseRoutines = new List<GameObject>();
    /// <summary>
    /// Holds the tenant entries first and then the non-doable Hint-type hints. This list and the
    /// two below only reference objects owned by houseHints or houseRoutines, so clearing them
    /// destroys nothing.
    /// </summary>
    [HideInInspector] public List<GameObject> infoHouseHints = new List<GameObject>();
    /// <summary>
    /// Doable hints of type Hint.
    /// </summary>
    [HideInInspector] public List<GameObject> lootHouseHints = new List<GameObject>();
    /// <summary>
    /// Hints of any type other than Hint.
    /// </summary>
    [HideInInspector] public List<GameObject> jobsHouseHints = new List<GameObject>();

    public Image favImageFull;

    public HouseAsset currentSelectedHouse, currentHouse;
    public HouseLocationAsset currentLocation;
    public GameObject hintItemHighlight, hintTenantHighlight;
    public GameObject infoButtonTab, lootButtonTab, jobsButtonTab;
    /// <summary>
    /// Allows at most one favourite: the selected house flips its flag and every other house is
    /// cleared. SelectItem then redraws the panel so favImageFull matches. Update calls this only
    /// while a house is selected.
    /// </summary>
    public void ToggleMarkAsFav()
    {
        foreach(HouseAsset ha in GameController.instance.housesAssets)
        {
            if(ha == currentSelectedHouse)
            {
                ha.isFav = !ha.isFav;
            }
            else
            {
                ha.isFav = false;
            }
        }
        SelectItem(currentSelectedHouse);
        QuestHintHud.instance.RefreshList();
    }
    /// <summary>
    /// Each tab handler leaves exactly one container active. RefreshTabHighlight then moves the
    /// hint cursor to that tab's first entry and recolours the tab buttons.
    /// </summary>
    public void OnSelectInfoTab()
    {
        infoContainer.SetActive(true);
        lootContainer.SetActive(false);
        jobsContainer.SetActive(false);

        RefreshTabHighlight();
    }
    public void OnSelectLootTab()
    {
        infoContainer.SetActive(false);
        lootContainer.SetActive(true);
        jobsContainer.SetActive(false);

        RefreshTabHighlight();
    }
    public void OnSelectJobsTab()
    {
        infoContainer.SetActive(false);
        lootContainer.SetActive(false);
        jobsContainer.SetActive(true);

        RefreshTabHighlight();
    }

    /// <summary>
    /// Runs every frame. The navigation part runs only while house buttons exist, and the
    /// hint-cursor part only while a hint entry is current.
    /// </summary>
    private void Update()
    {
        float index = 0;
        // Finds the button of the selected house so that Up/Down navigate from it. If no button
        // matches, currentHouseButton keeps its earlier value.
        foreach (GameObject gameObject in houseButtons)
        {
            if (gameObject.GetComponent<HouseButton>().houseAsset == currentSelectedHouse)
            {
                currentHouseButton = gameObject.GetComponent<HouseButton>();
                break;
            }
            else
            {
                index++;
            }
        }


        if (houseButtons.Count > 0)
        {
            if (GameController.player.GetButtonDown("Up"))
            {

                // FindSelectableOnUp uses Unity UI navigation to find the neighbouring selectable.
                // The neighbour's HouseButton asset becomes the selection, and SnapTo scrolls the
                // list to it.
                if (currentHouseButton != null
                    && currentHouseButton.GetComponent<Button>().FindSelectableOnUp() != null)
                {
                    SelectItem(currentHouseButton.GetComponent<Button>().FindSelectableOnUp().GetComponent<HouseButton>().houseAsset);
                    SnapTo();
                }


            }
            if (GameController.player.GetButtonDown("Down"))
            {

                if (currentHouseButton != null
                    && currentHouseButton.GetComponent<Button>().FindSelectableOnDown() != null)
                {
                    SelectItem(currentHouseButton.GetComponent<Button>().FindSelectableOnDown().GetComponent<HouseButton>().houseAsset);
                    SnapTo();
                }

            }

            if (GameController.player.GetButtonDown("Left"))
            {

                // Linear search for the button of currentLocation. If none matches, locationIndex
                // ends equal to Count.
                int locationIndex = 0;
                foreach (GameObject gameObject in houseLocationButtons)
                {
                    if (gameObject.GetComponent<HouseCategoryButton>().locationAsset == currentLocation)
                    {
                        break;
                    }
                    else
                    {
                        locationIndex++;
                    }
                }

                // Left stops at the first location. With 3 buttons, index 2 selects 1 and index 0
                // does nothing. With no match (index 3), Left selects the last one, index 2.
                if (locationIndex > 0)
                {
                    locationIndex--;
                    SelectLocation(houseLocationButtons[locationIndex].GetComponent<HouseCategoryButton>().locationAsset);
                }
            }

            if (GameController.player.GetButtonDown("Right"))
            {

                int locationIndex = 0;
                foreach (GameObject gameObject in houseLocationButtons)
                {
                    if (gameObject.GetComponent<HouseCategoryButton>().locationAsset == currentLocation)
                    {
                        break;
                    }
                    else
                    {
                        locationIndex++;
                    }
                }

                // Right stops at the last location. With 3 buttons, index 1 selects 2, while index
                // 2 or no match (3) does nothing.
                if (locationIndex < houseLocationButtons.Count - 1)
                {
                    locationIndex++;
                    SelectLocation(houseLocationButtons[locationIndex].GetComponent<HouseCategoryButton>().locationAsset);
                }
            }

            // The tab shortcuts and the favourite toggle need a selected house, since both end up
            // reading it.
            if (currentSelectedHouse != null)
            {
                if (GameController.player.GetButtonDown("FunctionE"))
                {
                    OnSelectInfoTab();
                }
                if (GameController.player.GetButtonDown("SpecialFunction"))
                {
                    OnSelectLootTab();
                }
                if (GameController.player.GetButtonDown("FunctionC"))
                {
                    OnSelectJobsTab();
                }
                if (GameController.player.GetButtonDown("FunctionShift"))
                {
                    ToggleMarkAsFav();
                }
            }
        }

        // Both markers are moved to the fixed point (1000, 1000) every frame, and below at most
        // one is moved back onto the current entry.
        hintItemHighlight.transform.position = new Vector3(1000, 1000, 0);
        hintTenantHighlight.transform.position = new Vector3(1000, 1000, 0);



        // Stays empty if the active tab has no entries, and that blocks vertical stepping further
        // down.
        List<GameObject> currentHints = new List<GameObject>();
        if (currentNoteButton != null)
        {

            // Uses the same tab order as RefreshTabHighlight. In the info tab, tenant entries use
            // the tenant marker and hints use the item marker.
            if (jobsContainer.activeSelf && jobsHouseHints.Count > 0)
            {
                currentHints = jobsHouseHints;
                hintItemHighlight.transform.position = currentNoteButton.transform.position;
            }
            else if (infoContainer.activeSelf && infoHouseHints.Count > 0)
            {
                currentHints = infoHouseHints;

                if (currentNoteButton.GetComponent<TenantUiElement>() != null)
                {
                    hintTenantHighlight.transform.position = currentNoteButton.transform.position;
                }
                else
                {
                    hintItemHighlight.transform.position = currentNoteButton.transform.position;
                }
            }
            else if (lootContainer.activeSelf && lootHouseHints.Count > 0)
            {
                currentHints = lootHouseHints;
                hintItemHighlight.transform.position = currentNoteButton.transform.position;
            }

            // A vertical push beyond 0.5 moves one step, and the latch blocks repeats until both
            // axes return to 0.02 or less. The vertical block sets the latch before the horizontal
            // check runs, so a diagonal push moves the cursor vertically only.
            if (Mathf.Abs(GameController.player.GetAxis("Look Vertical")) > 0.5f && !isLookAxisTimeout && currentHints.Count > 0)
            {
                isLookAxisTimeout = true;
                // Returns -1 if the cursor is not in this tab's list. Both directions then land on
                // index 0: up gives -2, clamped to 0, and down gives 0.
                int hintIndex = currentHints.IndexOf(currentNoteButton);

                // Hides the preview of the entry being left before the cursor moves.
                if(currentNoteButton.GetComponent<HouseHintElement>() != null && currentNoteButton.GetComponentInChildren<CursorOverPreviewImage>() != null)
                {
                    currentNoteButton.GetComponentInChildren<CursorOverPreviewImage>().HidePreview();
                }

                // A positive axis moves up to a lower index, and a negative axis moves down. Both
                // are clamped to 0..Count-1.
                if (GameController.player.GetAxis("Look Vertical") > 0)
                {
                    hintIndex--;
                    if (hintIndex < 0)
                    {
                        hintIndex = 0;
                    }
                }
                if (GameController.player.GetAxis("Look Vertical") < 0)
                {

                    hintIndex++;
                    if (hintIndex > currentHints.Count - 1)
                    {
                        hintIndex = currentHints.Count - 1;
                    }
                }

                currentNoteButton = currentHints[hintIndex];

                if (currentNoteButton.GetComponent<HouseHintElement>() != null && currentNoteButton.GetComponentInChildren<CursorOverPreviewImage>() != null)
                {
                    currentNoteButton.GetComponentInChildren<CursorOverPreviewImage>().ShowPreview();
                }
               
                // For a tenant entry, every child preview is hidden and only the one at
                // elementTimeIndex is shown, so the column carries over from tenant to tenant.
                if (currentNoteButton.GetComponent<TenantUiElement>() != null)
                {
                    List<CursorOverPreviewImage> resultList = new List<CursorOverPreviewImage>();
                    resultList.AddRange(currentNoteButton.GetComponentsInChildren<CursorOverPreviewImage>());

                    foreach(CursorOverPreviewImage t in resultList)
                    {
                        t.HidePreview();
                    }

                    resultList[elementTimeIndex].ShowPreview();
                }
            }

            // Moves elementTimeIndex through 0..23. For example, pushing right at 23 stays at 23.
            // The index changes even on non-tenant entries and is applied when a tenant is
            // reached.
            if (Mathf.Abs(GameController.player.GetAxis("Look Horizontal")) > 0.5f && !isLookAxisTimeout)
            {
                isLookAxisTimeout = true;

                // The old index is kept so that only the previously shown preview is hidden.
                int elementTimeIndexOld = elementTimeIndex;

                if (GameController.player.GetAxis("Look Horizontal") < 0)
                {

                    elementTimeIndex--;
                    if(elementTimeIndex < 0)
                    {
                        elementTimeIndex = 0;
                    }
                }
                if (GameController.player.GetAxis("Look Horizontal") > 0) 
                {

                    elementTimeIndex++;
                    if (elementTimeIndex > 23)
                    {
                        elementTimeIndex = 23;
                    }
                }

                if (currentNoteButton.GetComponent<TenantUiElement>() != null)
                {
                    List<CursorOverPreviewImage> resultList = new List<CursorOverPreviewImage>();
                    resultList.AddRange(currentNoteButton.GetComponentsInChildren<CursorOverPreviewImage>());

                    
                    resultList[elementTimeIndexOld].HidePreview();
                    resultList[elementTimeIndex].ShowPreview();
                }
            }

            // Releases the latch only once the stick is near centre on both axes.
            if(Mathf.Abs(GameController.player.GetAxis("Look Horizontal")) <= 0.02f && Mathf.Abs(GameController.player.GetAxis("Look Vertical")) <= 0.02f && isLookAxisTimeout)
            {
                isLookAxisTimeout = false;
            }
        }



        // Shows the current hint's preview again every frame, so it stays visible while that hint
        // is current.
        if (currentNoteButton != null && currentNoteButton.GetComponent<HouseHintElement>() != null && currentNoteButton.GetComponentInChildren<CursorOverPreviewImage>() != null)
        {
            currentNoteButton.GetComponentInChildren<CursorOverPreviewImage>().ShowPreview();
        }
    }


    public GameObject infoContainer, lootContainer, jobsContainer;
    public ScrollRect scrollRect;
    /// <summary>
    /// The button of the selected house, used as the starting point for Up/Down navigation.
    /// </summary>
    public HouseButton currentHouseButton;
    /// <summary>
    /// The preview column inside a tenant entry, 0..23. It persists across houses and tabs.
    /// </summary>
    int elementTimeIndex;
    /// <summary>
    /// Set by a look-stick step and cleared when the stick is centred, giving one step per push.
    /// </summary>
    bool isLookAxisTimeout;

    /// <summary>
    /// Waits until the end of the frame before reading the buttons, then maps the selected button's
    /// index linearly to a scroll position, treating buttons as evenly spaced. With 5 buttons,
    /// index 2 gives 2/4 = 0.5 and so position 0.5, while index 0 gives 1, the top. Mathf.Max(1, …)
    /// keeps the divisor at 1 or more when there are 0 or 1 buttons.
    /// </summary>
    IEnumerator SetValue()
    {
        yield return new WaitForEndOfFrame();

        float index = 0;
        foreach (GameObject gameObject in houseButtons)
        {
            if (gameObject.GetComponent<HouseButton>().houseAsset == currentSelectedHouse)
            {
                currentHouseButton = gameObject.GetComponent<HouseButton>();
                break;
            }
            else
            {
                index++;
            }
        }

        float posOfItem = index / Mathf.Max(1, houseButtons.Count - 1);
        scrollRect.verticalNormalizedPosition = 1 - posOfItem;

        yield return null;
    }

    public void SnapTo()
    {
        StartCoroutine(SetValue());
    }

    /// <summary>
    /// Puts the cursor on the first entry of the active tab, checking jobs, then info, then loot.
    /// If that tab is empty, currentNoteButton keeps its earlier value. The active tab button then
    /// takes its pressed colour as its normal colour, and the other two turn dark grey (0.35).
    /// </summary>
    void RefreshTabHighlight()
    {
        if (jobsContainer.activeSelf && jobsHouseHints.Count > 0)
        {
            currentNoteButton = jobsHouseHints[0];
            hintItemHighlight.transform.position = currentNoteButton.transform.position;
        }
        else if (infoContainer.activeSelf && infoHouseHints.Count > 0)
        {
            currentNoteButton = infoHouseHints[0];

            if (currentNoteButton.GetComponent<TenantUiElement>() != null)
            {
                hintTenantHighlight.transform.position = currentNoteButton.transform.position;
            }
            else
            {
                hintItemHighlight.transform.position = currentNoteButton.transform.position;
            }
        }
        else if (lootContainer.activeSelf && lootHouseHints.Count > 0)
        {
            currentNoteButton = lootHouseHints[0];
            hintItemHighlight.transform.position = currentNoteButton.transform.position;
        }

        if (infoContainer.activeSelf)
        {
            SetButtonBgColor(infoButtonTab);
            SetButtonBgColor(lootButtonTab, new Color(0.35f, 0.35f, 0.35f));
            SetButtonBgColor(jobsButtonTab, new Color(0.35f, 0.35f, 0.35f));
        }

        if (lootContainer.activeSelf)
        {
            SetButtonBgColor(infoButtonTab, new Color(0.35f, 0.35f, 0.35f));
            SetButtonBgColor(lootButtonTab);
            SetButtonBgColor(jobsButtonTab, new Color(0.35f, 0.35f, 0.35f));
        }

        if (jobsContainer.activeSelf)
        {
            SetButtonBgColor(infoButtonTab, new Color(0.35f, 0.35f, 0.35f));
            SetButtonBgColor(lootButtonTab, new Color(0.35f, 0.35f, 0.35f));
            SetButtonBgColor(jobsButtonTab);
        }
    }

    public void SelectItemLate()
    {
        
    }

    /// <summary>
    /// Rebuilds the detail panel for houseAsset. Needs a non-null houseAsset and currentLocation.
    /// First it destroys the previous house's hint and tenant objects, then it empties the three
    /// tab lists, which only referenced those objects.
    /// </summary>
    public void SelectItem(HouseAsset houseAsset)
    {
        foreach (var item in houseHints)
        {
            Destroy(item);
        }
        foreach (var item in houseRoutines)
        {
            Destroy(item);
        }
        houseRoutines.Clear();
        houseHints.Clear();

        
        infoHouseHints.Clear();
        jobsHouseHints.Clear();
        lootHouseHints.Clear();

        // currentSelectedHouse is only assigned when it changes. Reselecting the same house, as
        // ToggleMarkAsFav does, still rebuilds everything below.
        if (currentSelectedHouse != houseAsset)
        {
            currentSelectedHouse = houseAsset;
            Invoke("SelectItemLate", 1.1f);
        }

        // Forces the tenants container layout to recompute immediately rather than at the end of
        // the frame. It runs again after the tenants are added and at the end.
        LayoutRebuilder.ForceRebuildLayoutImmediate(tenantsSpot.GetComponent<RectTransform>());

        if (currentSelectedHouse.isFav)
        {
            favImageFull.enabled = true;
        }
        else
        {
            favImageFull.enabled = false;
        }


        photoImage.sprite = houseAsset.housePhoto;
        houseName.text = houseAsset.GetAdressName();
        houseLocationName.text = currentLocation.GetLocalizedLocationName();

        // One tenant entry per routine. Tenants go into infoHouseHints before any hint, so the
        // info tab cursor starts on the first tenant when there is one.
        foreach (HumanRoutineAsset routine in houseAsset.routines)
        {
            GameObject myHint = Instantiate(houseTenantPrefab);
            myHint.transform.SetParent(tenantsSpot.transform);
            myHint.transform.localPosition = Vector3.zero;
            myHint.GetComponent<TenantUiElement>().Initialize(routine, houseAsset);
            houseRoutines.Add(myHint);
            infoHouseHints.Add(myHint);
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(tenantsSpot.GetComponent<RectTransform>());

        // Totals for the tab labels. resultInfo counts info hints only, not tenants.
        int resultInfo = 0;
        int resultLootTotal = 0;
        int resultLootFound = 0;
        int resultJobsTotal = 0;
        int resultJobsDone = 0;

        foreach (HouseHintAsset hint in houseAsset.hintAssets)
        {
            // Hints that unlock any of the four routines are never listed.
            if(hint.unlocksRoutineFirst || hint.unlocksRoutineSecond || hint.unlocksRoutineThird || hint.unlocksRoutineFourth)
            {
                continue;
            }

            if (hint.isKnown && hint.showInJournal)
            {

                GameObject myHint = Instantiate(hintPrefab);
                // Type Hint with isDoable goes to loot, type Hint without isDoable goes to info,
                // and any other type goes to jobs. For example, 3 doable Hint-type hints with 1
                // done give the label "Loot (1/3)".
                if (hint.hintType == HouseHintAsset.HintTypes.Hint)
                {
                    if (hint.isDoable)
                    {
                        resultLootTotal++;
                        if (hint.isDone)
                        {
                            resultLootFound++;
                        }
                        myHint.transform.SetParent(lootSpot.transform);
                        lootHouseHints.Add(myHint);

                    }
                    else
                    {
                        resultInfo++;
                        myHint.transform.SetParent(hintSpot.transform);
                        infoHouseHints.Add(myHint);
                    }

                }
                else
                {
                    resultJobsTotal++;
                    if (hint.isDone)
                    {
                        resultJobsDone++;
                    }
                    myHint.transform.SetParent(requestSpot.transform);
                    jobsHouseHints.Add(myHint);
                }

                myHint.transform.localPosition = Vector3.zero;
                myHint.GetComponent<HouseHintElement>().Initialize(hint);

                houseHints.Add(myHint);
            }
        }

        infoButtonTab.GetComponentInChildren<Text>().text = TranslationController.Gt("Info") + " (" + resultInfo.ToString() + ")";
        lootButtonTab.GetComponentInChildren<Text>().text = TranslationController.Gt("Loot") + " (" + resultLootFound.ToString() + "/" + resultLootTotal.ToString() + ")";
        jobsButtonTab.GetComponentInChildren<Text>().text = TranslationController.Gt("Jobs") + " (" + resultJobsDone.ToString() + "/" + resultJobsTotal.ToString() + ")";

        // Runs after the lists are filled, so the cursor lands on the new house's first entry.
        RefreshTabHighlight();

        LayoutRebuilder.ForceRebuildLayoutImmediate(tenantsSpot.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Highlights a tab button by passing its own pressed colour to the two-argument overload.
    /// </summary>
    private void SetButtonBgColor(GameObject button)
    {
        var colors = button.GetComponent<Button>().colors;
        colors.normalColor = colors.pressedColor;
        SetButtonBgColor(button, colors.pressedColor);
    }

    /// <summary>
    /// ColorBlock is a struct, so the copy must be assigned back for the Button to change.
    /// </summary>
    private void SetButtonBgColor(GameObject button, Color color)
    {
        var colors = button.GetComponent<Button>().colors;
        colors.normalColor = color;

        button.GetComponent<Button>().colors = colors;
    }

    /// <summary>
    /// Rebuilding the list also selects the first known house of the new location.
    /// </summary>
    public void SelectLocation(HouseLocationAsset locationAsset)
    {
        currentLocation = locationAsset;
        RefreshItemList();
    }



    /// <summary>
    /// The button lists are rebuilt on every open, so houses that became known since the last open
    /// appear.
    /// </summary>
    protected override void OnOpen()
    {
        base.OnOpen();

        RefreshItemList();
    }
    private void SelectFirstItem()
    {
        if(firstHouseAsset != null)
        {
            SelectItem(firstHouseAsset);
        }
    }
    /// <summary>
    /// Set in RefreshItemList. It is replaced only when null or from another location, so it holds
    /// the first known house met for the current location.
    /// </summary>
    HouseAsset firstHouseAsset;

    public Image photoImage;
    public Text houseName, houseLocationName;
    /// <summary>
    /// The tenant or hint entry under the controller cursor. RefreshTabHighlight and vertical
    /// stepping set it.
    /// </summary>
    private GameObject currentNoteButton;

    /// <summary>
    /// Clears the photo and name and destroys the hint entries.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();

        photoImage.sprite = null;
        houseName.text = string.Empty;

        foreach (var item in houseHints)
        {
            Destroy(item);
        }
    }

    private static HousesWindow _instance;

    /// <summary>
    /// Found with FindObjectOfType on first access and cached. While no HousesWindow exists it
    /// returns null and searches again on the next access.
    /// </summary>
    public static HousesWindow instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<HousesWindow>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Sets the layer on trans and then, depth-first, on every descendant.
    /// </summary>
    void ChangeLayerRecursively(Transform trans, int layer)
    {
        trans.gameObject.layer = layer;
        if (trans.GetChildCount() > 0) {
            foreach (Transform child in trans)
            {   
                ChangeLayerRecursively(child, layer);
            }
        }
    }

    /// <summary>
    /// Rebuilds the location and house buttons for currentLocation, then selects its first house.
    /// </summary>
    void RefreshItemList()
    {
        // Iterates over ToArray copies while destroying. Destroyed objects then compare equal to
        // null in Unity, so the RemoveAll calls below empty both lists.
        foreach (GameObject gameObject in houseLocationButtons.ToArray())
        {
            DestroyImmediate(gameObject);
        }
        foreach (GameObject gameObject in houseButtons.ToArray())
        {
            DestroyImmediate(gameObject);
        }
        houseButtons.RemoveAll(button => button == null);
        houseLocationButtons.RemoveAll(button => button == null);

        // With no location chosen yet, picks the first location that has a known house. If none
        // has one, it falls back to the first location.
        if (currentLocation == null)
        {
            currentLocation = GameController.instance.housesLocationAssets.Find(haLoc => GameController.instance.housesAssets.Exists(ha => ha.houseLocationAsset == haLoc && ha.IsKnown)) ?? GameController.instance.housesLocationAssets[0];
        }

        // A location gets a button only if at least one known house is in it.
        foreach (HouseLocationAsset haLoc in GameController.instance.housesLocationAssets)
        {
            bool containsAnyKnown = false;
            foreach (HouseAsset ha in GameController.instance.housesAssets)
            {
                if (ha.houseLocationAsset == haLoc && ha.IsKnown)
                {
                    containsAnyKnown = true;
                    break;
                }
            }
            if (containsAnyKnown)
            {
                GameObject myHousePlaceButton = Instantiate(houseLocationPrefab);
                myHousePlaceButton.transform.SetParent(houseLocationSpot.transform);
                myHousePlaceButton.transform.localPosition = Vector3.zero;
                // Here gameObject is this window's GameObject, because the earlier loop variables
                // of that name are out of scope.
                myHousePlaceButton.GetComponent<HouseCategoryButton>().Initialize(gameObject, haLoc);
                myHousePlaceButton.GetComponent<HouseCategoryButton>().parentWindow = gameObject;
                houseLocationButtons.Add(myHousePlaceButton);
            }
        }


        // Buttons for the known houses of currentLocation, in housesAssets order.
        foreach (HouseAsset ha in GameController.instance.housesAssets)
        {


            if (ha.IsKnown
                && ha.houseLocationAsset == currentLocation)
            {
                if(firstHouseAsset == null || firstHouseAsset.houseLocationAsset != currentLocation)
                {
                    firstHouseAsset = ha;
                }
                
                GameObject myHouseButton = Instantiate(houseButtonPrefab);
                myHouseButton.transform.SetParent(houseButtonSpot.transform);
                myHouseButton.transform.localPosition = Vector3.zero;
                myHouseButton.GetComponent<HouseButton>().Initialize(ha);
                myHouseButton.GetComponent<HouseButton>().listParent = this.gameObject;
                houseButtons.Add(myHouseButton);
            }
        }


        // An old currentHouseButton destroyed above compares equal to null, so it falls back to
        // the new first button.
        if(currentHouseButton == null && houseButtons.Count > 0)
        {
            currentHouseButton = houseButtons[0].GetComponent<HouseButton>();
        }

        // Marks the current location's button by using its pressed colour as its normal colour.
        foreach (GameObject go in houseLocationButtons)
        {
            if (go != null && go.GetComponent<HouseCategoryButton>().locationAsset == currentLocation)
            {
                var colors = go.GetComponent<Button>().colors;
                colors.normalColor = colors.pressedColor;

                go.GetComponent<Button>().colors = colors;
            }
        }

        // Runs last so that the house buttons already exist when the first house is selected.
        SelectFirstItem();
    }
}
