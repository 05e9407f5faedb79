/*
 * Shows randomDetail on about half of spawns and sets TSTrafficAI enabled each frame only once
 * Time.time passes stopTime, so raising stopTime pauses that component.
 */
using UnityEngine;

public class PedestrianController : MonoBehaviour
{
    public bool isPolicePatrol;
    public GameObject randomDetail;
    public GameObject gaspSound;
    public float stopTime;
    TSTrafficAI trafficAI;

    void Start()
    {
        if (randomDetail != null)
        {
            randomDetail.SetActive(Random.Range(0f, 1f) > 0.5f);
        }
        trafficAI = GetComponent<TSTrafficAI>();
    }

    void Update()
    {
        trafficAI.enabled = stopTime < Time.time;
    }
}
