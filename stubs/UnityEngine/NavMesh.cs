// Stand-in for Unity's navigation: an agent walks straight to its destination at its speed, facing its way; the
// nav mesh is the top of the colliders below a point, the agents' own left out.
namespace UnityEngine.AI
{
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public struct NavMeshHit
    {
        public Vector3 position { get; internal set; }
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;

        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit();
            // RaycastAll gives the hits nearest first; the agents themselves are not part of the nav mesh.
            foreach (RaycastHit ground in Physics.RaycastAll(sourcePosition + Vector3.up * maxDistance, Vector3.down, maxDistance * 2f, ~(1 << 2)))
            {
                if (OnAgent(ground.transform))
                    continue;
                if ((ground.point - sourcePosition).magnitude > maxDistance)
                    return false;
                hit.position = ground.point;
                return true;
            }
            return false;
        }

        static bool OnAgent(Transform t)
        {
            for (; t != null; t = t.parent)
                if (t.GetComponent<NavMeshAgent>() != null)
                    return true;
            return false;
        }
    }

    public class NavMeshAgent : Behaviour, IEngineUpdate
    {
        Vector3 destination;
        bool hasPath;

        public float speed = 3.5f;
        public float radius = 0.5f;
        public float height = 2f;
        public float stoppingDistance;
        public bool isStopped;
        public bool pathPending { get { return false; } }
        public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
        public float remainingDistance { get { return hasPath ? (destination - transform.position).magnitude : 0f; } }

        public bool SetDestination(Vector3 target)
        {
            if (!live)
                return false;
            destination = target;
            hasPath = true;
            return true;
        }

        void IEngineUpdate.EngineUpdate()
        {
            if (!hasPath || isStopped)
                return;
            Vector3 pos = transform.position, d = destination - pos;
            if (d.magnitude <= stoppingDistance)
                return;
            transform.position = Vector3.MoveTowards(pos, destination, speed * Time.deltaTime);
            Vector3 flat = new Vector3(d.x, 0f, d.z);
            if (flat.sqrMagnitude > 1E-6f)
                transform.rotation = Quaternion.LookRotation(flat, Vector3.up);
        }
    }
}
