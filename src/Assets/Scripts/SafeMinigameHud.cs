/*
 * Mirrors the static state of SafeMinigameController every frame: a sound meter, one slot per
 * combination number, check marks and revealed digits for the numbers already found, and an arrow
 * for the current turning direction.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class SafeMinigameHud : MinigameHud
{
    public GameObject soundImage;
    public List<GameObject> checkContainers = new List<GameObject>();
    public List<GameObject> checkMarks = new List<GameObject>();
    public List<GameObject> numbers = new List<GameObject>();
    public GameObject leftArrow;
    public GameObject rightArrow;

    void Start()
    {

    }

    void Update()
    {
        // The meter height is the cube of staticSoundSizeY; for example, 0.5 gives 0.125, so
        // values below 1 shrink faster than linearly.
        soundImage.transform.localScale = new Vector3(1, SafeMinigameController.staticSoundSizeY * SafeMinigameController.staticSoundSizeY * SafeMinigameController.staticSoundSizeY, 1);

        for (int i = 0; i < checkContainers.Count; i++)
        {
            // Slots with an index below staticNumberAmount are shown; for example, an amount of 3
            // shows slots 0 to 2 and hides the rest.
            if (i <= SafeMinigameController.staticNumberAmount - 1)
            {
                checkContainers[i].SetActive(true);
            }
            else
            {
                checkContainers[i].SetActive(false);
            }
        }

        for (int i = 0; i < checkMarks.Count; i++)
        {
            // Positions before staticListPosition count as found; for example, a position of 2
            // checks marks 0 and 1.
            if (i <= SafeMinigameController.staticListPosition - 1)
            {
                checkMarks[i].SetActive(true);
            }
            else
            {
                checkMarks[i].SetActive(false);
            }
        }

        for (int i = 0; i < checkMarks.Count; i++)
        {
            if (i <= SafeMinigameController.staticListPosition - 1)
            {
                // Each found position shows its digit from staticCombinationNumbers.
                numbers[i].SetActive(true);
                numbers[i].GetComponent<Text>().text = SafeMinigameController.staticCombinationNumbers[i] + "";
            }
        }

        if (SafeMinigameController.directionLeft)
        {
            leftArrow.SetActive(true);
            rightArrow.SetActive(false);
        }
        else
        {
            leftArrow.SetActive(false);
            rightArrow.SetActive(true);
        }
    }
}
