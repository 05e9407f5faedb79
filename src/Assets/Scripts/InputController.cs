/*
 * Registers bindings with cInput when the component awakes. Each serialized KeyBindingItem binds
 * an action to one or two keys and can forbid its primary key. Fixed axes are then built from
 * those action names, and some get their gravity and sensitivity tuned. GetButtonImage resolves a
 * sprite by name through the lazily found singleton.
 */
using System;


using UnityEngine;
using System.Collections.Generic;

public class InputController : MonoBehaviour {
    [Serializable]
    public class KeyBindingItem {
        public string action;
        public string key;
        public string secondaryKey;
        public bool forbit;
        public SoLocalizationText soFriendlyName;

        public string friendlyName {
            get {
                return string.Empty;
            }
        }
    }

    [Serializable]
    public struct NamedImage {
        public string name;
        public Sprite image;
    }

    private static InputController _instance;
    public NamedImage[] buttonImages;

    public static Sprite GetButtonImage(string function) {
        // This is a linear search where the first matching name wins, and it returns null when no
        // name matches.
        foreach(NamedImage n in instance.buttonImages) {
            if (n.name == function) {
                return n.image;
            }
        }
        return null;
    }

    public List<KeyBindingItem> keyBindings = new List<KeyBindingItem>();

    private void Awake () {
        DefineKeys();
    }

    private void DefineKeys () {
        foreach (KeyBindingItem k in keyBindings) {
            // A null secondaryKey does not equal string.Empty, so it takes the two-key branch.
            if (k.secondaryKey == string.Empty) {
                cInput.SetKey(k.action, k.key);
            } else {
                cInput.SetKey(k.action, k.key, k.secondaryKey);
            }

            if (k.forbit) {
                cInput.ForbidKey(k.key);
            }
        }
        cInput.allowDuplicates = true;

        // CHAIR movement
        cInput.SetAxis("Horizontal3","Left3","Right3");
        cInput.SetAxis("Horizontal", "Left", "Right");
        // Player controller movement
        cInput.SetAxis("HorizontalFPS", "LeftWalking", "RightWalking");
        // HorizontalFPS and Horizontal2 are both built from the same pair of walking actions.
        cInput.SetAxis("Horizontal2", "LeftWalking", "RightWalking");


        // Chair & Shop: [W] or [S]
        cInput.SetAxis("Vertical3","Down3","Up3");
        cInput.SetAxis("Vertical","Down","Up");
        // Player controller
        cInput.SetAxis("VerticalFPS","DownWalking","UpWalking");

        // Crouch
        cInput.SetAxis("Vertical2","Function1","Function2");

        // Acceleration
        cInput.SetAxisGravity("Vertical3", 22f);
        // The chair axes get 22 and plain Vertical and Horizontal get 10. Every other axis keeps
        // cInput's defaults.
        cInput.SetAxisSensitivity("Vertical3", 22f);

        cInput.SetAxisGravity("Horizontal3", 22f);
        cInput.SetAxisSensitivity("Horizontal3", 22f);

        cInput.SetAxisGravity("Vertical", 10f);
        cInput.SetAxisSensitivity("Vertical", 10f);

        cInput.SetAxisGravity("Horizontal", 10f);
        cInput.SetAxisSensitivity("Horizontal", 10f);
    }

    public static InputController instance {
        get {
            if (_instance == null) {
                // The scene search runs only until an instance is found, and the result is cached.
                // With no InputController in the scene this returns null, and GetButtonImage then
                // throws.
                _instance = FindObjectOfType<InputController>();
            }
            return _instance;
        }
    }
}
