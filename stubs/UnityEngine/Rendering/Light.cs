// Stand-in for UnityEngine.Light, ReflectionProbe, ParticleSystem, TextMesh and Halo: settings held, nothing drawn.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Light : Behaviour
    {
        public float range = 10f;
    }

    public class Halo : Behaviour { }

    public class ReflectionProbe : Behaviour
    {
        public ReflectionProbeMode mode = ReflectionProbeMode.Baked;
        public bool hdr = true;
        public float intensity = 1f, farClipPlane = 1000f;
        static int renders;

        // Rendering a probe is immediate here; the id is what Unity hands back for the request.
        public int RenderProbe() => ++renders;
    }

    public class ParticleSystem : Component
    {
        public float emissionRate = 10f;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.Rendering
{
    public enum ReflectionProbeMode { Baked = 0, Realtime = 1, Custom = 2 }
    public enum BlendMode { Zero = 0, One = 1, SrcAlpha = 5, OneMinusSrcAlpha = 10 }
}
