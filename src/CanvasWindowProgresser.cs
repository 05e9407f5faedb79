/*
 * Completes the current story step once the chosen kind of window is open. The auction and tools
 * shop windows are reached through their static instances, and the hints and jobs forum windows
 * through the game GUI controller. Nothing is checked while loading.
 */
using UnityEngine;

public class CanvasWindowProgresser : StoryProgresser
{
	public enum WindowType
	{
		Auction,
		Hint,
		Tools,
		Jobs
	}

	public WindowType windowType;

	/// <summary>
	/// Each branch checks that its singleton exists before reading activeSelf. Only activeSelf is
	/// tested, so a window that is active under an inactive parent still counts as open.
	/// </summary>
	protected override void StoryUpdate()
	{
		if(LoadingController.instance.isLoading)
			return;

		if(this.windowType == WindowType.Auction)
		{
			if(AuctionCanvasWindow.instance != null && AuctionCanvasWindow.instance.gameObject.activeSelf)
			{
				this.StoryDone();
			}
		}

		if(this.windowType == WindowType.Tools)
		{
			if(ToolsShopCanvasWindow.instance != null && ToolsShopCanvasWindow.instance.gameObject.activeSelf)
			{
				this.StoryDone();
			}
		}

		if(this.windowType == WindowType.Hint)
		{
			if(GameGuiController.instance != null && GameGuiController.instance.hintsForumWindow.gameObject.activeSelf)
			{
				this.StoryDone();
			}
		}

		if(this.windowType == WindowType.Jobs)
		{
			if(GameGuiController.instance != null && GameGuiController.instance.jobsForumWindow.gameObject.activeSelf)
			{
				this.StoryDone();
			}
		}
	}
}
