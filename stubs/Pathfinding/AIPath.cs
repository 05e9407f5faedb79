// Stand-in for the A* Pathfinding Project's AIPath: an agent that searches a path round solid colliders on a grid over
// the ground (as its grid graph, with A*) and walks it on the ground.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public class AIPath : MonoBehaviour
    {
        public Transform target;
        public float maxSpeed = 1.5f;
        public float rotationSpeed = 360f;
        public float repathRate = 0.5f;
        public bool canSearch = true;
        public bool canMove = true;
        public Vector3 velocity { get; private set; }
        List<Vector3> path = new List<Vector3>();
        Vector3 destination;
        bool hasPath, reached;
        float nextRepath, fall;
        const float cell = 0.5f, margin = 10f;

        /// <summary>
        /// Each search here finishes within the call, so a path exists before the first Update; in
        /// the A* Pathfinding Project, AIPath hands the search to its Seeker, which returns the
        /// path through a callback in a later frame.
        /// </summary>
        protected virtual void Start() { SearchPath(); }

        // The path goes to where the target is when it is searched, or to the nearest point it can reach.
        void SearchPath()
        {
            nextRepath = Time.time + repathRate;
            hasPath = target != null;
            if (!hasPath) return;
            if (destination != target.position) { destination = target.position; reached = false; }
            path = Search(destination);
        }

        // A* over square cells round the agent and the goal (with a margin); a cell is blocked where a solid collider's
        // bounds, widened by the agent's radius, stand within its height above the ground. Doors (the agents open them),
        // triggers and people (their CharacterControllers and what they hold) don't block.
        List<Vector3> Search(Vector3 goal)
        {
            // The grid is built anew from the colliders present at each search, so obstacles that
            // moved are seen at the next repath; the A* Pathfinding Project walks a graph scanned
            // beforehand and changes it only through graph updates.
            CharacterController body = GetComponent<CharacterController>();
            Vector3 from = transform.position;
            float ground = Physics.Cast(new Ray(from + Vector3.up * body.stepOffset, Vector3.down), 100f, Physics.DefaultRaycastLayers, QueryTriggerInteraction.Ignore, null, out RaycastHit floor) ? floor.point.y : from.y;
            float x0 = Math.Min(from.x, goal.x) - margin, z0 = Math.Min(from.z, goal.z) - margin;
            int w = (int)((Math.Abs(from.x - goal.x) + 2f * margin) / cell) + 1, h = (int)((Math.Abs(from.z - goal.z) + 2f * margin) / cell) + 1;
            bool[] blocked = new bool[w * h];
            int doors = LayerMask.NameToLayer("Doors");
            foreach (Collider c in Physics.Live())
            {
                if (c.isTrigger || c.gameObject.layer == doors || c.GetComponentInParent<CharacterController>() != null) continue;
                Bounds b = c.bounds;
                if (b.max.y <= ground + body.stepOffset || b.min.y >= ground + body.height) continue;
                int i0 = Math.Max(0, (int)Math.Ceiling((b.min.x - body.radius - x0) / cell)), i1 = Math.Min(w - 1, (int)Math.Floor((b.max.x + body.radius - x0) / cell));
                int j0 = Math.Max(0, (int)Math.Ceiling((b.min.z - body.radius - z0) / cell)), j1 = Math.Min(h - 1, (int)Math.Floor((b.max.z + body.radius - z0) / cell));
                for (int j = j0; j <= j1; j++)
                    for (int i = i0; i <= i1; i++) blocked[i + j * w] = true;
            }
            // Every waypoint sits at the ground height found under the agent, so the path is flat;
            // a grid graph in the A* Pathfinding Project gives each node the height of the ground
            // beneath it.
            Vector3 point(int n) => new Vector3(x0 + n % w * cell, ground, z0 + n / w * cell);
            float left(int n) => Vector3.Distance(point(n), new Vector3(goal.x, ground, goal.z));
            int start = (int)Math.Round((from.x - x0) / cell) + (int)Math.Round((from.z - z0) / cell) * w;
            int end = (int)Math.Round((goal.x - x0) / cell) + (int)Math.Round((goal.z - z0) / cell) * w, best = start;
            float[] cost = new float[w * h];
            int[] came = new int[w * h];
            Array.Fill(cost, float.PositiveInfinity);
            cost[start] = 0f;
            PriorityQueue<int, float> open = new PriorityQueue<int, float>();
            open.Enqueue(start, left(start));
            while (open.TryDequeue(out int n, out float f) && best != end)
            {
                if (f > cost[n] + left(n) + 1e-3f) continue;
                if (left(n) < left(best) || n == end) best = n;
                int x = n % w, z = n / w;
                for (int k = 0; k < 9; k++)
                {
                    int dx = k % 3 - 1, dz = k / 3 - 1, m = n + dx + dz * w;
                    if (k == 4 || x + dx < 0 || x + dx >= w || z + dz < 0 || z + dz >= h || blocked[m]) continue;
                    if (dx != 0 && dz != 0 && (blocked[n + dx] || blocked[n + dz * w])) continue;
                    float g = cost[n] + (dx != 0 && dz != 0 ? 1.4142f : 1f) * cell;
                    if (g >= cost[m]) continue;
                    cost[m] = g;
                    came[m] = n;
                    open.Enqueue(m, g + left(m));
                }
            }
            List<Vector3> points = new List<Vector3> { best == end ? new Vector3(goal.x, ground, goal.z) : point(best) };
            for (int n = best; n != start; n = came[n]) if (came[n] != start) points.Insert(0, point(came[n]));
            return points;
        }

        protected virtual void Update()
        {
            if (canSearch && Time.time >= nextRepath) SearchPath();
            velocity = Vector3.zero;
            if (!canMove || !hasPath) return;
            while (path.Count > 1 && Flat(path[0]).magnitude <= cell) path.RemoveAt(0);
            Vector3 to = Flat(path[0]);
            Vector3 step = Vector3.MoveTowards(Vector3.zero, to, maxSpeed * Time.deltaTime);
            CharacterController body = GetComponent<CharacterController>();
            if (body != null && body.enabled) fall = body.isGrounded ? 0f : fall + Physics.gravity.y * Time.deltaTime;
            Move(step + Vector3.up * (fall * Time.deltaTime));
            if (Time.deltaTime > 0f) velocity = step / Time.deltaTime;
            if (to != Vector3.zero) transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(to), rotationSpeed * Time.deltaTime);
            if (!reached && path.Count == 1 && Flat(path[0]).magnitude <= 0.2f) { reached = true; OnTargetReached(); }
        }

        // From the agent to that point, on the ground.
        Vector3 Flat(Vector3 p) => new Vector3(p.x - transform.position.x, 0f, p.z - transform.position.z);

        public virtual void OnTargetReached() { }

        public void Move(Vector3 deltaPosition)
        {
            CharacterController controller = GetComponent<CharacterController>();
            if (controller != null && controller.enabled) controller.Move(deltaPosition);
            else transform.position += deltaPosition;
        }
    }
}
