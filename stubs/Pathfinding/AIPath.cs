// Stand-in for the A* Pathfinding Project's AIPath: an agent that walks a straight path to its target.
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
        Vector3 destination;
        bool hasPath, reached;
        float nextRepath;

        protected virtual void Start() { SearchPath(); }

        // The "path" is the straight line to where the target is when it is searched.
        void SearchPath()
        {
            nextRepath = Time.time + repathRate;
            hasPath = target != null;
            if (hasPath && destination != target.position) { destination = target.position; reached = false; }
        }

        protected virtual void Update()
        {
            if (canSearch && Time.time >= nextRepath) SearchPath();
            velocity = Vector3.zero;
            if (!canMove || !hasPath) return;
            Vector3 to = destination - transform.position;
            Vector3 step = Vector3.MoveTowards(Vector3.zero, to, maxSpeed * Time.deltaTime);
            Move(step);
            if (Time.deltaTime > 0f) velocity = step / Time.deltaTime;
            Vector3 flat = new Vector3(to.x, 0f, to.z);
            if (flat != Vector3.zero) transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), rotationSpeed * Time.deltaTime);
            if (!reached && (destination - transform.position).magnitude <= 0.2f) { reached = true; OnTargetReached(); }
        }

        public virtual void OnTargetReached() { }

        public void Move(Vector3 deltaPosition)
        {
            CharacterController controller = GetComponent<CharacterController>();
            if (controller != null && controller.enabled) controller.Move(deltaPosition);
            else transform.position += deltaPosition;
        }
    }
}
