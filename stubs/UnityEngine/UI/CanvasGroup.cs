// Stand-in for UnityEngine.CanvasGroup: fades and locks a UI subtree; alpha and the flags are held, interactable is honoured by Selectable.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }
}
