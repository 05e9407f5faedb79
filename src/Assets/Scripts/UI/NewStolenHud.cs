/*
 * Queues text from other scripts and shows it one message at a time, at most once per second, by
 * spawning the prefab as a child. Messages leave the queue in the order they were added.
 */
using UnityEngine;
using System.Collections.Generic;

public class NewStolenHud : MonoBehaviour
{
	public GameObject textPrefab;

	private static NewStolenHud _instance;

	public List<string> messages = new List<string>();
	private float nextAddTime ;

	public static NewStolenHud instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<NewStolenHud> ();
			}
			return _instance;
		}
	}

	void Update(){
		if(messages.Count < 1){
			return;
		}
		if(nextAddTime > Time.time){
			return;
		}

		// Three messages queued at time 10 appear at 10, 11 and 12; the first waits for nothing
		// because nextAddTime starts at 0.
		nextAddTime = Time.time + 1;

		SuspiciousnessElement element = Instantiate(textPrefab, transform.position, transform.rotation).GetComponent<SuspiciousnessElement>();
		element.messageText.text = messages[0];
		element.transform.SetParent(transform);
		element.transform.localScale = new Vector3(1, 1, 1);
		messages.RemoveAt(0);
	}

	// Called by other scripts
	public void RaportNewItem(string text){
		this.messages.Add(text);
	}

}
