// Stand-in for Rewired (Guavaman): the input manager; the host presses, holds and moves its actions and plugs in a gamepad.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        // A host-set button is held from its down frame up to (not including) its up frame (-1: still held).
        static readonly Dictionary<string, (int down, int up)> buttons = new Dictionary<string, (int, int)>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly PlayerHelper players = new PlayerHelper();
        public static readonly MappingHelper mapping = new MappingHelper();

        // Host: press and release a button (down in the next frame, up in the one after).
        public static void Press(string action) { Check(action); buttons[action] = (Time.frameCount + 1, Time.frameCount + 2); }
        // Host: hold a button from the next frame, or release it in the next frame.
        public static void Hold(string action, bool held)
        {
            Check(action);
            if (held) buttons[action] = (Time.frameCount + 1, -1);
            else if (buttons.TryGetValue(action, out var b) && b.up < 0) buttons[action] = (b.down, Time.frameCount + 1);
        }
        // Host: set an axis (or a button's analog value) to a value, until set again.
        public static void SetAxis(string action, float value) { Check(action); axes[action] = value; }
        // Host: plug in one gamepad (its map joins the others).
        public static void PlugGamepad() => Maps.padPlugged = true;
        // Host: let go of everything and unplug the gamepad (for a fresh run after Engine.Reset).
        public static void Reset() { buttons.Clear(); axes.Clear(); Maps.padPlugged = false; }

        static void Check(string action)
        {
            if (mapping.Find(action) == null) throw new ArgumentException("Unknown Rewired action: " + action);
        }
        internal static bool Held(string a) => buttons.TryGetValue(a, out var b) && b.down <= Time.frameCount && (b.up < 0 || Time.frameCount < b.up);
        internal static bool Down(string a) => buttons.TryGetValue(a, out var b) && b.down == Time.frameCount;
        internal static bool Up(string a) => buttons.TryGetValue(a, out var b) && b.up == Time.frameCount;
        internal static float Axis(string a) => axes.TryGetValue(a, out float v) ? v : 0f;

        public sealed class PlayerHelper
        {
            readonly Player player0 = new Player();
            public Player GetPlayer(int playerId) => playerId == 0 ? player0 : null;
        }

        public sealed class MappingHelper
        {
            public InputAction GetAction(int actionId) => actionId >= 0 && actionId < Maps.actions.Length ? Maps.actions[actionId] : null;
            internal InputAction Find(string name) => Array.Find(Maps.actions, a => a.name == name);
        }
    }
}
