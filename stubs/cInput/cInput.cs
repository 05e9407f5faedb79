// Stand-in for cInput: the key table (primary and secondary key per action, axes) and key changing.
using System;
using System.Collections.Generic;
using UnityEngine;

public class cInput : MonoBehaviour
{
    static readonly Dictionary<string, string[]> keys = new Dictionary<string, string[]>();
    static readonly Dictionary<string, (string negative, string positive, float gravity, float sensitivity)> axes = new Dictionary<string, (string, string, float, float)>();
    static readonly HashSet<string> forbidden = new HashSet<string>();
    public static bool allowDuplicates;
    static string changing;
    static int changingIndex;

    public static void SetKey(string action, string primary) => SetKey(action, primary, "");
    public static void SetKey(string action, string primary, string secondary) => keys[action] = new[] { primary ?? "", secondary ?? "" };
    public static void ForbidKey(string key) => forbidden.Add(key);
    public static void SetAxis(string axis, string negative, string positive) => axes[axis] = (negative, positive, 3f, 3f);
    public static void SetAxisGravity(string axis, float gravity) { var a = axes[axis]; a.gravity = gravity; axes[axis] = a; }
    public static void SetAxisSensitivity(string axis, float sensitivity) { var a = axes[axis]; a.sensitivity = sensitivity; axes[axis] = a; }

    public static string GetText(string action) => GetText(action, 1);
    // index 1: the primary key, 2: the secondary; "None" when none is set.
    public static string GetText(string action, int index)
    {
        string key = keys.TryGetValue(action, out string[] k) ? k[index == 2 ? 1 : 0] : "";
        return key == "" ? "None" : key;
    }

    // Waits for the next key pressed (not a forbidden one) and sets it as the action's primary (1) or secondary (2) key.
    public static void ChangeKey(string action, int index)
    {
        changing = action;
        changingIndex = index == 2 ? 1 : 0;
        if (FindObjectOfType<cInput>() == null) DontDestroyOnLoad(new GameObject("cInput").AddComponent<cInput>().gameObject);
    }

    void Update()
    {
        if (changing == null) return;
        foreach (KeyCode code in Enum.GetValues(typeof(KeyCode)))
        {
            string key = code.ToString();
            if (code == KeyCode.None || !Input.GetKeyDown(code) || forbidden.Contains(key)) continue;
            if (!allowDuplicates)
                foreach (string[] k in keys.Values) for (int i = 0; i < 2; i++) if (k[i] == key) k[i] = "";
            if (!keys.ContainsKey(changing)) keys[changing] = new[] { "", "" };
            keys[changing][changingIndex] = key;
            changing = null;
            return;
        }
    }
}
