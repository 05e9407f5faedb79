/*
 * Empty component with no behaviour; its Start and Update do nothing.
 */
using UnityEngine;

public class CloakingDevice : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
