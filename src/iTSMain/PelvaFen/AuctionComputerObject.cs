/*
 * OpenAuctionWindow starts a PlayerAnimationScript animation with LateOpen as the named target,
 * and LateOpen opens the auction window. Without that component nothing opens. OpenHouseHintWindow
 * opens the hint window directly.
 */
using UnityEngine;


public class AuctionComputerObject : MonoBehaviour
{

    void Start()
    {




    }

    void LateOpen()
    {
        GameGuiController.instance.OpenAuctionWindow();
    }

    void OpenAuctionWindow()
    {
        if (GetComponent<PlayerAnimationScript>() != null)
        {
            GetComponent<PlayerAnimationScript>().StartAnimation(gameObject, "LateOpen", 2);
        }
    }

    void OpenHouseHintWindow()
    {
        GameGuiController.instance.OpenHintWindow();
    }

}
