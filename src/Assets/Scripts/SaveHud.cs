/*
 * Plays the save indicator animation on the scene's SaveHud, which is found with FindObjectOfType
 * on first use and cached in a static field.
 */
using UnityEngine;

public class SaveHud : MonoBehaviour
{
    public static void ShowIcon()
    {
        instance.GetComponent<Animation>().Play();
    }

    private static SaveHud _instance;
    public static SaveHud instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<SaveHud>();
            }
            return _instance;
        }
    }
}
