// Stand-in for Unity's Post-processing Stack v1 profile: each effect keeps its enabled switch; nothing is drawn.
using System;

namespace UnityEngine.PostProcessing
{
    [Serializable] public class PostProcessingModel { public bool enabled; }
    [Serializable] public class ScreenSpaceReflectionModel : PostProcessingModel { }
    [Serializable] public class AntialiasingModel : PostProcessingModel { }
    [Serializable] public class AmbientOcclusionModel : PostProcessingModel { }
    [Serializable] public class MotionBlurModel : PostProcessingModel { }
    [Serializable] public class BloomModel : PostProcessingModel { }
    [Serializable] public class ChromaticAberrationModel : PostProcessingModel { }

    public class PostProcessingProfile : ScriptableObject
    {
        public ScreenSpaceReflectionModel screenSpaceReflection = new ScreenSpaceReflectionModel();
        public AntialiasingModel antialiasing = new AntialiasingModel();
        public AmbientOcclusionModel ambientOcclusion = new AmbientOcclusionModel();
        public MotionBlurModel motionBlur = new MotionBlurModel();
        public BloomModel bloom = new BloomModel();
        public ChromaticAberrationModel chromaticAberration = new ChromaticAberrationModel();
    }
}
