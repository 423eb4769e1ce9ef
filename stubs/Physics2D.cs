// Stand-in for UnityEngine's 2D physics: bodies, a joint, colliders and layers. Bodies move by
// their velocity and gravity; there is no collision response, and contacts are the ones the host
// declares (Host.Touch).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1f;

        // Forces act on a unit mass over one physics step.
        public void AddForce(Vector2 force)
        {
            velocity += force * Time.deltaTime;
        }
    }

    public class DistanceJoint2D : Behaviour
    {
        public float distance;
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;

        public bool IsTouchingLayers(int layerMask)
        {
            return Host.Touching(this).Any(other => (layerMask & 1 << other.gameObject.layer) != 0);
        }
    }

    public class BoxCollider2D : Collider2D
    {
    }

    public class CircleCollider2D : Collider2D
    {
    }

    public class CapsuleCollider2D : Collider2D
    {
    }

    public class PolygonCollider2D : Collider2D
    {
    }

    public class Collision2D
    {
        public readonly GameObject gameObject;

        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }
    }

    public struct LayerMask
    {
        // Layer 0 is Unity's Default layer; other names are numbered as they are first used.
        private static readonly List<string> layers = new List<string> { "Default" };

        public static int NameToLayer(string layerName)
        {
            if (!layers.Contains(layerName))
            {
                layers.Add(layerName);
            }
            return layers.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Aggregate(0, (mask, layerName) => mask | 1 << NameToLayer(layerName));
        }
    }
}
