// Stand-in for UnityEngine.UI graphics (Graphic, Text, Image): they hold what they would draw; nothing is drawn.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        Color m_Color = Color.white;
        Material m_Material;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        static Material s_DefaultMaterial;
        // Without a material of its own a graphic uses the shared default UI material, as in Unity.
        public virtual Material material { get { return m_Material != null ? m_Material : s_DefaultMaterial ??= new Material(Shader.Find("UI/Default")); } set { m_Material = value; } }
        // Unity gives a graphic's object a RectTransform (it requires one).
        public RectTransform rectTransform => transform as RectTransform ?? gameObject.AddComponent<RectTransform>();
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        string m_Text = "";
        public FontStyle fontStyle;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public bool preserveAspect;
    }
}
