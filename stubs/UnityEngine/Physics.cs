// Stand-in for the Unity engine's physics: every collider is a sphere of a radius around its transform.
using System.Linq;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
        public float radius = 0.5f;

        internal bool Touches(Vector3 _center, float _radius) => Vector3.Distance(transform.position, _center) <= radius + _radius;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        /// <summary>
        /// Nothing in the stub reads this flag, and bodies get no gravity, unlike in Unity.
        /// </summary>
        public bool useGravity = true;
        public float mass = 1;

        public void AddForce(Vector3 _force, ForceMode _mode) => velocity += _force / mass;
    }

    public enum ForceMode
    {
        Impulse
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 _center, float _radius, int _layerMask) => Engine.Components<Collider>()
            .Where(c => c.enabled && (_layerMask & (1 << c.gameObject.layer)) != 0 && c.Touches(_center, _radius)).ToArray();
    }
}
