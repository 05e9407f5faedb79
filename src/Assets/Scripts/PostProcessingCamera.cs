/*
 * Copies the MonoBehaviours from processingPrefab onto this camera's object at start and then
 * switches those copies on or off every frame. turnOn combines the optional settingsKey value, a
 * profile-selection requirement and a required scene name. A reflection helper copies public
 * fields into each new component. Start also applies fixed AmplifyBloom options when that effect
 * is on the object.
 */
using System.Collections.Generic;
using System.Reflection;
using Tenkoku.Effects;
using UnityEngine;

public class PostProcessingCamera : MonoBehaviour
{
    public GameObject processingPrefab;
    public string settingsKey;
    public bool onlyOnSelectingProfile;
    public string onlyInScene = string.Empty;

    private MonoBehaviour[] components;
    private List<MonoBehaviour> addedComponents;
    private Camera cameraBatch;
    /// <summary>
    /// Starts true because the copies begin enabled; it makes the switch below act only on a
    /// change.
    /// </summary>
    private bool wasOn = true;
    private Vector3 lastEuler;

    private void Start()
    {
        cameraBatch = GetComponent<Camera>();
        addedComponents = new List<MonoBehaviour>();

        if (processingPrefab != null)
        {
            MonoBehaviour[] coms = processingPrefab.GetComponents<MonoBehaviour>();

            foreach (MonoBehaviour com in coms)
            {
                if (com.GetType() != typeof(Camera))
                {
                    addedComponents.Add(CopyComponent(com, gameObject));
                }
            }
        }

        if (GetComponent<AmplifyBloom.AmplifyBloomEffect>() != null)
        {
            GetComponent<AmplifyBloom.AmplifyBloomEffect>().UpscaleQuality = AmplifyBloom.UpscaleQualityEnum.Natural;
            GetComponent<AmplifyBloom.AmplifyBloomEffect>().OverallIntensity = 0.5f;
            GetComponent<AmplifyBloom.AmplifyBloomEffect>().ApplyLensGlare = false;
            GetComponent<AmplifyBloom.AmplifyBloomEffect>().ApplyLensStardurst = false;
        }
    }

    private void Update()
    {
        // Nothing changes while the camera is missing or disabled.
        if (cameraBatch == null || !cameraBatch.enabled)
        {
            return;
        }

        bool turnOn = true;
        if (settingsKey != string.Empty)
        {
            turnOn = GameController.instance.settingValues[settingsKey].GetBool();
        }
        // E.g. settingsKey true and onlyOnSelectingProfile set while the state is not
        // SelectingProfile: turnOn is false.
        turnOn = turnOn && (!onlyOnSelectingProfile || GameStatesController.state == GameStatesController.States.SelectingProfile)
            && (onlyInScene == string.Empty || onlyInScene == Application.loadedLevelName);

        if (wasOn && !turnOn)
        {
            foreach (MonoBehaviour com in addedComponents)
            {
                // When switching off, the PostProcessingCamera, AmplifyColorBase and TenkokuSkyFog
                // copies stay enabled; switching on enables every copy.
                if (com is PostProcessingCamera || com is AmplifyColorBase || com is TenkokuSkyFog) { }
                else
                {
                    com.enabled = false;
                }
            }
            wasOn = false;
        }
        if (!wasOn)
        {
            if (turnOn)
            {
                foreach (MonoBehaviour com in addedComponents)
                {
                    com.enabled = true;
                }
                wasOn = true;
            }
        }

        // These two checks run every frame and disable every copy, those exceptions included,
        // whenever the profile or scene condition fails.
        if (onlyOnSelectingProfile)
        {
            if (GameStatesController.state != GameStatesController.States.SelectingProfile)
            {
                foreach (MonoBehaviour com in addedComponents)
                {
                    com.enabled = false;
                }
            }
        }

        if (onlyInScene != string.Empty && onlyInScene != Application.loadedLevelName)
        {
            foreach (MonoBehaviour com in addedComponents)
            {
                com.enabled = false;
            }
        }
    }

    private T CopyComponent<T>(T original, GameObject destination) where T : Component
    {
        System.Type type = original.GetType();
        Component copy = destination.AddComponent(type);
        // Only public fields are copied; properties and private serialized fields keep the new
        // component's defaults.
        System.Reflection.FieldInfo[] fields = type.GetFields();
        foreach (FieldInfo field in fields)
        {
            field.SetValue(copy, field.GetValue(original));
        }
        return copy as T;
    }
}
