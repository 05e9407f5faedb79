// Stand-in for iTS (Intelligent Traffic System)'s TSTrafficAI: a pedestrian's traffic agent, reporting a full stop when its way ahead is blocked.
using UnityEngine;

public class TSTrafficAI : MonoBehaviour
{
    public bool FullStop
    {
        get
        {
            foreach (RaycastHit hit in Physics.RaycastAll(new Ray(transform.position + Vector3.up, transform.forward), 2f, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore))
                if (!hit.transform.IsChildOf(transform)) return true;
            return false;
        }
    }
}
