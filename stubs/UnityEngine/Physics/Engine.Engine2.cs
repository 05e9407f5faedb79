// Stand-in for Unity's physics step in the player loop: trigger messages once a frame.
namespace UnityEngine
{
    public static partial class Engine
    {
        static partial void StepPhysics() => Physics.UpdateTriggers();
    }
}
