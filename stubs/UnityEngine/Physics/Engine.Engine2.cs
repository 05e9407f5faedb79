// Stand-in for Unity's physics step in the player loop: bodies in flight, then trigger messages, once a frame.
namespace UnityEngine
{
    public static partial class Engine
    {
        static partial void StepPhysics()
        {
            Physics.MoveBodies();
            Physics.UpdateTriggers();
        }
    }
}
