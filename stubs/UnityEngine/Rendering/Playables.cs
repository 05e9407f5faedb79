// Stand-in for the UnityEngine.Playables namespace, which the game only names in a using.
namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }
}
