/*
 * Describes one auction: its type, price override, unlock level and conditions, and the items
 * sold, each with an optional source car and a durability.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AuctionAsset : ScriptableObject
{
	[Serializable]
	public class AuctionItem
	{
		public ItemAsset itemAsset;

		public StealableCarAsset partFromCar;

		public float durabiliy;
	}

	public bool onlyOnNewGamePlus;

	public bool isDone;

	public bool isFav;

	public int overwritePrice;

	public int unlocksOnLevel = 1;

	public AuctionTypeAsset auctionType;

	public List<int> eventMonths = new List<int>();

	public List<AuctionItem> items;

	public DialogAsset unlockAfterDialog;

	public StoryAsset unlockAfterStory;

	/// <summary>
	/// True when the current local month (1 to 12) is listed; an empty list never unlocks.
	/// </summary>
	public bool IsEventUnlocked()
	{
		foreach (int eventMonth in eventMonths)
		{
			if (eventMonth == DateTime.Now.Month)
			{
				return true;
			}
		}
		return false;
	}
}
