// Stand-in for Rewired's remapping demo as the game changed it: the time until which a rebinding blocks menu input.
using UnityEngine;

namespace Rewired.Demos
{
    public class SimpleControlRemapping : MonoBehaviour
    {
        public static float isBindingTime;
    }
}
