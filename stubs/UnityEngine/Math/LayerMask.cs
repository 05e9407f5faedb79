// Stand-in for UnityEngine.LayerMask: the project's layer table and layer bit masks.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct LayerMask
    {
        /// <summary>
        /// The layer names are fixed in this stub, unlike Unity, which reads them from the
        /// project's layer settings.
        /// </summary>
        internal static readonly string[] names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "Terrain", "House", "Doors", "Window", "LocalPlayer", "Driver", "Minigames", "",
            "", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
        };

        int m_Mask;

        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };

        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames) { int l = NameToLayer(n); if (l != -1) mask |= 1 << l; }
            return mask;
        }
    }
}
