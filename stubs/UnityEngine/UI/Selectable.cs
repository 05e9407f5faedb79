// Stand-in for UnityEngine.UI.Selectable: interactable state, selection through the EventSystem, colours and up/down/left/right navigation.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public static ColorBlock defaultColorBlock => new ColorBlock { normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f), disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f) };
    }

    [Serializable]
    public class Navigation
    {
        public enum Mode { Automatic, None, Horizontal, Vertical, Explicit }
        public Mode mode;
        public Selectable selectOnUp, selectOnDown, selectOnLeft, selectOnRight;
    }

    public class Selectable : UIBehaviour
    {
        static readonly List<Selectable> s_Selectables = new List<Selectable>();
        protected enum SelectionState { Normal, Highlighted, Pressed, Disabled }

        bool m_Interactable = true;
        public ColorBlock colors = ColorBlock.defaultColorBlock;
        public Navigation navigation = new Navigation();

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                m_Interactable = value;
                if (!value && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject) EventSystem.current.SetSelectedGameObject(null);
            }
        }

        protected SelectionState currentSelectionState =>
            !IsInteractable() ? SelectionState.Disabled :
            EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject ? SelectionState.Highlighted : SelectionState.Normal;

        // Interactable itself and no enclosing CanvasGroup locks it.
        public virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            // Walks every enclosing CanvasGroup, whereas Unity stops at a group set to ignore
            // parent groups.
            for (Transform t = transform; t != null; t = t.parent)
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>()) if (g.enabled && !g.interactable) return false;
            return true;
        }

        public virtual void Select()
        {
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject);
        }

        protected virtual void OnEnable() { s_Selectables.Add(this); }
        protected virtual void OnDisable() { s_Selectables.Remove(this); }

        public Selectable FindSelectableOnUp() => Find(navigation.selectOnUp, Navigation.Mode.Vertical, Vector3.up);
        public Selectable FindSelectableOnDown() => Find(navigation.selectOnDown, Navigation.Mode.Vertical, Vector3.down);
        public Selectable FindSelectableOnLeft() => Find(navigation.selectOnLeft, Navigation.Mode.Horizontal, Vector3.left);
        public Selectable FindSelectableOnRight() => Find(navigation.selectOnRight, Navigation.Mode.Horizontal, Vector3.right);

        Selectable Find(Selectable explicitTarget, Navigation.Mode axis, Vector3 localDir)
        {
            if (navigation.mode == Navigation.Mode.Explicit) return explicitTarget;
            if (navigation.mode != Navigation.Mode.Automatic && navigation.mode != axis) return null;
            // Else the interactable, navigable selectable ahead in that direction, nearest and most in line first.
            Vector3 dir = transform.rotation * localDir, pos = transform.position;
            Selectable best = null;
            float bestScore = 0f;
            foreach (Selectable s in s_Selectables)
            {
                if (s == this || !s.IsInteractable() || s.navigation.mode == Navigation.Mode.None) continue;
                // Measures between transform positions, unlike Unity, which measures from the edge
                // of this control's rect to the centre of each candidate's rect.
                Vector3 v = s.transform.position - pos;
                float dot = Vector3.Dot(dir, v);
                if (dot <= 0f) continue;
                float score = dot / v.sqrMagnitude;
                if (score > bestScore) { bestScore = score; best = s; }
            }
            return best;
        }
    }
}
