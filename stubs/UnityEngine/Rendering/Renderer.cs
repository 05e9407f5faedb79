// Stand-in for UnityEngine.Renderer and its mesh, skinned and line kinds: they hold materials; nothing draws.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = new Material[0];
        bool instanced;

        public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set { shared = new[] { value }; instanced = false; } }

        // As in Unity, reading material(s) gives this renderer its own copies of the shared materials.
        public Material material { get => materials.Length > 0 ? shared[0] : null; set => sharedMaterial = value; }
        public Material[] materials
        {
            get
            {
                if (!instanced) { shared = Array.ConvertAll(shared, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }); instanced = true; }
                return (Material[])shared.Clone();
            }
            set { shared = (Material[])value.Clone(); instanced = true; }
        }

        /// <summary>
        /// A zero-size box at the transform's position, unlike Unity, where the bounds enclose the
        /// drawn geometry in world space.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public bool isVisible => enabled && gameObject.activeInHierarchy && Array.Exists(FindObjectsOfType<Camera>(), c => c.Sees(transform.position));
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public bool useWorldSpace = true;
        public float startWidth = 1f, endWidth = 1f;
        Vector3[] positions = new Vector3[0];

        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetVertexCount(int count) => Array.Resize(ref positions, count);
        public void SetPosition(int index, Vector3 position) => positions[index] = position;
    }
}
