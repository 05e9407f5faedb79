// Stand-in for the A* Pathfinding Project's Seeker: the path-search component AIPath requires (AIPath searches its paths itself here, so it holds nothing).
using UnityEngine;

namespace Pathfinding
{
    public class Seeker : MonoBehaviour { }
}
