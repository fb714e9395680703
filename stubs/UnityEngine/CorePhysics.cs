// Stands in for Unity's physics, plainly: Rigidbody and Rigidbody2D motion and sphere Collider triggers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
    }

    public class Rigidbody2D : Component
    {
        public float gravityScale = 1;
        public Vector2 velocity;

        // A force acting for one frame on a mass of 1.
        public void AddForce(Vector2 force) => velocity += force * Time.deltaTime;
    }

    // Every collider is a sphere around the object's position.
    public class Collider : Component
    {
        public bool enabled = true;
        public float radius = 0.5f;
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        float Reach { get { var s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }

        bool Live => this && enabled && gameObject.activeInHierarchy;

        // Moves the bodies by their velocity, then sends OnTriggerEnter(other) to an object with a Rigidbody whose
        // collider has begun to overlap one on an object of another layer.
        internal static void Step()
        {
            float dt = Time.deltaTime;
            var live = Engine.objects.Where(g => g.activeInHierarchy).ToList();
            foreach (var c in live.SelectMany(g => g.components).ToList())
                if (c is Rigidbody body) c.transform.position += body.velocity * dt;
                else if (c is Rigidbody2D body2D)
                {
                    body2D.velocity += new Vector2(0, -9.81f * body2D.gravityScale * dt);
                    c.transform.position += (Vector3)(body2D.velocity * dt);
                }
            var colliders = live.SelectMany(g => g.components.OfType<Collider>()).ToList();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var a in colliders.Where(a => a.GetComponent<Rigidbody>() != null))
                foreach (var b in colliders)
                    if (a.Live && b.Live && a.gameObject.layer != b.gameObject.layer
                        && Vector3.Distance(a.transform.position, b.transform.position) < a.Reach + b.Reach
                        && now.Add((a, b)) && !touching.Contains((a, b)))
                        a.SendMessage("OnTriggerEnter", b);
            touching = now;
        }
    }

    public class SphereCollider : Collider { }
}
