/*
 * Keeps a journal panel for one house: its address, a favourite marker, discovered tenant
 * routines, open hints and requests, the current story quest line and a colour-coded paranoia
 * level. RefreshList destroys all spawned rows and rebuilds them for the closest house, or for the
 * favourite house when no house is close or during the tutorial. Update runs once every one to two
 * seconds and calls that rebuild whenever the closest house changes. Other HUDs reach this panel
 * through the lazily found static instance, calling RefreshList directly or RefreshListLater.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class QuestHintHud : MonoBehaviour
{
    public GameObject hintSpot;
    public GameObject tenantRoutineSpot;
    public GameObject questUiElementPrefab;
    public GameObject tenantRoutinePrefab;
    /// <summary>
    /// Rows spawned by SpawnItems; RefreshList destroys and clears both lists before each rebuild,
    /// so the lists hold only the rows of the house shown last.
    /// </summary>
    public List<QuestHintUiElement> quests = new List<QuestHintUiElement>();
    public List<TenantUiElement> tenantRoutines = new List<TenantUiElement>();
    public CanvasGroup canvasGroup;
    /// <summary>
    /// The house the list was last built for; a mismatch with the player's closest house triggers a
    /// rebuild in Update.
    /// </summary>
    public HouseController lastClosestHouse;
    public Text houseName;
    public Text storyQuestText;
    public Text houseParanoid;
    public Image houseParanoidImage;
    public Image favIcon;
    public Image houseBg;
    /// <summary>
    /// The paranoia percent seen last, used to replay the highlight animation only when the value
    /// changes.
    /// </summary>
    float lastParanoid;
    float updateTime;
    StoryAsset lastStoryAsset;
    bool firstUpdate = true;
   

    /// <summary>
    /// The first LateUpdate builds the list once, after the Update calls of that frame have run.
    /// </summary>
    void LateUpdate()
    {
        if (firstUpdate)
        {
            firstUpdate = false;
            instance.RefreshList();
        }
    }


    void Update()
    {        
        if (updateTime > Time.time)
        {
            return;
        }
        // The next check is scheduled a random 1 to 2 seconds ahead, so everything below runs at
        // that rate rather than every frame.
        updateTime = Time.time + Random.Range(1f, 2f);


        // This panel and HintHud are kept from showing together: when both are visible this one
        // hides, when both are hidden it shows again, and in the mixed cases nothing changes.
        if (HintHud.instance.canvasGroup.alpha > 0.1f && canvasGroup.alpha > 0.1f)
        {
            canvasGroup.alpha = 0;
        }

        if (HintHud.instance.canvasGroup.alpha < 0.1f && canvasGroup.alpha < 0.1f)
        {
            canvasGroup.alpha = 1;
        }


        if (PlayerController.instance.closestHouse != lastClosestHouse)
        {
            RefreshList();
        }


        // story quest
        if (GameController.instance.currentStory != null && GameController.instance.currentStory.GetQuestText() != string.Empty)
        {
            // The story line waits until the story's phone dialog, if it has one, is done. In
            // freeplay the line becomes a single space, which still counts as non-empty in the
            // check below.
            if (GameController.instance.currentStory.phoneDialog == null || GameController.instance.currentStory.phoneDialog.isDone)
            {
                storyQuestText.text = TranslationController.Gt("Story") + ": " + GameController.instance.currentStory.GetQuestText();

                if (GameController.instance.currentStory.isFreeplay)
                {
                    storyQuestText.text = " ";
                }
            }
        }

        // The story animation plays once for each new story, and only after the text is non-empty.
        // While the text is empty, lastStoryAsset is not updated, so the check repeats on later
        // passes.
        if (GameController.instance.currentStory != lastStoryAsset)
        {
            if (GameController.instance.currentStory != lastStoryAsset)
            {
                if (storyQuestText.text != string.Empty)
                {
                    lastStoryAsset = GameController.instance.currentStory;                    
                    storyQuestText.GetComponent<Animation>().Play();
                }
            }
        }


        // house paranoia        
        if (PlayerController.instance.closestHouse == null || GameController.hardmode ||GameController.isDoingTutorial)
        {
            // No paranoia indicator is shown without a close house, in hard mode or during the
            // tutorial.
            houseParanoidImage.enabled = false;
        }
        else
        {
            if (lastParanoid != PlayerController.instance.closestHouse.houseAsset.paranoidPercent)
            {
                lastParanoid = PlayerController.instance.closestHouse.houseAsset.paranoidPercent;
                houseParanoid.GetComponent<Animation>().Play();
            }

            houseParanoidImage.enabled = true;

            // Percent thresholds: below 30 gives blue, 30 up to below 70 gives orange, and 70 or
            // more gives red; for example, 45 gives orange.
            if (PlayerController.instance.closestHouse.houseAsset.paranoidPercent < 30)
            {
                houseParanoidImage.color = new Color(0.33f, 0.8f, 1f);
            }
            else if (PlayerController.instance.closestHouse.houseAsset.paranoidPercent < 70)
            {
                houseParanoidImage.color = new Color(1, 0.7f, 0.2f);
            }
            else
            {
                houseParanoidImage.color = new Color(1, 0, 0);
            }
        }
    }

    /// <summary>
    /// Delays the rebuild by one second through Invoke by name; each call schedules its own
    /// rebuild, so two calls within that second rebuild twice.
    /// </summary>
    public void RefreshListLater()
    {
        Invoke("RefreshList", 1);
    }

    public void RefreshList()
    {
        favIcon.enabled = false;

        // clear quests
        foreach (QuestHintUiElement hint in quests)
        {
            Destroy(hint.gameObject);
        }

        quests.Clear();

        // clear tenant routine
        foreach (TenantUiElement routineHint in tenantRoutines)
        {
            Destroy(routineHint.gameObject);
        }

        tenantRoutines.Clear();

        //clear story;
        storyQuestText.text = string.Empty;
        // Recorded before the rows are spawned, so Update stops requesting a rebuild until the
        // closest house changes again.
        lastClosestHouse = PlayerController.instance.closestHouse;

        HouseAsset favHouse = null;

        // If several houses are marked as favourite, the last one in housesAssets is used.
        foreach (HouseAsset house in GameController.instance.housesAssets)
        {
            if (house.isFav)
            {
                favHouse = house;
            }
        }
        // if player isnt close to a house
        if (lastClosestHouse == null || GameController.isDoingTutorial)
        {
            // With no close house, or during the tutorial, the favourite house is shown; with no
            // favourite either, the name is cleared and the background hidden. A close house
            // without a houseAsset leaves the rows cleared and the name text unchanged.
            if (favHouse != null)
            {
                favIcon.enabled = true;
                houseBg.enabled = true;
                houseName.text = favHouse.GetAdressName();
                SpawnItems(favHouse);
            }
            else
            {
                houseName.text = string.Empty;
                houseBg.enabled = false;
            }
        }
        // spawn close by house
        else if (lastClosestHouse.houseAsset != null)
        {
            if (favHouse == lastClosestHouse.houseAsset)
            {
                favIcon.enabled = true;
            }

            houseBg.enabled = true;
            houseName.text = lastClosestHouse.houseAsset.GetAdressName();
            SpawnItems(lastClosestHouse.houseAsset);
        }
    }

    /// <summary>
    /// Spawns rows under the two anchor objects in a fixed order. First comes one row per tenant
    /// routine. Then four passes add the known, unfinished, journal-visible hints: non-doable hints
    /// that unlock no routine, then doable hints, then non-story requests, then story requests, so
    /// story requests always come last. Each row is added to its list before Initialize is called
    /// on it.
    /// </summary>
    void SpawnItems(HouseAsset house)
    {
        foreach (HumanRoutineAsset routine in house.routines)
        {
            GameObject spawnedGo = Instantiate(tenantRoutinePrefab, tenantRoutineSpot.transform.position, tenantRoutineSpot.transform.rotation, tenantRoutineSpot.transform);
            tenantRoutines.Add(spawnedGo.GetComponent<TenantUiElement>());
            spawnedGo.GetComponent<TenantUiElement>().Initialize(routine, house);
        }

        // simple quests
        foreach (HouseHintAsset hint in house.hintAssets)
        {
            // Doable hints are left for the second pass.
            if (hint.isDoable)
            {
                continue;
            }

            // Hints that unlock a routine are skipped only in this pass; the doable pass below has
            // no such filter.
            if (hint.unlocksRoutineFirst || hint.unlocksRoutineSecond || hint.unlocksRoutineThird || hint.unlocksRoutineFourth)
            {
                continue;
            }


            if (hint.hintType != HouseHintAsset.HintTypes.Hint)
            {
                continue;
            }

            if (hint.isKnown && !hint.isDone && hint.showInJournal)
            {
                GameObject spawnedGo = Instantiate(questUiElementPrefab, hintSpot.transform.position, hintSpot.transform.rotation, hintSpot.transform);
                quests.Add(spawnedGo.GetComponent<QuestHintUiElement>());
                spawnedGo.GetComponent<QuestHintUiElement>().Initialize(hint);
            }
        }

        // easy requests
        foreach (HouseHintAsset hint in house.hintAssets)
        {
            if (hint.isDoable == false)
            {
                continue;
            }

            if (hint.hintType != HouseHintAsset.HintTypes.Hint)
            {
                continue;
            }

            if (hint.isKnown && !hint.isDone && hint.showInJournal)
            {
                GameObject spawnedGo = Instantiate(questUiElementPrefab, hintSpot.transform.position, hintSpot.transform.rotation, hintSpot.transform);
                quests.Add(spawnedGo.GetComponent<QuestHintUiElement>());
                spawnedGo.GetComponent<QuestHintUiElement>().Initialize(hint);
            }            
        }

        // request not story
        foreach (HouseHintAsset hint in house.hintAssets)
        {
            if (hint.hintType != HouseHintAsset.HintTypes.Request)
            {
                continue;
            }

            if (hint.isStoryQuest)
            {
                continue;
            }

            if (hint.isKnown && !hint.isDone && hint.showInJournal)
            {
                GameObject spawnedGo = Instantiate(questUiElementPrefab, hintSpot.transform.position, hintSpot.transform.rotation, hintSpot.transform);
                quests.Add(spawnedGo.GetComponent<QuestHintUiElement>());
                spawnedGo.GetComponent<QuestHintUiElement>().Initialize(hint);
            }
        }

        // story request
        foreach (HouseHintAsset hint in house.hintAssets)
        {
            if (hint.isStoryQuest == false || hint.hintType != HouseHintAsset.HintTypes.Request)
            {
                continue;
            }

            if (hint.isKnown && !hint.isDone && hint.showInJournal)
            {
                GameObject spawnedGo = Instantiate(questUiElementPrefab, hintSpot.transform.position, hintSpot.transform.rotation, hintSpot.transform);
                quests.Add(spawnedGo.GetComponent<QuestHintUiElement>());
                spawnedGo.GetComponent<QuestHintUiElement>().Initialize(hint);
            }
        }
    }

    /// <summary>
    /// Found with FindObjectOfType on first use and cached; once the found object is destroyed,
    /// Unity's overloaded null check makes the next access search again.
    /// </summary>
    private static QuestHintHud _instance;
    public static QuestHintHud instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<QuestHintHud>();
            }
            return _instance;
        }
    }
}
