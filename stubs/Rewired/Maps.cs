// Stand-in for Rewired (Guavaman): the controller maps (keyboard and mouse, a gamepad once plugged in), actions and their element maps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Rewired
{
    public enum ControllerType { Keyboard, Mouse, Joystick, Custom }
    public enum Pole { Positive, Negative }
    public enum ModifierKey { None, Control, Alt, Shift, Command }
    public enum InputActionType { Axis, Button }

    public class InputAction
    {
        public readonly int id;
        public readonly string name;
        public readonly InputActionType type;
        /// <summary>
        /// The descriptive name is just the action's name, and the positive and negative names are
        /// empty, while Rewired returns the descriptive names set for the action in its Input
        /// Manager.
        /// </summary>
        public string descriptiveName => name;
        public string positiveDescriptiveName => "";
        public string negativeDescriptiveName => "";
        internal InputAction(int id, string name, InputActionType type) { this.id = id; this.name = name; this.type = type; }
    }

    public class ControllerMap
    {
        public readonly ControllerType controllerType;
        internal ControllerMap(ControllerType type) { controllerType = type; }
        public IEnumerable<ActionElementMap> ButtonMaps => Maps.Elements.Where(e => e.controllerMap == this && !e.isAxis);
        public IEnumerable<ActionElementMap> AxisMaps => Maps.Elements.Where(e => e.controllerMap == this && e.isAxis);
    }

    public class JoystickMap : ControllerMap { internal JoystickMap() : base(ControllerType.Joystick) { } }

    public class ActionElementMap
    {
        public readonly ControllerMap controllerMap;
        public readonly string elementIdentifierName;
        public readonly Pole axisContribution;
        public readonly KeyCode keyCode;
        internal readonly InputAction action;
        internal readonly bool isAxis;
        internal readonly KeyCode readKey;
        public int actionId => action.id;
        /// <summary>
        /// No binding here has modifier keys: all three are always ModifierKey.None, whereas
        /// Rewired reports the modifiers set on a keyboard binding.
        /// </summary>
        public ModifierKey modifierKey1 => ModifierKey.None;
        public ModifierKey modifierKey2 => ModifierKey.None;
        public ModifierKey modifierKey3 => ModifierKey.None;

        internal ActionElementMap(ControllerMap map, InputAction action, string element, KeyCode readKey, Pole pole, bool isAxis)
        {
            controllerMap = map; this.action = action; elementIdentifierName = element; this.readKey = readKey; axisContribution = pole; this.isAxis = isAxis;
            keyCode = map.controllerType == ControllerType.Keyboard ? readKey : KeyCode.None;
        }
    }

    // The default layouts. Keyboard and mouse: action, then its keys ("+"/"-" give the axis side; "~" marks an axis action).
    // Gamepad (an Xbox pad): action, then its element ("~" marks an axis element); its maps come first once plugged in.
    static class Maps
    {
        /// <summary>
        /// These layouts are fixed in code, while Rewired builds its maps from those configured in
        /// its Input Manager.
        /// </summary>
        const string Table = "Up:W|Down:S|Left:A|Right:D|~Move Horizontal:D+,A-|~Move Vertical:W+,S-|~Look Horizontal:|~Look Vertical:|" +
            "Accelerate:W|Reverse:S|SpecialFunction:Space|FunctionE:E|FunctionC:C|FunctionESC:Escape|FunctionShift:LeftShift|" +
            "FunctionTAB:Tab|Function0:R|Function1:Mouse0|Function2:Mouse1|Function3:Q|Flashlight:F|Nightvision:N|Tutorial:T|" +
            "NextTab:PageDown|PrevTab:PageUp|ScrollUp:Wheel+|ScrollDown:Wheel-";
        const string PadTable = "Up:D-Pad Up|Down:D-Pad Down|Left:D-Pad Left|Right:D-Pad Right|Move Horizontal:~Left Stick X|" +
            "Move Vertical:~Left Stick Y|Look Horizontal:~Right Stick X|Look Vertical:~Right Stick Y|Accelerate:~Right Trigger|" +
            "Reverse:~Left Trigger|SpecialFunction:A|FunctionE:X|FunctionC:B|FunctionESC:Start|FunctionShift:Left Stick Button|" +
            "FunctionTAB:Y|Function0:Back|Function1:~Right Trigger|Function2:~Left Trigger|Function3:Right Stick Button|" +
            "NextTab:Right Shoulder|PrevTab:Left Shoulder|ScrollUp:Right Shoulder|ScrollDown:Left Shoulder";
        internal static readonly ControllerMap[] maps = { new ControllerMap(ControllerType.Keyboard), new ControllerMap(ControllerType.Mouse) };
        internal static readonly JoystickMap padMap = new JoystickMap();
        internal static readonly List<ActionElementMap> elements = new List<ActionElementMap>();
        internal static readonly InputAction[] actions = Table.Split('|').Select(Parse).ToArray();
        static readonly ActionElementMap[] padElements = PadTable.Split('|').Select(ParsePad).ToArray();
        internal static bool padPlugged;

        // Every element map: the gamepad's first while it is plugged in.
        internal static IEnumerable<ActionElementMap> Elements => padPlugged ? padElements.Concat(elements) : elements;

        /// <summary>
        /// Action ids count up from 0 in table order, so Up is 0, Down is 1 and ScrollDown is 26;
        /// Rewired takes action ids from its Input Manager setup.
        /// </summary>
        static int count;
        static InputAction Parse(string row)
        {
            string[] p = row.Split(':');
            var action = new InputAction(count++, p[0].TrimStart('~'), p[0][0] == '~' ? InputActionType.Axis : InputActionType.Button);
            foreach (string b in p[1].Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                Pole pole = b.EndsWith("-") ? Pole.Negative : Pole.Positive;
                string key = b.TrimEnd('+', '-');
                if (key == "Wheel") { elements.Add(new ActionElementMap(maps[1], action, "Mouse Wheel", KeyCode.None, pole, true)); continue; }
                KeyCode code = Enum.Parse<KeyCode>(key);
                if (code >= KeyCode.Mouse0) elements.Add(new ActionElementMap(maps[1], action, code == KeyCode.Mouse0 ? "Left Mouse Button" : "Right Mouse Button", code, pole, false));
                else elements.Add(new ActionElementMap(maps[0], action, Regex.Replace(key, "(?<=[a-z])(?=[A-Z])", " "), code, pole, false));
            }
            return action;
        }

        static ActionElementMap ParsePad(string row)
        {
            string[] p = row.Split(':');
            return new ActionElementMap(padMap, Array.Find(actions, a => a.name == p[0]), p[1].TrimStart('~'), KeyCode.None, Pole.Positive, p[1][0] == '~');
        }
    }
}
