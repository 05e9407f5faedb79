/*
 * Gives animation events simple hooks: exit the current minigame, show or hide assigned objects,
 * play an assigned animation, or load the hideout scene. EnableObjectEvent4 and EnableObjectEvent5
 * report a story finished before loading the hideout, and EnableObjectEvent4 also reports
 * achievement progress. Each object hook uses only its own field, which must be assigned for that
 * event.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndMinigameAnimationEvent : MonoBehaviour
{
    public GameObject toDisableEvent1;
    public GameObject toEnableEvent1;
    public GameObject toEnableEvent2;
    public GameObject toEnableEvent3;
    public GameObject toEnableEvent4;
    public GameObject toEnableAnimation1;
    public StoryAsset storyToFinish;
    public AchievementAsset cutsceneAchievement;
    public GameObject hideoutCutscenePlayer;
    public GameObject targetHideoutCutscenePlayerPosition;
    public GameObject cutsceneContainer;

    public void EndMinigame()
    {
        // Lets an animation clip close the minigame it belongs to when it reaches its end event.
        MinigamesContainer.instance.ExitMinigame();
    }    

    public void DisableObjectEvent1()
    {
        toDisableEvent1.SetActive(false);
    }

    public void EnableObjectEvent1()
    {
        toEnableEvent1.SetActive(true);
    }

    public void EnableObjectEvent2()
    {
        toEnableEvent2.SetActive(true);
    }

    public void EnableObjectEvent3()
    {
        toEnableEvent3.SetActive(true);
    }

    public void EnableObjectEvent4()
    {
        // The achievement and the story are each optional, and reporting skips whichever is unset.
        if (cutsceneAchievement != null)
        {
            cutsceneAchievement.RaportProgress(1f);
        }

        if (storyToFinish != null)
        {
            GameController.instance.RaportStoryDone(storyToFinish);
        }
            
        // The reports run first, before the scene load replaces this scene.
        SceneManager.LoadScene("hideout_scene");
    }

    public void EnableObjectEvent5()
    {

        if (storyToFinish != null)
        {
            GameController.instance.RaportStoryDone(storyToFinish);
        }

        SceneManager.LoadScene("hideout_scene");
    }

    public void HideoutCutsceneEvent1()
    {
        SceneManager.LoadScene("hideout_scene");
    }

    public void EnableAnimation1()
    {
        // The assigned object must carry an Animation component.
        toEnableAnimation1.GetComponent<Animation>().Play();
    }

    void Update()
    {

    }




}
