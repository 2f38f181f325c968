// A plain stand-in for Unity's physics, written for these scripts; it is not the real engine. Box
// colliders answer raycasts and overlaps, and non-kinematic bodies move by their velocity; there is
// no gravity, no collision response and no contact detection: the host sends OnTriggerEnter/Exit.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds => new Bounds(transform.position, size);
    }

    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezeRotation = 112,
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public float mass { get; set; } = 1f;
        public RigidbodyConstraints constraints { get; set; }
    }

    public class Joint : Component
    {
        public Rigidbody connectedBody { get; set; }
        public float connectedMassScale { get; set; } = 1f;
        public Vector3 axis { get; set; } = Vector3.right;
    }

    public class FixedJoint : Joint
    {
    }

    public class HingeJoint : Joint
    {
        public bool useSpring { get; set; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;

        public Transform transform => collider.transform;
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
        };

        /// <summary>
        /// The project's own layers are numbered from 8 on first use.
        /// </summary>
        public static int NameToLayer(string layerName)
        {
            if (!layers.TryGetValue(layerName, out var layer))
            {
                layer = Math.Max(7, layers.Values.Max()) + 1;
                layers[layerName] = layer;
            }
            return layer;
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Aggregate(0, (mask, x) => mask | 1 << NameToLayer(x));
        }
    }

    public static class Physics
    {
        static IEnumerable<Collider> Colliders(int layerMask)
        {
            return GameObject.all.ToList()
                .Where(x => x.activeInHierarchy && (layerMask & 1 << x.layer) != 0)
                .SelectMany(x => x.components.OfType<Collider>())
                .Where(x => x.enabled);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            var found = false;
            foreach (var collider in Colliders(layerMask))
            {
                if (collider.bounds.IntersectRay(ray, out var distance) && distance <= maxDistance && (!found || distance < hitInfo.distance))
                {
                    hitInfo = new RaycastHit { point = ray.GetPoint(distance), distance = distance, collider = collider };
                    found = true;
                }
            }
            return found;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            return Colliders(layerMask).Where(x => Vector3.Distance(x.bounds.ClosestPoint(position), position) <= radius).ToArray();
        }

        internal static void Step(float deltaTime)
        {
            foreach (var gameObject in GameObject.all.ToList().Where(x => x.activeInHierarchy))
            {
                var body = gameObject.GetComponent<Rigidbody>();
                if (body != null && !body.isKinematic)
                {
                    gameObject.transform.position += body.velocity * deltaTime;
                }
            }
        }
    }
}
