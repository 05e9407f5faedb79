// Stand-in for UnityEngine.RectTransform: a UI object's transform; the anchored position is its local position, the size is held.
namespace UnityEngine
{
    public partial class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition { get { return new Vector2(localPosition.x, localPosition.y); } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
    }
}
