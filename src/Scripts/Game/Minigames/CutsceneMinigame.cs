/*
 * Drives story cutscenes as minigames. The type decides the trigger: First and AfterMission start
 * in Start, Boom starts when the player enters the trigger, and Hideout starts shortly after level
 * load. Opening a cutscene registers it with MinigamesContainer and shows container. If this
 * became the current minigame, Last reports its story done and flags the new-game-plus message.
 * Boom sets the same flag and also saves the unlock setting. TurnOff hides the container, clears
 * startedCutscene, and saves the game after a Hideout cutscene.
 */
using UnityEngine;

public class CutsceneMinigame : MiniGameController
{
    public enum CutsceneTypes
    {
        First,
        AfterMission,
        Painting,
        Last,
        Hideout,
        Boom
    }

    public StoryAsset runOnStory;
    public CutsceneTypes cutsceneType;
    public GameObject container;

    public ItemAsset requiredItem;
    public AchievementAsset cutsceneAchievement;

    private bool startedCutscene;

    private float startTime;

    void Start()
    {
        if (cutsceneType == CutsceneTypes.First)
        {
            // First plays only with a saved profile (id 0 or more) or during story testing, and
            // only until the phone dialog of story asset index 1 is done.
            if ((SaveController.currentProfileId >= 0 || GameController.instance.testingStory) && !GameController.instance.storyAssets[1].phoneDialog.isDone)
            {
                MinigamesContainer.instance.StartMinigame(this);
                container.SetActive(true);
            }
        }
        
        // AfterMission plays whenever a mission summary is pending.
        if (cutsceneType == CutsceneTypes.AfterMission && PlayerInventory.isSummaryPending)
        {
            MinigamesContainer.instance.StartMinigame(this);
            container.SetActive(true);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // Boom fires once, for a collider carrying the player's character controller, and only
        // while its story is the current, unfinished one.
        if (other.gameObject.GetComponent<vp_CharacterController>() != null && !startedCutscene &&
        cutsceneType == CutsceneTypes.Boom && !runOnStory.isDone && GameController.instance.currentStory == this.runOnStory)
        {
            StartCutscene();
            if (runOnStory != null)
                GameController.instance.RaportStoryDone(runOnStory);
        }
    }

    public void StartCutscene()
    {
        Debug.Log("start cutscene");
        startTime = Time.time;
        startedCutscene = true;
        MinigamesContainer.instance.StartMinigame(this);
        container.SetActive(true);
        // Each follow-up runs only if the container actually made this the current minigame.
        if (MinigamesContainer.instance.currentMinigame == this)
        if (cutsceneType == CutsceneTypes.Last)
        {
            GameController.ngPlusMessagePending = true;
            if (runOnStory != null)
                GameController.instance.RaportStoryDone(runOnStory);
        }
        if (MinigamesContainer.instance.currentMinigame == this)
        if (cutsceneType == CutsceneTypes.Boom)
        {
            GameController.ngPlusMessagePending = true;
            GameController.instance.settingValues["ngPlusUnlocked"].SetBool(true);
            GameController.instance.SaveSettings();
        }
        
    }

    protected override void TurnOn()
    {
        startTime = Time.time;
        base.TurnOn();
    }

    protected override void TurnOff()
    {
        base.TurnOff();
        startedCutscene = false;
        container.SetActive(false);

        if (cutsceneType == CutsceneTypes.Hideout)
        {
            SaveController.Save();
        }
    }



    void Update ()
    {
        // In new game plus, the Hideout auto-start is skipped entirely.
        if (GameController.isNewGamePlus)
        {
            return;
        }

        // Hideout starts once, on the first frame past 0.1 s after load, while its story is
        // current. It also reports that story done.
        if(Time.timeSinceLevelLoad > 0.1f && !startedCutscene && cutsceneType == CutsceneTypes.Hideout &&
        GameController.instance.currentStory == this.runOnStory)
        {
            startedCutscene = true;

            StartCutscene();
            if (runOnStory != null)
                GameController.instance.RaportStoryDone(runOnStory);
        }
    }
}
