/*
 * Shows the loading screen and moves between scenes. LoadScene fades the overlay in and picks a
 * random known tutorial. Once the fade completes, it either loads the scene directly or runs
 * LoadNewScene, which shows a progress percentage. On a new scene, Awake calls Hide and Update
 * fades the overlay out, clearing isLoading. The static fields carry the target scene, the fake
 * progress and the thief animation time across scene loads. A controller in the "loading" scene
 * starts loading staticNextScene immediately.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
public class LoadingController : MonoBehaviour
{
	public Text tutorialNameText;
	public Text tutorialDescText;
	public Text loadingProgress;
	public Image tutorialImage;
	CanvasGroup cGroup;
	bool isAsynchro;
	/// <summary>
	/// Static, so the fake progress carries over to the controller in the next scene.
	/// </summary>
	static float fakeLoadingCounter;
	#region Loading
	public bool isLoading=true;

	bool isVisible = true;
	float transparency = 1.0f;

	#endregion
	static string staticNextScene = string.Empty;
	string nextScene = string.Empty;
	void Awake ()
	{
		if (thiefAnimation != null) {
			thiefAnimation.Play ();
			// Resumes the thief animation at the time saved by the previous scene's controller, so
			// it does not restart.
			thiefAnimation [thiefAnimation.clip.name].time = animationTime;
		}
		isAsynchro = false;
		Time.timeScale = 1;
		isLoading = true;
		cGroup = GetComponent<CanvasGroup> ();
		loadingBackground.SetActive (true);
		if (SceneManager.GetActiveScene().name != "loading") {
			Hide ();	
		} else {
			StartCoroutine (LoadNewScene ());
		}
	}

	/// <summary>
	/// Marks the overlay as hidden at full opacity. Update then fades it out over 0.5 s once the
	/// level has run for 0.5 s.
	/// </summary>
	public void Hide ()
	{
		if (isVisible) {
			cGroup.alpha = 1;
			
			loadingBackground.SetActive (true);
			transparency = 1;
			isVisible = false;
		}
	}

	IEnumerator LoadNewScene ()
	{

		AsyncOperation async = Application.LoadLevelAsync (staticNextScene);

		// While the asynchronous operation to load the new scene is not yet complete, continue waiting until it's done.
		while (!async.isDone) {
			if (loadingProgress != null) {
				if (nextFakeLoadingCounter < Time.time) {
					fakeLoadingCounter++;
					nextFakeLoadingCounter = Time.time + Random.Range (3.5f, 7f);
				}
				// Adds one point every 3.5 to 7 s to the real progress and caps the result at 99.
				// For example, progress 0.9 with a counter of 3 shows "93%".
				float count = (async.progress * 100 + Mathf.Floor (fakeLoadingCounter));
				if (count >= 99) {
					count = 99;
				}
				loadingProgress.text = Mathf.RoundToInt (count).ToString () + "%";
			}
			yield return null;
		}
	}



	/// <summary>
	/// Shows a random known tutorial, or clears the texts and image when none is known. It does
	/// nothing when GameController.instance does not exist.
	/// </summary>
	private void RefreshTutorial ()
	{
		if (GameController.instance != null) {
			List<TutorialAsset> knownTuts = new List<TutorialAsset> ();
			foreach (TutorialAsset asset in GameController.instance.tutorialAssets) {
				if (asset.isKnown) {
					knownTuts.Add (asset);		
				}
			}
			if (knownTuts.Count > 0) {
				List<TutorialAsset> availableKnown = new List<TutorialAsset> ();
				foreach (TutorialAsset asset in GameController.instance.tutorialAssets) {
					if (asset.isKnown) {
						availableKnown.Add (asset);		
					}
				}
				TutorialAsset current = availableKnown [Random.Range (0, availableKnown.Count)];
				tutorialNameText.text = current.GetTutorialTitle ();
				tutorialDescText.text = current.GetTutorialDesc ();
				if (current.loadingSprite != null) {
					tutorialImage.enabled = true;
					tutorialImage.sprite = current.loadingSprite;
			
				} else {
					tutorialImage.enabled = false;
				}
			} else {
				tutorialNameText.text = string.Empty;
				tutorialDescText.text = string.Empty;
				tutorialImage.enabled = false;

			}
		}
	}

	float nextFakeLoadingCounter;
	float nextTutorialTime;

	public void LoadScene (string sceneName)
	{
		LoadScene (sceneName, false);
	}

	/// <summary>
	/// Ignored while the overlay is visible or fading in, so repeated calls in later frames do
	/// nothing. Only async loads store the scene in the static field.
	/// </summary>
	public void LoadScene (string sceneName, bool loadAsynch)
	{
		if (!isVisible) {
			fakeLoadingCounter = 0;
			nextFakeLoadingCounter = 0;
			if (PlayerController.instance != null) {
				if (PlayerController.instance.fpsObject != null) {
					PlayerController.instance.fpsObject.GetComponent<vp_SimpleCrosshair> ().enabled = false;
				}
			}
			nextTutorialTime = Time.time + 8f;
			isAsynchro = loadAsynch;
			if (isAsynchro) {
				staticNextScene = sceneName;
			}
			nextScene = sceneName;
			transparency = 0;
			isVisible = true;
			loadingBackground.SetActive (true);
			isLoading = true;
			RefreshTutorial ();
		}

	}

	[Space(15)]
	public GameObject loadingBackground;

	public Animation thiefAnimation;

	static float animationTime;

	bool asynchroIsLoading;

	void Update ()
	{
		if (thiefAnimation != null) {
			animationTime = thiefAnimation [thiefAnimation.clip.name].time;

		}
		// During an async load only the tutorial changes, every 8 s, and the fades are skipped.
		if (asynchroIsLoading) {
			if (isVisible) {
				if (nextTutorialTime < Time.time) {
					
					RefreshTutorial ();
					nextTutorialTime = Time.time + 8f;
				}
			}
			return;
		}
		if (Time.timeSinceLevelLoad > 0.5f) {
			if (SceneManager.GetActiveScene().name != "loading") {
				if (!isVisible) {
					if (transparency > 0) {
						cGroup.alpha = transparency;
					
						// Unscaled time keeps the fades running even when the time scale is 0. At
						// a rate of 2 per second, a full fade takes 0.5 s.
						transparency -= Time.unscaledDeltaTime * 2;
						if (transparency <= 0) {
							transparency = 0;
							loadingBackground.SetActive (false);
							isLoading = false;
						}
					}
				}
				if (nextScene != null && isVisible) {
					
					transparency += Time.unscaledDeltaTime * 2f;
					// When fully opaque, the scene is loaded in the way chosen in LoadScene.
					if (transparency >= 1) {
						if (isAsynchro) {
							asynchroIsLoading = true;
							StartCoroutine (LoadNewScene ());
						} else {
							SceneManager.LoadScene (nextScene);
						}
					}
					cGroup.alpha = transparency;
				}
			}
		}
	}

	private static LoadingController _instance = null;

	/// <summary>
	/// Found lazily with FindObjectOfType and cached. It is searched for again when the cached
	/// object has been destroyed.
	/// </summary>
	public static LoadingController instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType (typeof(LoadingController))as LoadingController;
			}
			return _instance;
		}
	}
}
