/*
 * Builds the end-of-run summary screen and applies its results. Initialize adds a row for each
 * loot item, each car-slot item not yet recorded as stolen, and the stolen car. It totals their
 * price and XP, marks doable hints done and reports achievement progress. It then scores the run
 * into stars, an XP bonus and a letter grade, grants the XP, adjusts location alert levels, saves,
 * and resets the run counters. The pre-run level and XP and the awarded total are kept in fields,
 * so Initialize must run before CloseWindow, which passes them to the level-up animation and
 * announces newly purchasable hints.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SummaryCanvasWindow : CanvasWindow
{
	/// <summary>
	/// Each of the four cash achievements receives the run's total item worth, not an item count,
	/// as progress near the end of Initialize.
	/// </summary>
	public AchievementAsset cashAchievement1;
	public AchievementAsset cashAchievement2;
	public AchievementAsset cashAchievement3;
	public AchievementAsset cashAchievement4;
	/// <summary>
	/// Gets one progress step, and only when the final grade is S; it may be left unassigned.
	/// </summary>
	public AchievementAsset sneakAchievement;
	public Text stolenText;
	public Text ratingText;
	public Text bonusExpText;
	public Text expText;
	public Text alarmedTenants;
	public Text noticedPercent;

	public GameObject summaryItemPrefab;
	public GameObject summaryListSpot;

	public GameObject closeButton;

	public GameObject ratingSound;
	public GameObject ratingPartSound;
	public Image star1;
	public Image star2;
	public Image star3;
	public Image star4;
	public Image star5;
	/// <summary>
	/// Level and XP snapshot taken at the start of Initialize, before AddExp. ShowNewLevel compares
	/// against level, and CloseWindow starts the XP animation from prevLevel and prevExp.
	/// </summary>
	private int level;
	private int prevLevel;
	private int prevExp;
	/// <summary>
	/// Base XP plus star bonus awarded by Initialize, replayed by the level-up animation on close.
	/// </summary>
	private int animationXP;

	/// <summary>
	/// Matched against each HouseLocationAsset.sceneName so the location just left gets its extra
	/// alert change.
	/// </summary>
	public static string lastLocationName;
	/// <summary>
	/// Set true by Initialize and false again by CloseWindow.
	/// </summary>
	public static bool summaryVisible = false;

	public void PlayRatingSound()
	{
        // Each call instantiates another copy of the sound prefab.
        Instantiate(ratingSound);
	}

	public void PlayPartSound()
	{
        Instantiate(ratingPartSound);
	}

    public void ShowNewLevel()
    {
        // level was captured before AddExp, so a difference means this run's XP raised the level
        // and the skill-point reminder is shown.
        if (level != PlayerInventory.level)
        {
            QuestionCanvasWindow.instance.OpenConfirmWindow(TranslationController.Gt("Level Up!"), TranslationController.Gt("Remember to spend unused skill points in skills tab"));
        }
    }

	private void Update()
	{
        // Reapplied every frame so the cursor stays unlocked and visible for as long as the
        // summary is open.
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
        vp_Utility.LockCursor = false;
        // Closing needs the close button to be active and SpecialFunction to be released in this
        // frame.
        if (closeButton.activeSelf && GameController.player.GetButtonUp("SpecialFunction"))
        {
            CloseWindow();
        }
    }

	public void Initialize()
	{
		Time.timeScale = 1;
		summaryVisible = true;
		int totalExp = 0;
		int totalBonuses = 0;
		level = PlayerInventory.level;
        prevLevel = level;
        prevExp = PlayerInventory.experience;

		stolenText.text = string.Empty;

        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;

		int totalWorth = 0;
		// Each inventory loot item gets one row, and its price always counts toward totalWorth
		// even when its XP ends up as 0.
		if (PlayerInventory.stolenItemsList.Count > 0)
		{
			foreach (PlayerInventory.InventoryItem item in PlayerInventory.stolenItemsList)
			{
				GameObject newItem = Instantiate(
					summaryItemPrefab, 
					summaryListSpot.transform);

				newItem.transform.localPosition = 
					new Vector3(0, 0, 0);
				
				bool hasRequestDone = false;
				bool hasHintDone = false;
				int reward = 0;
				bool isBonus = false;
                int barExp = 0;

				totalWorth += item.itemAsset.GetPrice();

				int exp = (int)item.itemAsset.GetExp();

				if (item.itemAsset.achievementAsset != null)
				{
					item.itemAsset.achievementAsset.RaportProgress(1);
				}

				// An item whose id is not yet recorded as stolen earns ten times its XP, e.g.
				// GetExp 15 gives 150. Its id is then added to the saved global list, so the bonus
				// is paid once. In New Game Plus the XP is zeroed, but the first-time branch still
				// runs, so the id is recorded and the row is flagged as a bonus worth 0 XP. Items
				// whose XP is 0 skip this block and are not recorded here.
				if (exp > 0)
				{
                    if (GameController.isNewGamePlus)
                    {
                        exp = 0;
                    }

					if (!PlayerInventory.instance.WasItemStolen(item.id))
					{
						// Appended once per first-time item, so several such items concatenate the
						// text.
						stolenText.text += "x10 First time BONUS!";
						totalExp += exp * 10;
                        barExp = exp * 10;
						isBonus = true;
                        SaveController.stolenItemsSavedGlobal.Add(new SaveController.SaveStolenItem(item.id));
					}
					else
					{
						totalExp += exp;
                        barExp = exp;
					}
				}

				// A doable hint on the item's prefab is marked done, and the row name turns yellow
				// for a story quest or green otherwise. A Request hint puts its hintPrice in the
				// row as a reward, and any other hint type sets hasHintDone instead.
				if (item.itemAsset.itemPrefab.GetComponent<ItemObject>().houseHintAsset != null)
				{
					if (item.itemAsset.itemPrefab.GetComponent<ItemObject>().houseHintAsset.isDoable)
					{
                        if (item.itemAsset.itemPrefab.GetComponent<ItemObject>().houseHintAsset.isStoryQuest)
                        {
                            newItem.GetComponent<SummaryListUiElement>().itemName.color = new Color(1, 1, 0);
                        }
                        else
                        {
                            newItem.GetComponent<SummaryListUiElement>().itemName.color = new Color(0, 1, 0);
                        }

						item.itemAsset.itemPrefab.GetComponent<ItemObject>().houseHintAsset.SetToDone();
						if (item.itemAsset.itemPrefab.GetComponent<ItemObject>().houseHintAsset.hintType == HouseHintAsset.HintTypes.Request)
						{
							reward = item.itemAsset.itemPrefab.GetComponent<ItemObject>().houseHintAsset.hintPrice;
							hasRequestDone = true;
						}
						else
						{
							hasHintDone = true;
						}
					}
				}

				// hasRequestDone fills the isJob parameter and hasHintDone fills isLoot; the car
				// flag stays false for loot rows.
				newItem.GetComponent<SummaryListUiElement>().Initialize(
					item.itemAsset.GetItemName(),
                    barExp,
					isBonus, 
					false,
					hasRequestDone, 
					hasHintDone,
					reward); 
			}
		}

		float ratingPoints = 0;
        // Slot items are listed only when at least one slot holds an item not yet recorded as
        // stolen. Even then, only those unrecorded items get rows.
        if (PlayerController.instance.thiefVehicle.carBigItemSpot.HasItemsInSlots() &&
            PlayerController.instance.thiefVehicle.carBigItemSpot.HasItemsInSlotsNotStolen())
        {
            foreach (CarBigItemSpot.ItemToSlot itemToSlot in PlayerController.instance.thiefVehicle.carBigItemSpot.slotsList)
            {
                if (itemToSlot.itemObject != null)
                {
                    if (!PlayerInventory.instance.WasItemStolen(itemToSlot.itemObject.GetComponent<UniqueId>().uniqueId))
                    {
                        if (itemToSlot.itemObject.itemAsset.achievementAsset != null)
                        {
                            itemToSlot.itemObject.itemAsset.achievementAsset.RaportProgress(1);
                        }

                        GameObject newItem = Instantiate(
                        summaryItemPrefab,
                        summaryListSpot.transform);

                        newItem.transform.localPosition =
                            new Vector3(0, 0, 0);

                        bool hasRequestDone = false;
                        bool hasHintDone = false;
                        int reward = 0;
                        int barExp = 0;
                        bool isBonus = false;

                        totalWorth += itemToSlot.itemObject.itemAsset.GetPrice();

                        int exp = (int)itemToSlot.itemObject.itemAsset.GetExp();
                        if (GameController.isNewGamePlus)
                        {
                            exp = 0;
                        }

                        // Each such item counts as first-time: it earns ten times its XP and 23
                        // rating points, and its UniqueId is recorded in the saved stolen list.
                        // For example, two new slot items give 46 rating points before penalties.
                        if (!PlayerInventory.instance.WasItemStolen(itemToSlot.itemObject.GetComponent<UniqueId>().uniqueId))
                        {
                            ///exp bonus
                            totalExp += exp * 10;
                            barExp = exp * 10;
                            ratingPoints += 20 + 3;
                            isBonus = true;
                            SaveController.stolenItemsSavedGlobal.Add(new SaveController.SaveStolenItem(itemToSlot.itemObject.GetComponent<UniqueId>().uniqueId));
                        }
                        else
                        {
                            totalExp += exp;
                            barExp = exp;
                        }

                        if (itemToSlot.itemObject.houseHintAsset != null)
                        {
                            if (itemToSlot.itemObject.houseHintAsset.isDoable)
                            {
                                itemToSlot.itemObject.houseHintAsset.SetToDone();
                                if (itemToSlot.itemObject.houseHintAsset.isStoryQuest)
                                {
                                    newItem.GetComponent<SummaryListUiElement>().itemName.color = new Color(1, 1, 0);
                                }
                                else
                                {
                                    newItem.GetComponent<SummaryListUiElement>().itemName.color = new Color(0, 1, 0);
                                }

                                if (itemToSlot.itemObject.houseHintAsset.hintType == HouseHintAsset.HintTypes.Request)
                                {
                                    reward = itemToSlot.itemObject.houseHintAsset.hintPrice;
                                    hasRequestDone = true;
                                }
                                else
                                {
                                    hasHintDone = true;
                                }
                            }
                        }

                        newItem.GetComponent<SummaryListUiElement>().Initialize(
                            itemToSlot.itemObject.itemAsset.GetItemName(),
                            barExp,
                            isBonus,
                            false,
                            hasRequestDone,
                            hasHintDone,
                            reward);
                    }
                }
            }
        }

        // The last stolen car gets one row with the car icon. Its XP is paid only while
        // timesStolen is 0, and timesStolen is incremented at the end of this block, so stealing
        // the same car again yields 0 XP.
        if (GameController.lastStolenCarAsset != null)
        {
            GameObject newCar = Instantiate(
                summaryItemPrefab,
                summaryListSpot.transform);

            newCar.transform.localPosition = 
                new Vector3(0, 0, 0);

            int exp = GameController.lastStolenCarAsset.exp;
            if (GameController.lastStolenCarAsset.timesStolen > 0)
            {
                exp = 0;
            }

            totalExp += exp;

            // stealPrefab is checked for null before each GetComponent. Its main hint is marked
            // done and colours the row, while the additional hint is only marked done.
            if (GameController.lastStolenCarAsset.stealPrefab != null && GameController.lastStolenCarAsset.stealPrefab.GetComponent<ControllableVehicle>().houseHintAsset != null)
            {
                if (GameController.lastStolenCarAsset.stealPrefab.GetComponent<ControllableVehicle>().houseHintAsset.isDoable)
                {
                    GameController.lastStolenCarAsset.stealPrefab.GetComponent<ControllableVehicle>().houseHintAsset.SetToDone();
                    if (GameController.lastStolenCarAsset.stealPrefab.GetComponent<ControllableVehicle>().houseHintAsset.isStoryQuest)
                    {
                        newCar.GetComponent<SummaryListUiElement>().itemName.color = new Color(1, 1, 0);
                    }
                    else
                    {
                        newCar.GetComponent<SummaryListUiElement>().itemName.color = new Color(0, 1, 0);
                    }
                }
            }

            if (GameController.lastStolenCarAsset.stealPrefab != null && GameController.lastStolenCarAsset.stealPrefab.GetComponent<ControllableVehicle>().additionalHintAsset != null)
            {
                if (GameController.lastStolenCarAsset.stealPrefab.GetComponent<ControllableVehicle>().additionalHintAsset.isDoable)
                {
                    GameController.lastStolenCarAsset.stealPrefab.GetComponent<ControllableVehicle>().additionalHintAsset.SetToDone();
                }
            }

            newCar.GetComponent<SummaryListUiElement>().Initialize(GameController.lastStolenCarAsset.GetCarName(), 
                exp, 
                false, 
                true, 
                false, 
                false, 
                0);

            GameController.lastStolenCarAsset.timesStolen++;
        }

        // The text reads Nothing only when there is no loot, no stolen car and no unrecorded slot
        // item.
        if (PlayerInventory.stolenItemsList.Count == 0 && 
            GameController.lastStolenCarAsset == null &&
            PlayerController.instance.thiefVehicle.carBigItemSpot.HasItemsInSlotsNotStolen() == false)
        {
			stolenText.text = "Nothing";
		}

		cashAchievement1.RaportProgress(totalWorth);
		cashAchievement2.RaportProgress(totalWorth);
		cashAchievement3.RaportProgress(totalWorth);
		cashAchievement4.RaportProgress(totalWorth);

        // Penalties are 0.21 points per percent of maxWarning, plus 11, 22, 33 or 60 for 1, 2, 3
        // to 9, or 10 and more alarmed tenants. For example, maxWarning 50 with 3 noticed gives
        // -10.5 - 33 = -43.5.
        ratingPoints -= GameController.maxWarning * 0.21f;
        if (GameController.timesNoticed >= 10)
        {
            ratingPoints -= 60f;
        }
        else if (GameController.timesNoticed > 2)
        {
             ratingPoints -= 33f;
        }
        else if (GameController.timesNoticed > 1) 
        {
            ratingPoints -= 22f;
        }
        else if (GameController.timesNoticed > 0)
        {
            ratingPoints -= 11f;
        }

		star1.enabled = false;
		star2.enabled = false;
		star3.enabled = false;
		star4.enabled = false;
		star5.enabled = false;

		// Stars and the XP bonus are chosen from the score at this point, before loot and car
		// points are added. Below -57 gives one star and no bonus, below -40 two stars and 5%,
		// below -27 three and 10%, below -15 four and 15%, otherwise five and 25%, floored.
		// Continuing the example, -43.5 gives two stars, and 200 base XP gets floor(200 * 0.05) =
		// 10 bonus XP.
		if (ratingPoints < -57)
		{
            totalBonuses = 0;
			star1.enabled = true;
		}
		else if (ratingPoints < -40)
		{
			star1.enabled = true;
			star2.enabled = true;
			totalBonuses = Mathf.FloorToInt(totalExp * 0.05f);
		}
        else if (ratingPoints < -27)
		{
			star1.enabled = true;
			star2.enabled = true;
			star3.enabled = true;
			totalBonuses = Mathf.FloorToInt(totalExp * 0.10f);
		}
        else if (ratingPoints < -15)
		{
			star1.enabled = true;
			star2.enabled = true;
			star3.enabled = true;
			star4.enabled = true;
			totalBonuses = Mathf.FloorToInt(totalExp * 0.15f);
		}
		else
		{
			star1.enabled = true;
			star2.enabled = true;
			star3.enabled = true;
			star4.enabled = true;
			star5.enabled = true;
			totalBonuses = Mathf.FloorToInt(totalExp * 0.25f);
		}

		expText.text = string.Empty + (totalExp + totalBonuses);
		bonusExpText.text = string.Empty + totalBonuses;
        animationXP = totalExp + totalBonuses;

		// Loot count adds 41 points for 1 to 3 items, 81 for 4 to 6 and 100 for 7 or more, and a
		// stolen car adds 50. Continuing the example with 4 items and a car, -43.5 + 81 + 50 =
		// 87.5.
		if (PlayerInventory.stolenItemsList.Count > 6)
		{
			ratingPoints += 100;
		}
		else if (PlayerInventory.stolenItemsList.Count > 3)
		{
			ratingPoints += 80 + 1;
		}
        else if (PlayerInventory.stolenItemsList.Count > 0)
        {
            ratingPoints += 30 + 11;
        }

		if (GameController.lastStolenCarAsset != null)
        {
            ratingPoints += 50;
		}

		// All grade thresholds are strict: above 90 is S and reports sneakAchievement, then A
		// above 80, B above 60, C above 40, D above 20, E above 10, else F. The example's 87.5 is
		// an A.
		if (ratingPoints > 90)
		{
			ratingText.text = "S!";
			if (sneakAchievement != null)
			{
				sneakAchievement.RaportProgress(1);
			}

		}
		else if (ratingPoints > 80)
		{
			ratingText.text = "A";
		}
		else if (ratingPoints > 60)
		{
			ratingText.text = "B";
		}
		else if (ratingPoints > 40)
		{
			ratingText.text = "C";
		}
		else if (ratingPoints > 20)
		{
			ratingText.text = "D";
		}
		else if (ratingPoints > 10)
		{
			ratingText.text = "E";
		}
		else
		{
			ratingText.text = "F";
		}

        noticedPercent.text = Mathf.FloorToInt(GameController.maxWarning) + "%";
		alarmedTenants.text = "" + GameController.timesNoticed;

		// Cleared only after the last read of its Count above, since the rating and the Nothing
		// check depend on it.
		PlayerInventory.stolenItemsList.Clear();
		PlayerInventory.AddExp(totalExp + totalBonuses);

        // Every location loses 0.1 alert, and the location just left loses another 0.1. From level
        // 9 or in New Game Plus, that location then gains 0.5 for 10 or more alarmed tenants, or
        // 0.2 for 5 to 9. For example, 0.4 with 6 alarmed tenants at level 10 ends at 0.4 - 0.2 +
        // 0.2 = 0.4. Each result is clamped to 0..1.
        foreach (HouseLocationAsset locationAsset in GameController.instance.housesLocationAssets)
        {
            locationAsset.alertPercent -= 0.1f;
            if (locationAsset.sceneName == SummaryCanvasWindow.lastLocationName)
            {
                locationAsset.alertPercent -= 0.1f;
                if (PlayerInventory.level > 8 || GameController.isNewGamePlus)
                {
                    if (GameController.timesNoticed >= 10)
                    {
                        locationAsset.alertPercent += 0.5f;
                    }
                    else if (GameController.timesNoticed >= 5)
                    {
                        locationAsset.alertPercent += 0.2f;
                    }
                }
            }

            if (locationAsset.alertPercent < 0)
            {
                locationAsset.alertPercent = 0;
            }
            if (locationAsset.alertPercent > 1)
            {
                locationAsset.alertPercent = 1;
            }
        }

        // Saved after rewards and alert changes. The car, warning and noticed counters are reset
        // afterwards for the next run.
        SaveController.Save();

        Debug.Log("MAX WARNING " + GameController.maxWarning +" times noticed " + GameController.timesNoticed);

        GameController.lastStolenCarAsset = null;
        GameController.maxWarning = 0;
        GameController.timesNoticed = 0;
    }

	public override void CloseWindow()
	{
        MinigamesContainer.instance.ExitMinigame();
        summaryVisible = false;
        foreach (HouseAsset houseAsset in GameController.instance.housesAssets)
        {   
            foreach (HouseHintAsset hintAsset in houseAsset.hintAssets)
            {
                // A hint counts as newly available when it is unseen, unknown and purchasable, and
                // either its prerequisite dialog is done or, without one, the player's level has
                // reached availableToBuyOnLevel. ShowDone is called once per matching hint, not
                // once overall.
                if (!hintAsset.wasSeen && !hintAsset.isKnown && hintAsset.isPurchasable)
                {
                    if ((hintAsset.availableAfterDialog != null && hintAsset.availableAfterDialog.isDone) ||
                        (hintAsset.availableAfterDialog == null && hintAsset.availableToBuyOnLevel <= PlayerInventory.GetCurrentLevel()))
                    {
                        RequestDoneHud.instance.ShowDone(TranslationController.Gt("NEW HINTS AVAILABLE"));
                    }
                }
            }
        }

        // Uses the snapshot from Initialize, so the animation starts at the pre-run level and XP
        // and adds the awarded total.
        LevelUpHud.instance.StartExpAnimation(prevLevel, prevExp, animationXP);

        base.CloseWindow();
    }
	
	
}
