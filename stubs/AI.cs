// Stand-in for the engine's navigation (NavMeshAgent, OffMeshLink): a plain replacement written
// for this project. An agent walks straight to its destination at its speed; reaching the start
// of an off-mesh link, it waits there until CompleteOffMeshLink.
namespace UnityEngine.AI
{
    public struct OffMeshLinkData
    {
        public Vector3 startPos, endPos;
    }

    public class OffMeshLink : Behaviour
    {
        public Transform startTransform, endTransform;
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f, baseOffset;
        /// <summary>
        /// Ignored in this stub: the agent stops at every enabled link it reaches, whereas Unity,
        /// with this true, moves the agent across links by itself.
        /// </summary>
        public bool autoTraverseOffMeshLink = true;
        /// <summary>
        /// Always true in this stub; Unity gives false when the agent is not placed on a NavMesh.
        /// </summary>
        public bool isOnNavMesh { get { return true; } }
        public bool isOnOffMeshLink { get; private set; }
        public OffMeshLinkData currentOffMeshLinkData { get; private set; }
        OffMeshLink lastLink;
        bool hasPath;
        Vector3 target;

        public Vector3 destination
        {
            get { return target; }
            set { SetDestination(value); }
        }
        public bool SetDestination(Vector3 value)
        {
            target = value;
            hasPath = true;
            return true;
        }
        public void CompleteOffMeshLink() { isOnOffMeshLink = false; }
        public void Warp(Vector3 position)
        {
            transform.position = position;
            hasPath = isOnOffMeshLink = false;
            lastLink = null;
        }

        internal override void tick()
        {
            if (!hasPath || isOnOffMeshLink) return;
            Vector3 position = transform.position;
            foreach (OffMeshLink link in FindObjectsOfType<OffMeshLink>())
            {
                Vector3 toStart = link.startTransform.position - position;
                toStart.y = 0;
                if (link != lastLink && link.enabled && toStart.magnitude <= Mathf.Max(1, speed * Time.deltaTime))
                {
                    lastLink = link;
                    isOnOffMeshLink = true;
                    currentOffMeshLinkData = new OffMeshLinkData { startPos = link.startTransform.position, endPos = link.endTransform.position };
                    return;
                }
            }
            transform.position = Vector3.MoveTowards(position, target, speed * Time.deltaTime);
        }
    }
}
