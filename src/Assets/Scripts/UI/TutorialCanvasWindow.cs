/*
 * Shows one tutorial page at a time and lets the player page through the known tutorials in the
 * order of GameController's tutorialAssets list. RefreshTutorial fills the page, marks it shown
 * and finds its known neighbours. Update shows or hides the arrow buttons from those neighbours
 * and handles Left/Right paging and closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialCanvasWindow : CanvasWindow
{
    public Image tutorialImage;
    public Text tutorialTitle;
    public Text tutorialDesc;

    public GameObject nextTutorialButton;
    public GameObject prevTutorialButton;
    private TutorialAsset nextTutorial;
    private TutorialAsset prevTutorial;


    public void OnShowTutorial(TutorialAsset tutorialAsset)
    {
        this.RefreshTutorial(tutorialAsset);
    }

    void RefreshTutorial(TutorialAsset tutorialAsset)
    {
        this.tutorialImage.sprite = tutorialAsset.sprite;
        this.tutorialTitle.text = tutorialAsset.GetTutorialTitle();
        this.tutorialDesc.text = tutorialAsset.GetTutorialDesc();
        tutorialAsset.wasShown = true;
        this.nextTutorial = null;
        this.prevTutorial = null;

        // The next tutorial is the first known one after the current, and the previous is the last
        // known one before it. In [A known, B unknown, C current, D unknown, E known], the
        // previous is A and the next is E.
        bool foundCurrent = false;
        foreach (TutorialAsset t in GameController.instance.tutorialAssets)
        {
            if (foundCurrent && t.isKnown)
            {
                this.nextTutorial = t;
                break;
            }
            if (tutorialAsset == t)
            {
                foundCurrent = true;
            }


        }

        foreach (TutorialAsset t in GameController.instance.tutorialAssets)
        {

            if (tutorialAsset == t)
            {
                // If the current tutorial is not in the list, this never breaks, and prev ends as
                // the last known tutorial.
                break;

            }
            if (t.isKnown)
            {
                this.prevTutorial = t;
            }
        }

    }

    void Update()
    {
        if (this.nextTutorial == null)
        {
            this.nextTutorialButton.SetActive(false);
        }
        else
        {
            this.nextTutorialButton.SetActive(true);
        }

        if (this.prevTutorial == null)
        {
            this.prevTutorialButton.SetActive(false);
        }
        else
        {
            this.prevTutorialButton.SetActive(true);
        }

        if (GameController.player.GetButtonDown("Left"))
        {
            this.PrevTutorial();
        }
        if (GameController.player.GetButtonDown("Right"))
        {
            this.NextTutorial();
        }

        // Closes on release of SpecialFunction, not on press.
        if (GameController.player.GetButtonUp("SpecialFunction"))
        {
            this.CloseWindow();
        }


    }

    public void NextTutorial()
    {
        if (this.nextTutorial != null)
        {
            this.RefreshTutorial(this.nextTutorial);
        }
    }

    public void PrevTutorial()
    {
        if (this.prevTutorial != null)
        {
            this.RefreshTutorial(this.prevTutorial);
        }
    }


    /// <summary>
    /// Tells the pause menu the tutorial window closed and resumes the game before the base close.
    /// </summary>
    public override void CloseWindow()
    {
        PauseCanvasWindow.instance.CloseTutorialWindow();
        GameStatesController.ResumeGame();
        base.CloseWindow();
    }
}
