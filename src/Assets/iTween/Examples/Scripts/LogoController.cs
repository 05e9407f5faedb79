/*
 * Shows the logo screen. Once the languages are loaded, it applies the saved language, or saves
 * the index of the current preferred one. After the loading overlay clears, any key or two seconds
 * enables enableOnLoad and loads nextScene, asynchronously for "mainmenu".
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using SmartLocalization;

public class LogoController : MonoBehaviour {
	public GameObject[] enableOnLoad;
	public string nextScene = "mainmenu";
	string[] languagesList;
	int currentLangIndex;

	private void Start() {
		SoLocalizationLoadAgent.LoadLanguagesAndCallBack (()=> {

			int langCount = SoLocalizationText.AllLanguages.Length;
			languagesList = SoLocalizationText.AllLanguages;
			// A saved index is looked up in GameController.languagesList. Otherwise the index of
			// the preferred language among all languages is saved.
			if (PlayerPrefs.HasKey ("gameLanguageNewJp")) {
				Debug.Log("was setting");
				SoLocalization.PreferredLanguage = GameController.languagesList [PlayerPrefs.GetInt ("gameLanguageNewJp")];
			} else {
				Debug.Log("not setting");
				for (int i = 0; i < languagesList.Length; i++) {
					if (languagesList [i] == SoLocalization.PreferredLanguage) {
						currentLangIndex = i;
						PlayerPrefs.SetInt ("gameLanguageNewJp", currentLangIndex);
						Debug.Log ("setting " + languagesList [i]);
					}
				}
			}
		});
	}

	// Update is called once per frame
	void Update () {
		// Both triggers can fire on the same frame and keep firing on later ones, but LoadScene
		// ignores calls once the overlay is visible.
		if (!LoadingController.instance.isLoading ) {
			if (Input.anyKeyDown) {
				foreach(GameObject go in enableOnLoad) {
					go.SetActive (true);
				}
				if (nextScene == "mainmenu") {
					LoadingController.instance.LoadScene (nextScene,true);
				} else {
					LoadingController.instance.LoadScene (nextScene);

				}
			}
			if(Time.timeSinceLevelLoad>2) {
				foreach(GameObject go in enableOnLoad) {
					go.SetActive (true);
				}
				if (nextScene == "mainmenu") {
					LoadingController.instance.LoadScene (nextScene,true);
				} else {
					LoadingController.instance.LoadScene (nextScene);

				}
			}
		}
	}


}
