/*
 * Drives a stealable item in the level. Awake and Start decide whether the item exists in this
 * playthrough: it may be hidden outside New Game Plus, swapped for a random alternative prefab, or
 * parked until its hint is known. Initialize then registers the item with the save system and
 * loads its saved state. Each frame, Update runs the emission blink that StartBlink triggers, the
 * proximity highlight and the hiding of meshes near the stealing player, while LateUpdate keeps a
 * hint marker over it. OnTaken and PlayTakeSound handle the effects of stealing, and
 * OnCollisionEnter handles impact sounds and damage.
 */
using UnityEngine;
using System.Collections.Generic;
using HighlightingSystem;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class ItemObject:MonoBehaviour
{
	public AchievementAsset brickAchievement;
	public GameObject stealSoundParticle;
	public bool tempBigItem;
	public GameObject collisionSoundParticle;
	public bool isRadioKey;
	public HouseHintAsset houseHintAsset;
	public enum BigItemSubSlotType
	{
		Flat,Thick,All
	};
	public ItemAsset itemAsset;
	public bool spawnRandomNGPrefab = true;
	public List<GameObject> alternativeNGPlusObjects = new List<GameObject>();
	public string parentName;
	/// <summary>
	/// Only read from here when the asset marks the item as big, or when tempBigItem is set.
	/// </summary>
	public BigItemSubSlotType bigItemType = BigItemSubSlotType.Thick;
	public HouseController parentHouse;
	/// <summary>
	/// Time after which Update removes the highlighter. StartHighlight pushes it 0.3 s ahead on
	/// each call.
	/// </summary>
	float disableHighlightTime;
	protected Highlighter highlighter;
	public bool isCash;
	public bool instantFinishRequest;
	public int cashValue;
	public HouseHintAsset unlocksHint;
	/// <summary>
	/// The hint marker this item spawned. While it is not null, SpawnMarker will not create another
	/// one.
	/// </summary>
	GameObject markerObject;
	/// <summary>
	/// Position where the take and put-to-bag sounds and the HUD indicator are spawned.
	/// </summary>
	public Vector3 stolenPosition;
	public GameObject stealingPlayer;
	public string stealableCarName = string.Empty;
	[HideInInspector]
	public bool isSpawnedOnScene = true;
	public MeshRenderer mesh;
	public MeshRenderer[] meshes;
	public GameObject furnitureParent;
	public string furnitureParentId;
	/// <summary>
	/// The first renderer's original emission map, kept so Update can restore it after a blink
	/// clears it.
	/// </summary>
	Texture emTex;
	public BoxCollider triggerCollider;
	public float durability = 100.0f;
	/// <summary>
	/// Blink state. endBlinkTime is when the current blink ends, blinkOn marks that the emission
	/// must be reset once it ends, and randomBlinkOffset shifts this item's blink cycle.
	/// </summary>
	float endBlinkTime;
	bool blinkOn;
	float blinkValue;
	float randomBlinkOffset;
	void Awake ()
	{
		// Items flagged for New Game Plus only are switched off in a normal game before any other
		// setup.
		if (!GameController.isNewGamePlus && itemAsset.onlyOnNGPlus) {
			gameObject.SetActive (false);
		}
		mesh = GetComponentInChildren<MeshRenderer> ();
		meshes = GetComponentsInChildren<MeshRenderer> ();

		if (mesh != null) {
			// Accessing renderer.material gives this object its own material instance, so the
			// blink changes below never affect other objects that share the asset.
			emTex = mesh.material.GetTexture ("_EmissionMap");
		}
		if (itemAsset != null)
			if (itemAsset.isWallPlaceble) {
				if (GetComponent<Rigidbody> () != null) {
					GetComponent<Rigidbody> ().isKinematic = true;
					GetComponent<Rigidbody> ().useGravity = false;
				}
			}
		// Collision sounds are suppressed for the first 0.1 s, which covers the item settling when
		// it spawns.
		timeOut = Time.time + 0.1f;
	}
	bool wasLateStart;
	/// <summary>
	/// Adds a BigItemCollision once for big items, wires it to the vp_ThiefGrab on the same object
	/// and leaves it disabled. A second call does nothing because the component already exists.
	/// </summary>
	public void SpawnBigItemCollision ()
	{
		if (itemAsset != null)
			if (itemAsset.isBigItem || GetComponent<ItemObject> ().tempBigItem) {
				if (GetComponent<BigItemCollision> () == null) {
					
					gameObject.AddComponent<BigItemCollision> ();
					GetComponent<BigItemCollision> ().thiefGrab = GetComponent<vp_ThiefGrab> ();
					GetComponent<BigItemCollision> ().enabled = false;
				}

			}
	}

	/// <summary>
	/// Finds the StealableCarAsset whose asset name equals stealableCarName and returns its display
	/// name with a leading space, ready to append. It returns an empty string when no name is set
	/// or no car matches.
	/// </summary>
	public string GetCarName ()
	{
		if (stealableCarName != string.Empty) {
			foreach (StealableCarAsset car in GameController.instance.stealableCarsList) {
				if (car.name == stealableCarName) {
					return " " + car.GetCarName ();
				}
			}
		
		}
		return string.Empty;
	}

	/// <summary>
	/// Repeated calls trigger a 0.33 s blink now and then. Mathf.PingPong over length 5 runs from 0
	/// up to 5 and back every 10 s. With threshold 3 it is above the threshold 40% of the time, and
	/// a blink needs at least 4 s since the last one ended. At night with the flashlight on, the
	/// threshold is 1 (80% of the time) and the cooldown is 2 s.
	/// </summary>
	public void StartBlink ()
	{
		float blinkThreshold = 3;
		float blinkCooldown = 4;
		if (PlayerController.instance.flashLightOn && (WeatherController.hours <= WeatherController.instance.dayHourStart || WeatherController.hours >= WeatherController.instance.dayHourEnd)) {
			blinkThreshold = 1;
			blinkCooldown = 2;
		}

		if (Mathf.PingPong (Time.time + randomBlinkOffset, 5) > blinkThreshold && endBlinkTime + blinkCooldown < Time.time) {
			endBlinkTime = Time.time + 0.33f;

			if (mesh != null) {
				// Enabling the emission keyword makes the shader use the _EmissionColor that
				// Update animates.
				mesh.material.EnableKeyword ("_EMISSION");

			}
			foreach (MeshRenderer mesh in meshes) {
				mesh.material.EnableKeyword ("_EMISSION");
			}
			blinkOn = true;
		}
	}

	/// <summary>
	/// Adds a Highlighter only when none exists, so the colour is taken from the first call. Each
	/// call keeps the highlight alive for another 0.3 s, and Update destroys it once calls stop.
	/// </summary>
	public void StartHighlight (Color hColor)
	{
		
		if (highlighter == null) {
			highlighter = gameObject.AddComponent<Highlighter> ();
			highlighter.ConstantOnImmediate (hColor);

		}
		disableHighlightTime = Time.time + 0.3f;
	}

	public void StartHighlight ()
	{
		StartHighlight (new Color (0, 1, 0));
	}

	/// <summary>
	/// Runs when the item goes into the bag. It removes the hint marker, plays the bag sound and,
	/// for requests marked as finishing instantly, completes the hint right away.
	/// </summary>
	public virtual void OnTaken ()
	{
		if (markerObject != null) {
			Destroy (markerObject);
		}
		Instantiate (GameController.instance.defaultPutToBagSound, stolenPosition, transform.rotation);

		if (instantFinishRequest && houseHintAsset != null) {
			houseHintAsset.SetToDone ();
		}
	}





	/// <summary>
	/// Spawns the item's own steal sound, or the default one, and attaches a HUD indicator to it
	/// that shows the name and weight, for example "Vase( 3Ld)".
	/// </summary>
	public void PlayTakeSound ()
	{
		GameObject particle = null;

		if (stealSoundParticle != null) {
			particle = Instantiate (stealSoundParticle, stolenPosition, transform.rotation);
		} else {
			particle = Instantiate (GameController.instance.defaultStealSound, stolenPosition, transform.rotation);
		}
		Indicator ind = IndicatorsHud.instance.AddIndicator (particle, IndicatorsHud.IndicatorType.Item);
		ind.GetComponentInChildren<Text> ().text = itemAsset.GetItemName () + "( " + itemAsset.weight.ToString () + "Ld)";
	}

	/// <summary>
	/// Must run after the item is known to be active. The random offset of 0 to 5 s keeps items
	/// from blinking in step. The object is reported for saving before its saved state is loaded,
	/// and only scene-placed items load that state.
	/// </summary>
	public void Initialize ()
	{
		if (name == "PaintingCottage final story replica") {
			Debug.Log ("Replica 1");
		}
		randomBlinkOffset = Random.Range (0f, 5f);
		if (isRadioKey) {
			PlayerController.instance.keysOnScene.Add (this);
		}
		if (GetComponent<UniqueId> () != null) {					
			SaveController.RaportSceneObjectForSave (this, GetComponent<UniqueId> ().uniqueId, stealableCarName);

		} 
		if (isSpawnedOnScene && GetComponent<UniqueId> () != null) {					
			SaveController.LoadSceneObject (this, GetComponent<UniqueId> ().uniqueId);

		}
		if (name == "PaintingCottage final story replica") {
			Debug.Log ("Replica 2");
		}

	}

	void Start ()
	{

		// On New Game Plus, a scene item with alternatives first loads its saved state. It then
		// draws an index from -1 to Count-1, because the upper bound of the int overload is
		// exclusive. With 2 alternatives, -1, 0 and 1 each come up a third of the time, and -1
		// keeps this object.
		if (GameController.isNewGamePlus && alternativeNGPlusObjects.Count > 0 && spawnRandomNGPrefab && isSpawnedOnScene) {
			SaveController.LoadSceneObject (this, GetComponent<UniqueId> ().uniqueId);
			int index = Random.Range (-1, alternativeNGPlusObjects.Count);
			if (index > -1) {
				GameObject go = Instantiate (alternativeNGPlusObjects [index], transform.position, transform.rotation, transform.parent);
				// The replacement must not reroll in its own Start. It inherits the house, the
				// parent name and the unique id so its save data lines up with this object.
				go.GetComponent<ItemObject> ().spawnRandomNGPrefab = false;
				go.GetComponent<ItemObject> ().parentHouse = parentHouse;
				go.GetComponent<ItemObject> ().parentName = parentName;

				go.GetComponent<UniqueId> ().uniqueId = GetComponent<UniqueId> ().uniqueId;
				// The return after destroying this object keeps Initialize from running on it.
				DestroyImmediate (gameObject);
				return;
			}
		}
		if (name == "PaintingCottage final story replica") {
			Debug.Log ("Replica 0");
		}
		// Doable requests, and story hints, that the player does not know yet are deactivated and
		// kept in the player's disabled list. They skip Initialize until they are enabled again.
		if (houseHintAsset != null && houseHintAsset.isDoable && houseHintAsset.hintType == HouseHintAsset.HintTypes.Request && !houseHintAsset.isKnown) {
			gameObject.SetActive (false);
			PlayerController.instance.disabledItems.Add (this);
			return;
		}
		if (houseHintAsset != null && houseHintAsset.isStoryQuest && houseHintAsset.isDoable && houseHintAsset.hintType == HouseHintAsset.HintTypes.Hint && !houseHintAsset.isKnown) {
			gameObject.SetActive (false);
			PlayerController.instance.disabledItems.Add (this);
			return;
		}
		Initialize ();
	}
	float timeOut;

	/// <summary>
	/// The listed scenes never show markers. Elsewhere one marker is created while the hint is
	/// known and not done: a story or request marker for requests, or the general hint marker for
	/// other types. The marker gets the hint text and a link to this item so it can remove itself
	/// when the item is gone.
	/// </summary>
	public void SpawnMarker ()
	{
		if (SceneManager.GetActiveScene().name == "house") {
			return;
		}
		if (SceneManager.GetActiveScene().name == "pawn") {
			return;
		}
		if (SceneManager.GetActiveScene().name == "junkyard_done") {
			return;
		}
		if (SceneManager.GetActiveScene().name == "hideout_scene") {
			return;
		}
		if (houseHintAsset != null && houseHintAsset.isKnown && markerObject == null && !houseHintAsset.isDone) {
			if (houseHintAsset.hintType == HouseHintAsset.HintTypes.Request) {
				if (houseHintAsset.isStoryQuest) {
					markerObject = Instantiate (PlayerController.instance.storyHintMarker, transform.position, transform.rotation);
				} else {
					markerObject = Instantiate (PlayerController.instance.requestHintMarker, transform.position, transform.rotation);

				}
			} else {
				markerObject = Instantiate (PlayerController.instance.hintMarker, transform.position, transform.rotation);
			}
			markerObject.GetComponent<MarkerObject> ().hintText = houseHintAsset.GetHintDescription ();
			markerObject.GetComponent<MarkerObject> ().parentGameObject = gameObject;
			markerObject.GetComponent<MarkerObject> ().parentHouse = parentHouse;
			markerObject.GetComponent<MarkerObject> ().destroyIfNoGameObject = true;
		}
	}

	protected virtual void LateUpdate ()
	{
		// Called every frame, but the markerObject check means only one marker exists at a time.
		SpawnMarker ();
	}

	void OnEnable ()
	{
		
		RaycastHit hit;
		// Casts 0.2 m down from 1 cm above the item. A non-big item resting on a door, or on a
		// child of a door, is parented to that door so it moves with it.
		if (Physics.Raycast (new Ray (transform.position + new Vector3 (0, 0.01f, 0), Vector3.down), out hit, 0.2f)) {
			if (hit.collider.gameObject.GetComponent<DoorObject> () != null && !itemAsset.isBigItem) {
				transform.parent = hit.collider.gameObject.transform;
			} else if (hit.collider.gameObject.transform.parent != null && hit.collider.gameObject.transform.parent.GetComponent<DoorObject> () != null && !itemAsset.isBigItem) {
				transform.parent = hit.collider.gameObject.transform.parent;
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		
		if (endBlinkTime > Time.time) {
			
			float blinkValue = 0;
			// Time remaining in the blink, at most 0.33 s, so the brightness falls linearly from
			// about 0.33 to 0 before gamma conversion.
			blinkValue = Mathf.PingPong ((endBlinkTime - Time.time) * 1.0f, 1.0f);
			Color baseColor = new Color (1, 1, 1);

			// During daytime hours the blink uses a dimmer grey (0.7) instead of white.
			if (WeatherController.hours > WeatherController.instance.dayHourStart && WeatherController.hours < WeatherController.instance.dayHourEnd) {
				baseColor = new Color (0.7f, 0.7f, 0.7f);
			}
			Color finalColor = baseColor * Mathf.LinearToGammaSpace (blinkValue);

			if (mesh != null) {
				mesh.material.SetColor ("_EmissionColor", finalColor);
				// The emission map is cleared while blinking so the colour applies evenly. The
				// cached map is put back once the blink ends.
				mesh.material.SetTexture ("_EmissionMap", null);
			}
			foreach (MeshRenderer renderer in meshes) {
				renderer.material.SetColor ("_EmissionColor", finalColor);
				renderer.material.SetTexture ("_EmissionMap", null);
			}

		} else if (blinkOn) {
			blinkOn = false;

			if (mesh != null) {
				mesh.material.SetColor ("_EmissionColor", new Color (0, 0, 0));
				mesh.material.SetTexture ("_EmissionMap", emTex);
			}
			foreach (MeshRenderer renderer in meshes) {
				renderer.material.SetColor ("_EmissionColor", new Color (0, 0, 0));
				renderer.material.SetTexture ("_EmissionMap", emTex);
			}

		}
		if (stealingPlayer != null) {
			// When the stealing player comes within 0.52 units, all child meshes are hidden.
			if (Mathf.Abs ((stealingPlayer.transform.position - transform.position).magnitude) < 0.52f) {
				MeshRenderer[] renderers = GetComponentsInChildren<MeshRenderer> ();
				foreach (MeshRenderer rend in renderers) {
					rend.enabled = false;
				}
				foreach (MeshRenderer rend in renderers) {
					rend.enabled = false;
				}
			}
		}
		// Known, unfinished hint items glow light blue while the player is within 5 units. The
		// highlight has to be refreshed every frame because it lapses after 0.3 s.
		if (houseHintAsset != null && houseHintAsset.isKnown && !houseHintAsset.isDone && Vector3.Distance (transform.position, PlayerController.instance.GetPlayerPosition ()) < 5) {
			StartHighlight (new Color (0.5f, 0.9f, 1f));
		}

		if (!wasLateStart) {
			wasLateStart = true;
			if (name == "PaintingCottage final story replica") {
				Debug.Log ("Replica loop" + Time.timeSinceLevelLoad);
			}
		}
		// Removes the highlighter once StartHighlight has not been called for 0.3 s.
		if (highlighter != null && disableHighlightTime < Time.time) {
			highlighter.ConstantOffImmediate ();
			Destroy (highlighter);
		}


	}

	void OnCollisionEnter (Collision col)
	{
		HintedObject hO = col.collider.GetComponent<HintedObject> ();
		// Items hitting a HintedObject that asks for it become its children.
		if (hO != null && hO.parentItemsOnHit) {
			transform.parent = hO.gameObject.transform;
		}
		if (collisionSoundParticle != null) {
			if (timeOut < Time.time) {
				// A hit faster than 5 by a non-kinematic item plays the sound, starts a 0.5 s
				// cooldown, sends Damage(100) to whatever was hit and counts progress toward the
				// brick achievement when that is a window.
				if (Mathf.Abs (col.relativeVelocity.magnitude) > 5 && GetComponent<Rigidbody> () != null && !GetComponent<Rigidbody> ().isKinematic) {
					Instantiate (collisionSoundParticle, transform.position, transform.rotation);
					timeOut = Time.time + 0.5f;
					col.gameObject.gameObject.SendMessage ("Damage", 100f, SendMessageOptions.DontRequireReceiver);
					if (col.gameObject.GetComponent<DoorObject> () != null && col.gameObject.GetComponent<DoorObject> ().doorLockType == DoorObject.DoorLockTypes.Window) {
						brickAchievement.RaportProgress (1f);
					}
				}
			}
		}
	}
}
