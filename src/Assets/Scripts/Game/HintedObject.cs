/*
 * Hint marker for an object tied to a house hint. Start schedules LateSpawnHint when the hint
 * asset is already known, and HouseController.Awake also calls LateSpawnHint directly. SpawnHint
 * does three things in order. When called from the GUI, it first reports story completion and
 * marks temporary humans. It then marks the hint discovered. Finally it creates at most one marker
 * prefab and links that marker back to this object and its house.
 */
using UnityEngine;

public class HintedObject : MonoBehaviour {

	public string hintText = "hint";
	public string iteractHintText = string.Empty;
	public bool isMarkable = true;
	public StoryAsset storyAssetToCompleteOnMark;
	public HouseHintAsset houseHintAsset;
	public bool showHint = false;
	public bool transformParented = false;
	public bool hintMarked = false;
	public bool parentItemsOnHit = false;
	public bool temporaryHint = false;
	public ItemAsset requiredItem;
	public SkillAsset requiredSkill;
	
	protected GameObject hintObject;
	public HouseController parentHouse;

	protected virtual void Start(){
		if(houseHintAsset!=null && houseHintAsset.isKnown) {
			// The delay is 1.0 plus 0.1–1, so the hint spawns between 1.1 and 2.0 seconds after
			// Start.
			Invoke ("LateSpawnHint", 1.0f + Random.Range (0.1f, 1f));
		}

		if(temporaryHint && GetComponent<HumanObject>() != null && GetComponentInParent<HumanAIObject>().parentHouse.houseAsset.IsTimeSectionKnown(WeatherController.hours)) {
			GetComponent<HumanObject>().isMarked = true;
			QuestHintHud.instance.RefreshList();
		}
	}

	public void LateSpawnHint() {
		if(houseHintAsset != null && houseHintAsset.isKnown) {
			SpawnHint(false);
		}
	}

	float spawnCooldown = 0f;
	public void SpawnHint(bool hasGuiShowHint) {
		if(hasGuiShowHint && storyAssetToCompleteOnMark) {
			GameController.instance.RaportStoryDone (storyAssetToCompleteOnMark);
		}

		if(temporaryHint) {
			if(hasGuiShowHint && temporaryHint && !GameController.isDoingTutorial) {
				if(GetComponent<HumanObject>() != null) {
					GetComponent<HumanObject>().SetMarked();
				}
			}
		}

		// && binds tighter than ||, so "Request && hasGuiShowHint" is one term. A Request hint
		// reached through the GUI returns here, as does a finished hint or one that spawns no
		// marker.
		if(houseHintAsset!=null && ( houseHintAsset.isDone || houseHintAsset.spawnsMarker == false || houseHintAsset.hintType == HouseHintAsset.HintTypes.Request && hasGuiShowHint == true ) ) {
			return;
		}

	
		// hintMarked is set on the first pass, so the Awake call and the delayed Invoke together
		// still discover and spawn only once.
		if(hintObject == null && !hintMarked && houseHintAsset != null && isMarkable) {
			houseHintAsset.Discover(hasGuiShowHint);
			hintMarked = true;
			if(houseHintAsset.showMarker) {
				if(houseHintAsset.hintType == HouseHintAsset.HintTypes.Request) {
					if(!houseHintAsset.isDone) {
						if(houseHintAsset.isStoryQuest){
							hintObject = Instantiate (PlayerController.instance.storyHintMarker, transform.position, transform.rotation);
						} else {
							hintObject = Instantiate (PlayerController.instance.requestHintMarker, transform.position, transform.rotation);
						}
					}
				} else {
					hintObject = Instantiate (PlayerController.instance.hintMarker, transform.position, transform.rotation);
				}

				hintObject.GetComponent<MarkerObject>().hintText = houseHintAsset.GetHintDescription();
				hintObject.GetComponent<MarkerObject>().parentHouse = parentHouse;
				hintObject.GetComponent<MarkerObject>().parentGameObject = gameObject;
				hintObject.GetComponent<MarkerObject>().destroyIfNoGameObject = true;
				if(transformParented) {
					hintObject.transform.parent = transform;
				}

				
			}
		}
	}

}
