/*
 * Every one to two seconds, finds the first known but not yet shown tutorial and publishes it as
 * GameGuiController's nextTutorial. While one exists, it plays a HUD prompt with its title and the
 * bound key.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialHud : MonoBehaviour
{
    public GameObject container;
    public Text tutorialTitle;
    public Text tutorialButton;
    public Image icon;
    private Vector3 startPosition;
    private float nextUpdate;

    private void Start()
    {
        // Saved so the container can be put back after its animation is stopped.
        this.startPosition = this.container.transform.localPosition;
    }

    void Update()
    {
        // Checks are throttled to a random 1–2 second interval; frames in between return early.
        if (this.nextUpdate < Time.time)
        {
            this.nextUpdate = Time.time + Random.Range(1f, 2f);
        }
        else
        {
            return;
        }
        
        this.tutorialButton.text = string.Empty + cInput.GetText("Tutorial") + string.Empty;

        // Cleared before each search, so it becomes null once every known tutorial has been shown.
        GameGuiController.instance.nextTutorial = null;

        foreach (TutorialAsset t in GameController.instance.tutorialAssets)
        {
            

            if (t.isKnown && !t.wasShown)
            {
                GameGuiController.instance.nextTutorial = t;
                break;
            }
        }


        if (GameGuiController.instance.nextTutorial != null)
        {

            if (!this.container.GetComponent<Animation>().isPlaying)
            {
                this.container.GetComponent<Animation>().Play();
            }

            this.tutorialTitle.text = GameGuiController.instance.nextTutorial.GetTutorialTitle();

        }

        if (GameGuiController.instance.nextTutorial == null)
        {
            this.container.GetComponent<Animation>().Stop();
            // Stopping the animation leaves the container wherever it halted, so its start
            // position is restored.
            this.container.transform.localPosition = this.startPosition;
        }
    }
}
