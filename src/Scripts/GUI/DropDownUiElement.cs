/*
 * Sets up one settings Dropdown according to which is* flag is ticked. Start fills its options and
 * selects the entry matching the stored GameController.settingValues, PlayerPrefs or current
 * screen size. OnValueChange writes the chosen index back, applies it to the engine or
 * localization, and calls SaveSettings. Every flag is checked on its own, so ticking more than one
 * appends several option lists to the same dropdown.
 */
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.UI;
using System.Collections.Generic;

public class DropDownUiElement : MonoBehaviour
{
	public bool isQualityLevels;
	public bool isResolution;
	public bool isLanguage;
    public bool isVsync;
    public bool isFPS;
	Dropdown dropDown;
	/// <summary>
	/// Index into Screen.resolutions of the current screen size.
	/// </summary>
	int selectedResolution;


	void Start()
	{
		dropDown = GetComponent<Dropdown>();

		if (isQualityLevels)
		{
            List<Dropdown.OptionData> menuOptions = new List<Dropdown.OptionData>();
			menuOptions.Add(new Dropdown.OptionData(TranslationController.Gt("Low")));
			menuOptions.Add(new Dropdown.OptionData(TranslationController.Gt("Medium")));
            menuOptions.Add(new Dropdown.OptionData(TranslationController.Gt("High")));
            dropDown.AddOptions(menuOptions);
			// Option indices 0–2 serve directly as the stored quality and, in OnValueChange, as
			// the QualitySettings level.
			dropDown.value = GameController.instance.settingValues["quality"].GetInt();

		}

        if (isFPS)
        {
            List<Dropdown.OptionData> menuOptions = new List<Dropdown.OptionData>();
            menuOptions.Add(new Dropdown.OptionData("30"));
            menuOptions.Add(new Dropdown.OptionData("60"));
            menuOptions.Add(new Dropdown.OptionData("80"));
            menuOptions.Add(new Dropdown.OptionData("120"));
            dropDown.AddOptions(menuOptions);

            // Maps stored rates 30, 60, 80 and 120 to indices 0–3; any other stored value leaves
            // the dropdown's selection unchanged.
            if (GameController.instance.settingValues["fps"].GetInt() == 30)
            {
                dropDown.value = 0;
            }
            if (GameController.instance.settingValues["fps"].GetInt() == 60)
            {
                dropDown.value = 1;
            }
            if (GameController.instance.settingValues["fps"].GetInt() == 80)
            {
                dropDown.value = 2;
            }
            if (GameController.instance.settingValues["fps"].GetInt() == 120)
            {
                dropDown.value = 3;
            }
        }


        if (isVsync)
        {
            List<Dropdown.OptionData> menuOptions = new List<Dropdown.OptionData>();
            menuOptions.Add(new Dropdown.OptionData("0"));
            menuOptions.Add(new Dropdown.OptionData("1"));
            menuOptions.Add(new Dropdown.OptionData("2"));
            dropDown.AddOptions(menuOptions);

            // The stored vsync value is the option index, and OnValueChange passes it straight to
            // vSyncCount.
            dropDown.value = GameController.instance.settingValues["vsync"].GetInt();

        }


        if (isResolution)
		{

			List<Dropdown.OptionData> menuOptions = new List<Dropdown.OptionData>();
            List<string> resolutions = new List<string>();

            selectedResolution = 0;

			for (int i = 0; i < Screen.resolutions.Length; i++)
			{

				// When several modes share the screen size, as with different refresh rates, the
				// last match wins; with no match, index 0 stays selected.
				if (Screen.width == Screen.resolutions[i].width && Screen.height == Screen.resolutions[i].height)
				{
					selectedResolution = i;
				}

                resolutions.Add(Screen.resolutions[i].width + "x" + Screen.resolutions[i].height);
				menuOptions.Add(new Dropdown.OptionData(Screen.resolutions[i].width + "x" + Screen.resolutions[i].height));
			}

            dropDown.AddOptions(menuOptions);

            dropDown.value = selectedResolution;
        }

		if (isLanguage)
		{
			int selectedLanguage = 0;

			List<Dropdown.OptionData> languages = new List<Dropdown.OptionData>();

			for (int i = 0; i < GameController.languagesList.Length; i++)
			{
				// Selects the index stored under PlayerPrefs "gameLanguageNewJp"; a missing or
				// out-of-range value falls back to 0.
				if (PlayerPrefs.GetInt("gameLanguageNewJp") == i)
				{
					selectedLanguage = i;
				}

				languages.Add(new Dropdown.OptionData(GameController.languagesList[i]));
			}

			dropDown.AddOptions(languages);
			dropDown.value = selectedLanguage;
		}

	}

	void OnEnable()
	{
		if (isQualityLevels)
		{
			
		}
	}

	public void OnValueChange(int newValue)
	{

		if (isQualityLevels)
		{
			GameController.instance.settingValues["quality"].SetInt(newValue);
			QualitySettings.SetQualityLevel(newValue);

            GameController.instance.SaveSettings();
        }

		if (isResolution)
		{
			// newValue indexes Screen.resolutions in the order Start listed them, and the current
			// fullscreen state is kept.
			Screen.SetResolution(Screen.resolutions[newValue].width, Screen.resolutions[newValue].height, Screen.fullScreen);

			GameController.instance.settingValues["resolution"].SetInt(newValue);

            GameController.instance.SaveSettings();
        }

		if (isLanguage)
		{
			GameController.instance.settingValues["gameLanguageNewJp"].SetInt(newValue);

			// SoLocalization receives the language name, not its index.
			SoLocalization.PreferredLanguage = GameController.languagesList[newValue];

            GameController.instance.SaveSettings();
            // Labels refresh half a second later; Invoke counts scaled time, so with
            // Time.timeScale at 0 the refresh waits until time runs again.
            Invoke("LateLanguageUpdate", 0.5f);
		}

        if (isVsync)
        {
            GameController.instance.settingValues["vsync"].SetInt(newValue);
            QualitySettings.vSyncCount = newValue;
            Debug.Log("vSync " + QualitySettings.vSyncCount);
            GameController.instance.SaveSettings();
        }

        if (isFPS)
        {

            // Reads dropDown.value, which equals newValue here, and maps indices 0–3 back to 30,
            // 60, 80 and 120 before applying the target frame rate.
            if (dropDown.value == 0)
            {
                GameController.instance.settingValues["fps"].SetInt(30);
            }
            if (dropDown.value == 1)
            {
                GameController.instance.settingValues["fps"].SetInt(60);
            }
            if (dropDown.value == 2)
            {
                GameController.instance.settingValues["fps"].SetInt(80);
            }
            if (dropDown.value == 3)
            {
                GameController.instance.settingValues["fps"].SetInt(120);
            }


            Application.targetFrameRate = GameController.instance.settingValues["fps"].GetInt();
            Debug.Log("fps " + Application.targetFrameRate);
            GameController.instance.SaveSettings();
        }



    }

    void LateLanguageUpdate()
	{
		// Refreshes every LocalizedUIText registered in GameController.localizedText so visible
		// labels pick up the new language.
		foreach (LocalizedUIText tLoc in GameController.instance.localizedText)
		{
			tLoc.Refresh();
		}
	}
}
