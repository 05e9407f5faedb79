/*
 * Queues discovered hints and accepted jobs, then shows them one at a time as an animated pop-up.
 * Discover only appends to the queue. LateUpdate takes the oldest entry once the pop-up animation
 * has stopped and the quick phone HUD is fully transparent. It fills the text, title and photo,
 * plays the animation and a notify sound, then removes that entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HintHud : MonoBehaviour
{
    public Text hintText;
    public Text hintTitleText;
    public Image hintPhoto;
    public GameObject animationContainer;
    public CanvasGroup canvasGroup;
    public static HintHud instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<HintHud>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// First-in, first-out queue; index 0 is shown next.
    /// </summary>
    public List<HouseHintAsset> hints;
    private static HintHud _instance;

    void Start()
    {
    }

    public void Discover(HouseHintAsset hint)
    {
        hints.Add(hint);
    }

    private void LateUpdate()
    {
        // A new pop-up starts only after the previous animation stops. It also waits while the
        // quick phone HUD is visible, meaning its alpha is not 0.
        if (!animationContainer.GetComponent<Animation>().isPlaying && hints.Count > 0)
        {
            if (QuickPhoneHud.instance.cGroup.alpha == 0)
            {
                // In New Game Plus, hints that unlock any tenant routine show a fixed label
                // instead of their own description.
                if (hints[0].unlocksHouseRoutines || hints[0].unlocksRoutineFirst || hints[0].unlocksRoutineSecond || hints[0].unlocksRoutineThird || hints[0].unlocksRoutineFourth)
                {
                    if (GameController.isNewGamePlus)
                    {
                        hintText.text = TranslationController.Gt("TENANT ROUTINE DISCOVERED");
                    }
                    else
                    {
                        hintText.text = hints[0].GetHintDescription();
                    }
                }
                else
                {
                    hintText.text = hints[0].GetHintDescription();
                }

                animationContainer.GetComponent<Animation>().Play();

                // The title follows the type; a type that is neither Hint nor Request keeps the
                // previous title.
                if (hints[0].hintType == HouseHintAsset.HintTypes.Hint)
                {
                    hintTitleText.text = TranslationController.Gt("Hint Discovered");
                }
                if (hints[0].hintType == HouseHintAsset.HintTypes.Request)
                {
                    hintTitleText.text = TranslationController.Gt("Job Accepted");
                }

                if (hints[0].photo == null)
                {
                    hintPhoto.enabled = false;
                }
                else
                {
                    hintPhoto.enabled = true;

                    hintPhoto.sprite = hints[0].photo;

                }
                hints.RemoveAt(0);
                Instantiate(GameController.instance.notifySound);
            }
        }
    }
}
