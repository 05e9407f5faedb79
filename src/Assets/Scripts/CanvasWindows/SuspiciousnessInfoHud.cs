/*
 * Shows short suspicion messages as spawned child elements, reached through a singleton found once
 * with FindObjectOfType and then cached. A message whose text matches a still-living element is
 * ignored. A new message is dropped rather than queued if another was added less than one second
 * of game time earlier.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class SuspiciousnessInfoHud : MonoBehaviour
{
	private static SuspiciousnessInfoHud _instance;

	public static SuspiciousnessInfoHud instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType<SuspiciousnessInfoHud>();
			}
			return _instance;
		}
	}

	public GameObject textPrefab;

	public List<SuspiciousnessElement> messages = new List<SuspiciousnessElement>();

	private float nextAddTime;

    // Use this for initialization
    void Start()
    {

    }

	public void RaportSuspiciousness(string text)
	{
		bool exist = false;
		foreach(SuspiciousnessElement alreadyExist in messages)
		{
			if (alreadyExist != null)
			{
				if (alreadyExist.messageText.text == text)
				{
					exist = true;
					break;
				}
			}
		}

		if (!exist)
		{
			if (nextAddTime > Time.time)
			{
				return;
			}
			nextAddTime = Time.time+1;
			// Destroyed elements compare equal to null in Unity, so pruning them keeps the list
			// from growing and keeps the duplicate check to live messages.
			messages.RemoveAll(o => o == null);
			SuspiciousnessElement newMessage = Instantiate(textPrefab, transform.position, transform.rotation).GetComponent<SuspiciousnessElement>();
			newMessage.messageText.text = text;
			newMessage.transform.SetParent(transform);
			newMessage.transform.localScale = new Vector3(1, 1, 1);
			messages.Add(newMessage);
		}
	}
}
