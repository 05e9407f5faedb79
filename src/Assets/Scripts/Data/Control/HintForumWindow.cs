/*
 * Runs the forum window in one of two modes chosen by isJobs. In hint mode it lists one
 * HouseElementForum card per house in the current location that has matching Hint-type hints,
 * filtered by the New, Known or All tab; those cards fill allButtons with their hint rows. In jobs
 * mode it lists one HintForumElement per open Request hint directly. RefreshItemList rebuilds
 * everything and runs on open and on each tab or location change. Update polls Rewired input each
 * frame to switch location tabs, step through allButtons, scroll to the selection and press the
 * selected card's buy or accept button.
 */
using UnityEngine;
using UnityEngine.UI;

public class HintForumWindow : CanvasWindow
{
    public GameObject hintElementPrefab;
    public GameObject hintElementSpot;
    public Text accountBalanceText;
    public GameObject locationTabPrefab;
    public GameObject locationTabSpot;
    public GameObject tabNew;
    public GameObject tabKnown;
    public GameObject tabAll;
    public GameObject noHints;
    public Text ratLocationText;
    public HintForumWindow.HintTabs currentTab;
    HouseHintAsset.HintTypes currentHintType;
    public System.Collections.Generic.List<GameObject> hintElements = new System.Collections.Generic.List<GameObject>();
    public System.Collections.Generic.List<GameObject> locationTabs = new System.Collections.Generic.List<GameObject>();
    /// <summary>
    /// The selected card, which HintForumElement reads to draw its highlight. Update falls back to
    /// the first entry of allButtons whenever this is null, including after the selected card is
    /// destroyed, since Unity compares destroyed objects equal to null.
    /// </summary>
    public GameObject currentButton;
    int elementIndex;
    public ScrollRect scrollRect;
    /// <summary>
    /// Set after one step taken with the look stick, and cleared only when both look axes return
    /// inside the 0.02 dead zone, so each push moves the selection by one entry.
    /// </summary>
    bool isLookAxisTimeout;

    /// <summary>
    /// Selectable cards in navigation order. RefreshItemList clears it; in jobs mode it adds the
    /// cards itself, while in hint mode HouseElementForum.RefreshHints appends them.
    /// </summary>
    public System.Collections.Generic.List<GameObject> allButtons = new System.Collections.Generic.List<GameObject>();
    GameObject currentCategoryButton;

    /// <summary>
    /// Index into locationTabs for pad or keyboard tab switching, clamped to the tab range on each
    /// step.
    /// </summary>
    int categoryElementIndex;
    /// <summary>
    /// Location whose houses are listed. It is null until the first refresh, which falls back to
    /// the first location asset.
    /// </summary>
    HouseLocationAsset currentLocation;
    public bool isJobs;

    protected override void OnOpen()
    {
        base.OnOpen();
        // Each open rebuilds the list, so changes to cash, level and dialog progress since the
        // last open are shown.
        RefreshItemList();
    }

    /// <summary>
    /// Scrolls so the selected card is in view. It waits until the end of the frame so newly built
    /// or destroyed elements, and a currentButton assigned after SnapTo in the same frame, are
    /// already in place.
    /// </summary>
    System.Collections.IEnumerator SetValue()
    {
        yield return new WaitForEndOfFrame();

        if (allButtons.Count > 0)
        {
            float w = 2f;
            float i = 0f;

            float c = 2f;
            foreach (GameObject element in allButtons)
            {
                if (element != null)
                {
                    // Each non-null entry weighs 2 plus the number of HintForumElement components
                    // on and under it. w sums the weights up to and including the selection, and c
                    // below sums them all; both start at 2.
                    w += 2f;
                    w += element.GetComponentsInChildren<HintForumElement>().Length;

                    if (element == currentButton)
                    {
                        break;
                    }

                    i++;
                }
            }

            foreach (GameObject element in allButtons)
            {
                if (element != null)
                {
                    c += 2f;
                    c += element.GetComponentsInChildren<HintForumElement>().Length;
                }
            }

            // Example: three single-element cards with the second selected give w = 2+3+3 = 8 and
            // c = 2+3+3+3 = 11, so the position is 1 - 8/11 ≈ 0.27.
            float s = w / c;

            // A selection at the first entry snaps to the top, since 1 is the top in ScrollRect.
            // If currentButton is not in the list, w reaches c and the view goes to 0, the bottom.
            if (i == 0)
            {
                scrollRect.verticalNormalizedPosition = 1;
            }
            else
            {
                scrollRect.verticalNormalizedPosition = 1f - s;
            }
        }
        else
        {
            scrollRect.verticalNormalizedPosition = 1;
        }

        yield return null;
    }

    /// <summary>
    /// Resets the scroll to the top at the end of the frame; used after a location tab step
    /// rebuilds the list.
    /// </summary>
    System.Collections.IEnumerator SetValueZero()
    {
        yield return new WaitForEndOfFrame();

        scrollRect.verticalNormalizedPosition = 1;

        yield return null;
    }

    public void SnapTo()
    {
        StartCoroutine(SetValue());
    }

    private void Update()
    {
        accountBalanceText.text = "$" + PlayerInventory.cash;

        if (currentButton == null && allButtons.Count > 0)
        {
            currentButton = allButtons[0];
        }

        // Location tabs: in jobs mode Up/Down step through them, otherwise Left/Right, because
        // Up/Down then move through hints. Each step clamps at the ends and invokes the tab's
        // click handlers as a mouse click would. It then resets the selection index and the scroll
        // to the top.
        if (locationTabs.Count > 0)
        {
            if (isJobs)
            {
                if (GameController.player.GetButtonDown("Up"))
                {
                    categoryElementIndex--;
                    if (categoryElementIndex < 0)
                    {
                        categoryElementIndex = 0;
                    }

                    currentCategoryButton = locationTabs[categoryElementIndex];
                    locationTabs[categoryElementIndex].GetComponent<Button>().onClick.Invoke();

                    elementIndex = 0;
                    StartCoroutine(SetValueZero());
                }

                if (GameController.player.GetButtonDown("Down"))
                {
                    categoryElementIndex++;
                    if (categoryElementIndex > locationTabs.Count - 1)
                    {
                        categoryElementIndex = locationTabs.Count - 1;
                    }

                    currentCategoryButton = locationTabs[categoryElementIndex];
                    locationTabs[categoryElementIndex].GetComponent<Button>().onClick.Invoke();

                    elementIndex = 0;
                    StartCoroutine(SetValueZero());
                }
            }
            else
            {
                if (GameController.player.GetButtonDown("Left"))
                {
                    categoryElementIndex--;
                    if (categoryElementIndex < 0)
                    {
                        categoryElementIndex = 0;
                    }

                    currentCategoryButton = locationTabs[categoryElementIndex];
                    locationTabs[categoryElementIndex].GetComponent<Button>().onClick.Invoke();

                    elementIndex = 0;
                    StartCoroutine(SetValueZero());
                }

                if (GameController.player.GetButtonDown("Right"))
                {
                    categoryElementIndex++;
                    if (categoryElementIndex > locationTabs.Count - 1)
                    {
                        categoryElementIndex = locationTabs.Count - 1;
                    }

                    currentCategoryButton = locationTabs[categoryElementIndex];
                    locationTabs[categoryElementIndex].GetComponent<Button>().onClick.Invoke();

                    elementIndex = 0;
                    StartCoroutine(SetValueZero());
                }
            }

        }

        // Card navigation: jobs mode uses the vertical look axis (positive moves up) and hint mode
        // uses the Up/Down buttons. Both clamp to the list bounds rather than wrapping.
        if (allButtons.Count > 0)
        {
            if (isJobs)
            {
                if (Mathf.Abs(GameController.player.GetAxis("Look Vertical")) > 0.02f && !isLookAxisTimeout)
                {
                    isLookAxisTimeout = true;

                    if (GameController.player.GetAxis("Look Vertical") > 0)
                    {
                        elementIndex--;
                        if (elementIndex < 0)
                        {
                            elementIndex = 0;
                        }
                        currentButton = allButtons[elementIndex];
                        SnapTo();
                    }
                    if (GameController.player.GetAxis("Look Vertical") < 0)
                    {
                        elementIndex++;
                        if (elementIndex > allButtons.Count - 1)
                        {
                            elementIndex = allButtons.Count - 1;
                        }
                        // SnapTo runs before currentButton is updated here, but its coroutine
                        // reads currentButton only at the end of the frame, by which time it holds
                        // the new entry.
                        SnapTo();
                        currentButton = allButtons[elementIndex];
                    }
                }

                // Released means both look axes are within 0.02, so holding the stick sideways
                // also keeps the lock.
                if (Mathf.Abs(GameController.player.GetAxis("Look Horizontal")) <= 0.02f && Mathf.Abs(GameController.player.GetAxis("Look Vertical")) <= 0.02f && isLookAxisTimeout)
                {
                    isLookAxisTimeout = false;
                }
            }
            else
            {
                if (GameController.player.GetButtonDown("Up"))
                {
                    elementIndex--;
                    if (elementIndex < 0)
                    {
                        elementIndex = 0;
                    }
                    currentButton = allButtons[elementIndex];
                    SnapTo();
                }

                if (GameController.player.GetButtonDown("Down"))
                {
                    elementIndex++;
                    if (elementIndex > allButtons.Count - 1)
                    {
                        elementIndex = allButtons.Count - 1;
                    }
                    SnapTo();
                    currentButton = allButtons[elementIndex];
                }
            }

            // SpecialFunction presses the selected card's accept button (jobs) or buy button
            // (hints), but only while that button is shown and interactable. An unaffordable hint
            // therefore cannot be bought this way either.
            if (isJobs)
            {
                if (GameController.player.GetButtonDown("SpecialFunction"))
                {
                    if (currentButton.GetComponent<HintForumElement>().acceptButton.activeSelf)
                    {
                        if (currentButton.GetComponent<HintForumElement>().acceptButton.GetComponent<Button>().interactable == true)
                        {
                            currentButton.GetComponent<HintForumElement>().acceptButton.GetComponent<Button>().onClick.Invoke();
                        }
                    }
                }
            }
            else
            {
                if (GameController.player.GetButtonDown("SpecialFunction"))
                {
                    if (currentButton.GetComponent<HintForumElement>().buyButton.activeSelf)
                    {
                        if (currentButton.GetComponent<HintForumElement>().buyButton.GetComponent<Button>().interactable == true)
                        {
                            currentButton.GetComponent<HintForumElement>().buyButton.GetComponent<Button>().onClick.Invoke();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Reached by name through SendMessage from HouseCategoryButton, which is why being private
    /// does not stop it; renaming it breaks that call.
    /// </summary>
    void SelectLocation(HouseLocationAsset newLocation)
    {
        currentLocation = newLocation;
        RefreshItemList();
    }

    public void SwitchToHint()
    {
        currentHintType = HouseHintAsset.HintTypes.Hint;
        RefreshItemList();
    }

    public void SwitchToRequest()
    {
        currentHintType = HouseHintAsset.HintTypes.Request;
        RefreshItemList();
    }

    public override void CloseWindow()
    {
        // Closing also resumes the game and saves, so hints bought and jobs accepted in the window
        // are written out.
        PauseCanvasWindow.instance.CloseHintForumMenu();
        GameStatesController.ResumeGame();
        base.CloseWindow();
        SaveController.Save();
    }

    public void SwitchToNew()
    {
        currentTab = HintForumWindow.HintTabs.New;
        RefreshItemList();
    }

    public void SwitchToKnown()
    {
        currentTab = HintForumWindow.HintTabs.Known;
        RefreshItemList();
    }

    public void SwitchToAll()
    {
        currentTab = HintForumWindow.HintTabs.All;
        RefreshItemList();
    }

    /// <summary>
    /// Marks a tab as active by making its normal colour the button's pressed colour; the other
    /// overload sets any given normal colour.
    /// </summary>
    private void ChangeColors(GameObject tab)
    {
        ColorBlock cc = tab.GetComponent<Button>().colors;
        ChangeColors(tab, cc.pressedColor);
    }

    private void ChangeColors(GameObject tab, Color newColor)
    {
        ColorBlock cc = tab.GetComponent<Button>().colors;
        cc.normalColor = newColor;
        tab.GetComponent<Button>().colors = cc;
    }

    private void RefreshItemList()
    {
        allButtons.Clear();
        // Only the index is reset here. currentButton is picked again in Update once the old cards
        // are destroyed.
        elementIndex = 0;

        if (isJobs == false)
        {
            // The active tab takes its pressed colour and the other two take a grey of 0.4.
            if (currentTab == HintForumWindow.HintTabs.New)
            {
                ChangeColors(tabNew);
                ChangeColors(tabKnown, new Color(0.4f, 0.4f, 0.4f));
                ChangeColors(tabAll, new Color(0.4f, 0.4f, 0.4f));
            }
            if (currentTab == HintForumWindow.HintTabs.Known)
            {
                ChangeColors(tabKnown);
                ChangeColors(tabNew, new Color(0.4f, 0.4f, 0.4f));
                ChangeColors(tabAll, new Color(0.4f, 0.4f, 0.4f));

            }
            if (currentTab == HintForumWindow.HintTabs.All)
            {
                ChangeColors(tabAll);
                ChangeColors(tabKnown, new Color(0.4f, 0.4f, 0.4f));
                ChangeColors(tabNew, new Color(0.4f, 0.4f, 0.4f));
            }
        }

        if (currentLocation == null)
        {
            // Falls back to the first location asset, which requires housesLocationAssets to have
            // at least one entry.
            currentLocation = GameController.instance.housesLocationAssets[0];
        }

        if (isJobs)
        {
            ratLocationText.text = TranslationController.Gt("Jobs") + " > " + currentLocation.GetLocalizedLocationName();
        }

        // Destroy is deferred to the end of the frame, so the old tabs remain this frame but are
        // no longer tracked.
        foreach (GameObject button in locationTabs)
        {
            Destroy(button);
        }
        locationTabs.Clear();

        // A location gets a tab only if at least one of its houses IsKnown. The location being
        // viewed is highlighted with the pressed colour.
        foreach (HouseLocationAsset houseLocationAsset in GameController.instance.housesLocationAssets)
        {
            bool knownLocation = false;

            foreach (HouseAsset houseAsset in GameController.instance.housesAssets)
            {
                if (houseAsset.IsKnown)
                {
                    if (houseAsset.houseLocationAsset == houseLocationAsset)
                    {
                        knownLocation = true;
                    }
                }
            }

            if (knownLocation == false)
            {
                continue;
            }

            GameObject tempButton = Instantiate(locationTabPrefab);
            tempButton.transform.SetParent(locationTabSpot.transform);
            tempButton.transform.localPosition = Vector3.zero;
            tempButton.GetComponent<HouseCategoryButton>().Initialize(this.gameObject, houseLocationAsset);

            if (currentLocation == houseLocationAsset)
            {
                ColorBlock colorBlock = tempButton.GetComponent<Button>().colors;

                {
                    colorBlock.normalColor = colorBlock.pressedColor;
                    tempButton.GetComponent<Button>().colors = colorBlock;
                }
            }

            locationTabs.Add(tempButton);
        }

        // Jobs mode: one HintForumElement per Request hint in the current location that is
        // purchasable, unlocked and not yet done.
        if (isJobs)
        {
            foreach (GameObject element in hintElements)
            {
                Destroy(element);
            }
            hintElements.Clear();

            foreach (HouseAsset houseAsset in GameController.instance.housesAssets)
            {
                // When GameController.instance.badabagabadababa is set, only houses with
                // bapapadapapababa set are listed. The hint branch below applies the same filter.
                if (GameController.instance.badabagabadababa)
                {
                    if (!houseAsset.bapapadapapababa)
                    {
                        continue;
                    }
                }

                if (houseAsset.houseLocationAsset != currentLocation)
                {
                    continue;
                }

                foreach (HouseHintAsset houseHintAsset in houseAsset.hintAssets)
                {
                    if (houseHintAsset.hintType != HouseHintAsset.HintTypes.Request)
                    {
                        continue;
                    }

                    if (houseHintAsset.isPurchasable)
                    {
                        // Unlock rule, shared with the hint branch and HouseElementForum: a hint
                        // tied to a dialog opens once that dialog isDone. A hint without a dialog
                        // opens at availableToBuyOnLevel, so a value of 3 opens it when the player
                        // reaches level 3.
                        if ((houseHintAsset.availableAfterDialog != null && houseHintAsset.availableAfterDialog.isDone || houseHintAsset.availableAfterDialog == null && houseHintAsset.availableToBuyOnLevel <= PlayerInventory.GetCurrentLevel()))
                        {
                            // Done jobs are left out; this branch adds nothing.
                            if (houseHintAsset.isDone)
                            {

                            }
                            else
                            {
                                GameObject tempButton = Instantiate(hintElementPrefab);
                                tempButton.transform.SetParent(hintElementSpot.transform);
                                tempButton.transform.localPosition = Vector3.zero;
                                tempButton.GetComponent<HintForumElement>().Initialize(houseAsset, houseHintAsset);
                                // Both parents are this window: listParent for the card's list,
                                // and parentWindow so the card can compare itself with
                                // currentButton for its highlight.
                                tempButton.GetComponent<HintForumElement>().listParent = this.gameObject;
                                tempButton.GetComponent<HintForumElement>().parentWindow = this.gameObject;


                                hintElements.Add(tempButton);
                                allButtons.Add(tempButton);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Hint mode: one HouseElementForum card per house in the current location that has at
            // least one Hint-type hint passing the availability and tab filters. The card builds
            // its own hint rows and adds them to allButtons.
            foreach (GameObject element in hintElements)
            {
                Destroy(element);
            }
            hintElements.Clear();

            foreach (HouseAsset houseAsset in GameController.instance.housesAssets)
            {
                bool hintFound = false;

                if (currentLocation != houseAsset.houseLocationAsset)
                {
                    continue;
                }

                if (GameController.instance.badabagabadababa)
                {
                    if (!houseAsset.bapapadapapababa)
                    {
                        continue;
                    }
                }

                foreach (HouseHintAsset houseHintAsset in houseAsset.hintAssets)
                {
                    if (houseHintAsset.isPurchasable)
                    {
                        if ((houseHintAsset.availableAfterDialog != null && houseHintAsset.availableAfterDialog.isDone || houseHintAsset.availableAfterDialog == null && houseHintAsset.availableToBuyOnLevel <= PlayerInventory.GetCurrentLevel()))
                        {
                            // Tab filter: New drops known hints, Known drops unknown ones and All
                            // keeps both. It runs before the type check, so only Hint-type hints
                            // that survive it set hintFound.
                            if (currentTab == HintForumWindow.HintTabs.New && houseHintAsset.isKnown)
                            {
                                continue;
                            }

                            if (currentTab == HintForumWindow.HintTabs.Known && !houseHintAsset.isKnown)
                            {
                                continue;
                            }

                            if (houseHintAsset.hintType == HouseHintAsset.HintTypes.Hint)
                            {
                                hintFound = true;
                            }
                        }
                    }
                }

                if (hintFound)
                {
                    GameObject tempButton = Instantiate(hintElementPrefab);
                    tempButton.transform.SetParent(hintElementSpot.transform);
                    tempButton.transform.localPosition = Vector3.zero;
                    // listParent is set before Initialize because RefreshHints, called from
                    // Initialize, reads the window's currentTab and allButtons through it.
                    tempButton.GetComponent<HouseElementForum>().listParent = this.gameObject;
                    tempButton.GetComponent<HouseElementForum>().Initialize(houseAsset);
                    hintElements.Add(tempButton);
                }
            }
        }
    }

    public enum HintTabs
    {
        New,
        Known,
        All,
    }
}
