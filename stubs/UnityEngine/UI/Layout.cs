// Stand-in for UnityEngine.UI scrolling and layout (ScrollRect, LayoutElement, ContentSizeFitter, LayoutRebuilder): values are held, nothing is laid out.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        public Scrollbar verticalScrollbar;
        float m_VerticalNormalizedPosition = 1f;

        // The scrollbar, when there is one, holds the position, as the scroll view and its bar move together.
        public float verticalNormalizedPosition
        {
            get { return verticalScrollbar != null ? verticalScrollbar.value : m_VerticalNormalizedPosition; }
            set { m_VerticalNormalizedPosition = value; if (verticalScrollbar != null) verticalScrollbar.value = value; }
        }
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredWidth = -1f;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, MinSize, PreferredSize }
        public FitMode horizontalFit;
    }

    public static class LayoutRebuilder
    {
        // Nothing is laid out here, so there is nothing to rebuild.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
