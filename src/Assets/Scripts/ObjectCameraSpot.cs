using UnityEngine;
using UnityEngine.UI;
using FullSerializer;
using HighlightingSystem;

public class ObjectCameraSpot : HighlightedObject {
	
	[SerializeField]
	MinigameMouseLook 	mouseLook;
	// Use this for initialization
	protected override void Start () {
		base.Start ();
		// The object found here replaces any value set in the inspector.
		mouseLook = FindObjectOfType<MinigameMouseLook> ();
	}
	
	// Update is called once per frame
	protected override void Update () {
		base.Update ();
	}

	public override void OnClick (params Vector3[] allVectors3) {
		// Callers must pass at least one vector; only the first is used.
		mouseLook.positionToGo = allVectors3 [0];
	}
}
