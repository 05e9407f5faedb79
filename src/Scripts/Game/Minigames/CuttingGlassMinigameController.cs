/*
 * Runs a glass-cutting minigame. Holding Function1 plays the cutting sound and lets the knife's z
 * rotation tick off seven angle windows around the circle. Each time all seven are ticked, the
 * break clip plays, the cut line's alpha rises by 0.005 and the windows reset. When the line
 * material's tint alpha reaches glassDurabulity, the success clip and win animation play and the
 * state becomes done.
 */
using UnityEngine;
using System.Collections.Generic;

public class CuttingGlassMinigameController : MiniGameController
{
    [SerializeField]
    private Transform cuttingKnife;
    [SerializeField]
    private AudioClip cuttingGlassAudioClip;
    [SerializeField]
    private AudioClip successAudioClip;
    [SerializeField]
    private Animation winAnimation;
    [SerializeField]
    private float glassDurabulity;
    [SerializeField]
    private AudioClip breakGlassAudioClip;
    /// <summary>
    /// Holds one flag per angle window. Start fills it with seven falses, and Update writes indices
    /// 0 to 6, so Start must run first.
    /// </summary>
    private List<bool> checkingPoints = new List<bool>();

    private AudioSource audioSource;
    private LineRenderer line;
    /// <summary>
    /// Cut progress, written to the line as its alpha. Each full lap adds 0.005, so a durability of
    /// 0.1 takes about twenty laps.
    /// </summary>
    private float alpha;
    /// <summary>
    /// True while Function1 is held. Windows are only ticked then.
    /// </summary>
    private bool check360;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        line = GetComponentInChildren<LineRenderer>();
        audioSource.clip = cuttingGlassAudioClip;
        for(int i = 0; i < 7; i++)
        {
            checkingPoints.Add(false);
        }
    }

    void CheckPoints()
    {
        // A lap is complete once every flag is set, in any order.
        int count = checkingPoints.Count;
        int countTrue = 0;

        foreach (bool check in checkingPoints)
        {
            if(check == true)
            {
                countTrue++;
            }
        }

        if (countTrue == count)
        {
            audioSource.PlayOneShot(breakGlassAudioClip);
            alpha += 0.005f;
            // The RGB values stay fixed at 2.55 and only alpha grows, so the line fades in lap by
            // lap.
            line.material.SetColor("_TintColor", new Vector4(2.55f, 2.55f, 2.55f, alpha));
            for(int i = 0; i < 7; i++)
            {
                checkingPoints[i] = false;
            }

            countTrue = 0;
        }

    }


    void Update()
    {
        if (currentState == State.isRunning)
        {
            if (GameController.player.GetButtonDown("Function1"))
            {
                check360 = true;
                audioSource.Play();
            }
            else if (GameController.player.GetButtonUp("Function1"))
            {
                check360 = false;
                audioSource.Stop();
            }

            // Runs before this frame's windows are ticked, so a lap finished now is counted on the
            // next frame.
            CheckPoints();

            if(check360 == true)
            {
                // Windows are open intervals in degrees: (0,20), (50,70), (100,130), (170,190),
                // (250,270), (300,320) and (340,350). An angle of exactly 0, or one in a gap,
                // ticks nothing.
                if (cuttingKnife.eulerAngles.z > 0f)
                {
                    if (cuttingKnife.eulerAngles.z < 20f)
                    {
                        checkingPoints[0] = true;
                    }
                }

                if (cuttingKnife.eulerAngles.z > 50f)
                {
                    if (cuttingKnife.eulerAngles.z < 70f)
                    {
                        checkingPoints[1] = true;
                    }
                }
                if (cuttingKnife.eulerAngles.z > 100f)
                {
                    if (cuttingKnife.eulerAngles.z < 130f)
                    {
                        checkingPoints[2] = true;
                    }
                }

                if (cuttingKnife.eulerAngles.z > 170f)
                {
                    if (cuttingKnife.eulerAngles.z < 190f)
                    {
                        checkingPoints[3] = true;
                    }
                }

                if (cuttingKnife.eulerAngles.z > 250f)
                {
                    if (cuttingKnife.eulerAngles.z < 270f)
                    {
                        checkingPoints[4] = true;
                    }
                }
                if (cuttingKnife.eulerAngles.z > 300f)
                {
                    if (cuttingKnife.eulerAngles.z < 320f)
                    {
                        checkingPoints[5] = true;
                    }
                }
                if (cuttingKnife.eulerAngles.z > 340f)
                {
                    if (cuttingKnife.eulerAngles.z < 350f)
                    {
                        checkingPoints[6] = true;
                    }
                }


            }

            // Completion reads alpha back from the material, not from the field, and is checked
            // every running frame, held or not.
            if (line.material.GetColor("_TintColor").a >= glassDurabulity)
            {
                audioSource.Stop();
                audioSource.PlayOneShot(successAudioClip);
                winAnimation.Play();
                currentState = State.isDone;
            }
        }
    }
}
