/*
 * Keeps two post-processing behaviours in step with the static nightvisionOn flag and clears the
 * flag when the inventory holds no night-vision item. The instance property finds the scene's
 * controller lazily.
 */
using UnityEngine;

public class NightVisionPostprocessingController : MonoBehaviour
{
    public static bool nightvisionOn;
    public Behaviour amplify;
    public Behaviour grain;

    private static NightVisionPostprocessingController _instance;

    private void Start()
    {
    }

    private void Update()
    {
        if (nightvisionOn)
        {
            // Only amplify's state is checked; grain is switched along with it.
            if (!amplify.enabled)
            {
                amplify.enabled = true;
                grain.enabled = true;
            }
        }

        if (!nightvisionOn)
        {
            if (amplify.enabled)
            {
                amplify.enabled = false;
                grain.enabled = false;
            }
        }

        if (nightvisionOn)
        {
            // The flag is cleared after the toggles above have run, so the effects switch off on
            // the next frame.
            if (PlayerInventory.instance.GetAmountOf(GameController.instance.nightvisionAsset) == 0)
            {
                nightvisionOn = false;
            }
        }
    }

    public static NightVisionPostprocessingController instance
    {
        get
        {
            if (_instance == null)
            {
                // Looked up on first access, and again whenever the cached controller has been
                // destroyed.
                _instance = FindObjectOfType<NightVisionPostprocessingController>();
            }

            return _instance;
        }
    }
}
