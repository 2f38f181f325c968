// A plain stand-in for Unity's navigation, written for these scripts; it is not the real engine.
// There is no navmesh: every point lies on it, paths are straight and obstacles are not simulated;
// a disabled agent finds no path.
namespace UnityEngine.AI
{
    public struct NavMeshHit
    {
        public Vector3 position;
    }

    public class NavMeshPath
    {
        public Vector3[] corners { get; internal set; } = new Vector3[0];
    }

    public static class NavMesh
    {
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition };
            return true;
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public float radius { get; set; } = 0.5f;

        /// <summary>
        /// The straight path from the agent to the target, or no corners from a disabled agent.
        /// </summary>
        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            if (!enabled)
            {
                return false;
            }
            path.corners = new[] { transform.position, targetPosition };
            return true;
        }
    }
}
