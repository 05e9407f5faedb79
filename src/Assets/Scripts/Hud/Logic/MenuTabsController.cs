/*
 * Cycles through a list of tab windows with the NextTab and PrevTab buttons, wrapping at both
 * ends. Each frame it moves a highlight onto the matching tab button. The current tab is the first
 * tab object in the list that is active.
 */
using UnityEngine;
using System.Collections.Generic;
using Rewired.Demos;

public class MenuTabsController : MonoBehaviour
{
    public GameObject highlightObject;

	public List<GameObject> tabButtons = new List<GameObject>();
   	public List<GameObject> tabs = new List<GameObject>();

    /// <summary>
    /// Returns 0 when no tab is active, so cycling then starts from the first tab.
    /// </summary>
    private int CurrentIndex
    {
        get
        {
            int index = 0;
            foreach (GameObject tabObject in this.tabs)
            {
                if (tabObject.activeSelf)
                {
                    return index;
                }
                index++;
            }
            return 0;
        }
    }
    // Use this for initialization
    void Start()
    {

    }

	// Update is called once per frame
	void Update ()
	{
        // While a control rebinding is in progress, this returns early, skipping tab input and the
        // highlight move.
        if (SimpleControlRemapping.isBindingTime > Time.time)
        {
            return;
        }
		// Blocked while the question window is open. The current tab is deactivated before the
		// next one opens, and the new index is stored in GameGuiController.lastOpenedTab. E.g.
		// with 3 tabs, Next from index 2 opens index 0.
		if (GameController.player.GetButtonUp ("NextTab")) {
            if (!QuestionCanvasWindow.instance.gameObject.activeSelf)
            {
				int index = this.CurrentIndex;
                this.tabs[index].SetActive(false);
				index++;
                if (index >= this.tabs.Count)
                {
					index = 0;
                }
                this.tabs[index].GetComponent<CanvasWindow>().OpenWindow();
				GameGuiController.lastOpenedTab = index;
            }
		}
		if (GameController.player.GetButtonUp ("PrevTab")) {
            if (!QuestionCanvasWindow.instance.gameObject.activeSelf)
            {
				int index = this.CurrentIndex;
                this.tabs[index].SetActive(false);
				index--;
                if (index <0)
                {
					// Prev from index 0 wraps to the last tab.
					index = this.tabs.Count-1;
                }
                this.tabs[index].GetComponent<CanvasWindow>().OpenWindow();
				GameGuiController.lastOpenedTab = index;
            }
		}

        if (this.highlightObject != null)
        {
            // tabButtons needs at least as many entries as tabs.
            this.highlightObject.transform.position = this.tabButtons[this.CurrentIndex].transform.position;
        }


    }
}
