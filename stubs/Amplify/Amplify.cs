// Stand-in for Amplify Bloom and Amplify Color (Amplify Creations): post effects that keep their settings; nothing draws.
using UnityEngine;

namespace AmplifyBloom
{
    public enum UpscaleQualityEnum { Realistic, Natural }

    public class AmplifyBloomEffect : MonoBehaviour
    {
        public UpscaleQualityEnum UpscaleQuality;
        public float OverallIntensity = 1f;
        public bool ApplyLensGlare = true;
        public bool ApplyLensStardurst = true;
    }
}

public class AmplifyColorBase : MonoBehaviour { }
