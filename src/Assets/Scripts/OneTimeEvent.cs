/*
 * Fires a scene event once, when a collider tagged Player enters the trigger. It swaps two
 * objects' active states, may spawn a sound prefab, may switch off the flashlight, and activates
 * every child Animator together with its AudioSourceController. The box collider is disabled on
 * entry, so the event does not fire again. When lengthTime is positive, Update sets those
 * animators back and turns their audio off after that many seconds.
 */
using System.Collections.Generic;
using Tenkoku.Core;
using UnityEngine;

public class OneTimeEvent : MonoBehaviour
{
    public GameObject toDisable;
    public GameObject toEnable;
    public float lengthTime;
    public bool disableFlashlight;

    public List<Animator> animators = new List<Animator>();
    public GameObject audioOneTimePrefab;

    private float endTime;
    private TenkokuLightningFX thunderFx;

    private void Start()
    {
        thunderFx = FindObjectOfType<TenkokuLightningFX>();
    }

    private void Update()
    {
        // Runs every frame once endTime has passed. This includes the time before any trigger,
        // while endTime is still 0, so the listed animators stay deactivated until then.
        if (lengthTime > 0f && endTime < Time.time)
        {
            if (animators.Count > 0)
            {
                foreach (Animator animator in animators)
                {
                    animator.SetBool("isActivated", false);
                    if (animator.gameObject.GetComponent<AudioSourceController>() != null)
                    {
                        animator.gameObject.GetComponent<AudioSourceController>().isSourceEnabled = false;
                    }
                }
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            // The list is rebuilt from child Animators on entry, which replaces anything set in
            // the inspector.
            animators.Clear();
            animators.AddRange(GetComponentsInChildren<Animator>());

            if (lengthTime > 0f)
            {
                endTime = Time.time + lengthTime;
            }

            if (audioOneTimePrefab != null)
            {
                Instantiate(audioOneTimePrefab, transform.position, Quaternion.identity);
            }
            // Disabling the BoxCollider limits the event to one firing; the object must have a
            // BoxCollider.
            GetComponent<BoxCollider>().enabled = false;

            if (toDisable != null)
            {
                toDisable.SetActive(false);
            }

            if (toEnable != null)
            {
                toEnable.SetActive(true);
            }

            if (disableFlashlight)
            {
                // ToggleLight is called only when the light is on, so the flashlight always ends
                // up off.
                if (FlashlightObject.instance.flashlightOn)
                {
                    FlashlightObject.instance.ToggleLight();
                }
            }

            if (animators.Count > 0)
            {
                foreach (Animator animator in animators)
                {
                    if (animator.gameObject.GetComponent<AudioSourceController>() != null)
                    {
                        animator.gameObject.GetComponent<AudioSourceController>().isSourceEnabled = true;
                        animator.gameObject.GetComponent<AudioSourceController>().PlayOneTime();
                    }
                    animator.SetBool("isActivated", true);
                }
            }
        }
    }
}
