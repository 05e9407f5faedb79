/*
 * Plays the attached animation from its start on each enable and advances it by unscaled time, so
 * it keeps moving while the time scale is zero.
 */
using System.Collections;
using UnityEngine;

public class BlurCamera : MonoBehaviour
{
    float lastRealTime;

    ArrayList states = new ArrayList();


    void OnDisable()
    {
        GetComponent<Animation>().Rewind();
        GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = 0;
        GetComponent<Camera>().enabled = false;
    }

    void OnEnable()
    {
        GetComponent<Animation>().Rewind();
        GetComponent<Animation>()[GetComponent<Animation>().clip.name].time = 0;
        GetComponent<Animation>().Play();
        GetComponent<Camera>().enabled = false;
    }

    void Update()
    {
        // The camera stays off from OnEnable until this first Update, then is set on every frame.
        GetComponent<Camera>().enabled = true;
        GetComponent<Animation>()[GetComponent<Animation>().clip.name].time += Time.unscaledDeltaTime;
    }

}
