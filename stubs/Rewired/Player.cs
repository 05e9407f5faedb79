// Stand-in for Rewired (Guavaman): the player input reader, answering from the host's actions and the keyboard map.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        public readonly ControllerHelper controllers = new ControllerHelper();
        internal Player() { }

        static IEnumerable<ActionElementMap> Bound(string a) => Maps.elements.Where(e => e.action.name == a);

        public bool GetButtonDown(string action) => ReInput.Down(action) || Bound(action).Any(e => Input.GetKeyDown(e.readKey));
        public bool GetButtonUp(string action) => ReInput.Up(action) || Bound(action).Any(e => Input.GetKeyUp(e.readKey));
        public bool GetButton(string action) => GetAxis(action) != 0f;
        public float GetAxisRaw(string action) => GetAxis(action);
        public float GetAxis(string action)
        {
            float v = ReInput.Axis(action) + (ReInput.Held(action) ? 1f : 0f);
            foreach (ActionElementMap e in Bound(action))
                if (Input.GetKey(e.readKey)) v += e.axisContribution == Pole.Positive ? 1f : -1f;
            return Mathf.Clamp(v, -1f, 1f);
        }

        public sealed class ControllerHelper
        {
            public readonly MapHelper maps = new MapHelper();
            static readonly Joystick pad = new Joystick();
            public int joystickCount => Joysticks.Count;
            public IList<Joystick> Joysticks => Maps.padPlugged ? new[] { pad } : new Joystick[0];

            public sealed class MapHelper
            {
                static IEnumerable<ActionElementMap> With(string a) => Maps.Elements.Where(e => e.action.name == a);
                static IEnumerable<ActionElementMap> With(ControllerType t, string a) => With(a).Where(e => e.controllerMap.controllerType == t);

                /// <summary>
                /// Returns the single pad map whatever joystick is passed, while Rewired returns
                /// the maps assigned to that joystick.
                /// </summary>
                public IEnumerable<ControllerMap> GetMaps(Joystick joystick) => new ControllerMap[] { Maps.padMap };
                public IEnumerable<ActionElementMap> AxisMapsWithAction(string action) => With(action).Where(e => e.isAxis);
                public IEnumerable<ActionElementMap> ButtonMapsWithAction(ControllerType type, string action) => With(type, action).Where(e => !e.isAxis);
                /// <summary>
                /// skipDisabledMaps is ignored here; Rewired leaves out disabled maps when it is
                /// true.
                /// </summary>
                public IEnumerable<ActionElementMap> ButtonMapsWithAction(ControllerType type, string action, bool skipDisabledMaps) => ButtonMapsWithAction(type, action);
                public ActionElementMap GetFirstButtonMapWithAction(string action) => With(action).FirstOrDefault(e => !e.isAxis);
                public ActionElementMap GetFirstButtonMapWithAction(ControllerType type, string action) => ButtonMapsWithAction(type, action).FirstOrDefault();
                public ActionElementMap GetFirstAxisMapWithAction(ControllerType type, string action) => With(type, action).FirstOrDefault(e => e.isAxis);
                public ActionElementMap GetFirstElementMapWithAction(string action) => With(action).FirstOrDefault();
                public ActionElementMap GetFirstElementMapWithAction(ControllerType type, string action) => With(type, action).FirstOrDefault();
            }
        }
    }

    public class Joystick { }
}
