// Stand-in for Xamin's radial menu: opens and closes its segments; the mouse moved while open picks the segment.
using UnityEngine;

namespace Xamin
{
    public class CircleSelector : MonoBehaviour
    {
        public GameObject[] segments;  // clockwise from the top
        public bool IsOpened { get; private set; }
        public GameObject SelectedSegment { get; private set; }
        Vector2 pointer;

        void Start() { if (!IsOpened) Close(); }

        public void Open()
        {
            IsOpened = true;
            pointer = Vector2.zero;
            foreach (GameObject s in segments) s.SetActive(true);
            SelectedSegment = segments.Length > 0 ? segments[0] : null;
        }

        public void Close()
        {
            IsOpened = false;
            foreach (GameObject s in segments) s.SetActive(false);
        }

        // A closed wheel has no selection from the next frame (the game reads the selection right after Close).
        void Update()
        {
            if (!IsOpened) SelectedSegment = null;
            if (!IsOpened || segments.Length == 0) return;
            pointer += new Vector2(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"));
            if (pointer.magnitude > 1f) pointer = pointer.normalized;
            if (pointer.magnitude < 0.5f) return;
            float angle = (Mathf.Atan2(pointer.x, pointer.y) * Mathf.Rad2Deg + 360f + 180f / segments.Length) % 360f;
            SelectedSegment = segments[(int)(angle / (360f / segments.Length)) % segments.Length];
        }
    }
}
