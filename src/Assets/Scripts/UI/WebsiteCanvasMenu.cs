/*
 * In-game website menu. NextTab and PrevTab cycle through the tabs by invoking the matching
 * button's onClick. The OnOpen methods close the website windows and open the chosen game window
 * through GameGuiController.
 */
using System.Collections.Generic;
using UnityEngine;

public class WebsiteCanvasMenu : MonoBehaviour
{
    public List<GameObject> tabs = new List<GameObject>();
    public List<ButtonSound> buttons= new List<ButtonSound>();

    void Start()
    {
        // Child buttons are appended in hierarchy order after any inspector entries; tab indexes
        // address this list, so its order must match tabs.
        buttons.AddRange(GetComponentsInChildren<ButtonSound>());
    }


    /// <summary>
    /// Index of the first active tab, or 0 when none is active.
    /// </summary>
    int CurrentIndex
    {
        get
        {
            int i = 0;
            foreach (GameObject g in tabs)
            {
                if (g.activeSelf)
                {
                    return i;
                }
                i++;
            }
            return 0;
        }
    }

    void Update()
    {
        // Ignored while the question window is open. With 4 tabs, Next from index 3 wraps to 0.
        if (GameController.player.GetButtonUp("NextTab")&& !QuestionCanvasWindow.instance.gameObject.activeSelf)
        {
            int tabIndex = this.CurrentIndex;
            tabIndex++;
            if (tabIndex >= this.tabs.Count)
            {
                tabIndex = 0;
            }

            buttons[tabIndex].onClick.Invoke();
        }

        if (GameController.player.GetButtonUp("PrevTab")&& !QuestionCanvasWindow.instance.gameObject.activeSelf)
        {
            int tabIndex = this.CurrentIndex;
            tabIndex--;
            // Prev from index 0 wraps to the last tab, e.g. 3 of 4.
            if (tabIndex < 0)
            {
                tabIndex = this.tabs.Count - 1;
            }

            buttons[tabIndex].onClick.Invoke();
        }
    }

    /// <summary>
    /// Each handler closes the website windows before opening its target window.
    /// </summary>
    public void OnOpenForum()
    {
        Debug.Log("open forum");
        GameGuiController.instance.CloseWebsiteWindows();
        GameGuiController.instance.OpenHintWindow();

    }

    public void OnOpenTools()
    {
        Debug.Log("open tools");

        GameGuiController.instance.CloseWebsiteWindows();
        GameGuiController.instance.OpenToolsShopMenu();
    }

    public void OnOpenAuctions()
    {
        Debug.Log("open auctions");

        GameGuiController.instance.CloseWebsiteWindows();
        GameGuiController.instance.OpenAuctionWindow();
    }

    public void OnOpenRat()
    {
        Debug.Log("open auctions");

        GameGuiController.instance.CloseWebsiteWindows();
        GameGuiController.instance.OpenRatWindow();
    }

    public void OnOpenHouseRipoff()
    {
        Debug.Log("open house ripoff");

        GameGuiController.instance.CloseWebsiteWindows();
        GameGuiController.instance.OpenHouseRipoffWindow();
    }
}
