// A plain stand-in for the engine, not the engine itself: bodies, colliders, rays, renderers, sound and the camera.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>The nearest enabled collider on a layer of the mask that the ray enters; one that holds the origin is not hit.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool found = false;
            Vector3 dir = direction.normalized;
            foreach (Collider c in Engine.Components<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0 || c.Holds(origin))
                {
                    continue;
                }
                float near = 0, far = maxDistance;
                Vector3 center = c.transform.position, half = c.half;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(dir[i]) < 1e-6f)
                    {
                        far = Math.Abs(origin[i] - center[i]) <= half[i] ? far : -1;
                        continue;
                    }
                    float t1 = (center[i] - half[i] - origin[i]) / dir[i], t2 = (center[i] + half[i] - origin[i]) / dir[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    found = true;
                    maxDistance = near;
                    hitInfo.point = origin + dir * near;
                }
            }
            return found;
        }

        /// <summary>Moves the bodies, then sends trigger messages to both objects of each overlapping pair.</summary>
        internal static void Step()
        {
            foreach (Rigidbody body in Engine.Components<Rigidbody>())
            {
                body.transform.position += body.velocity * Time.fixedDeltaTime;
            }
            List<Collider> all = Engine.Components<Collider>().FindAll(c => c.enabled);
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
            {
                for (int j = i + 1; j < all.Count; j++)
                {
                    if (all[i].gameObject != all[j].gameObject && (all[i].isTrigger || all[j].isTrigger) && all[i].Overlaps(all[j]))
                    {
                        now.Add((all[i], all[j]));
                    }
                }
            }
            // No OnTriggerExit is sent and no Rigidbody is required, unlike Unity, which sends
            // exits and needs one.
            foreach (var pair in now)
            {
                if (!Engine.touching.Contains(pair))
                {
                    Both(pair, "OnTriggerEnter");
                }
                Both(pair, "OnTriggerStay");
            }
            Engine.touching = now;
        }

        static void Both((Collider a, Collider b) pair, string message)
        {
            if (pair.a.enabled && pair.b.enabled)
            {
                Engine.SendAll(pair.a.gameObject, message, pair.b);
                Engine.SendAll(pair.b.gameObject, message, pair.a);
            }
        }
    }

    /// <summary>Its bounds are a box along the world axes around its object's position.</summary>
    public class Collider : Behaviour
    {
        public bool isTrigger;
        internal virtual Vector3 half => Vector3.zero;

        internal bool Holds(Vector3 point)
        {
            Vector3 center = transform.position;
            return Math.Abs(point.x - center.x) <= half.x && Math.Abs(point.y - center.y) <= half.y && Math.Abs(point.z - center.z) <= half.z;
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position, reach = half + other.half;
            return Math.Abs(d.x) < reach.x && Math.Abs(d.y) < reach.y && Math.Abs(d.z) < reach.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        internal override Vector3 half => size / 2;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        /// <summary>
        /// Spheres are tested as the box around them, unlike Unity, which uses the true sphere.
        /// </summary>
        internal override Vector3 half => new Vector3(radius, radius, radius);
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
    }

    public class MeshRenderer : Behaviour
    {
    }

    public class TrailRenderer : Behaviour
    {
    }

    /// <summary>No sound device is rebuilt: playing only marks it as playing.</summary>
    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        public void Play() => isPlaying = true;
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Fixed field of view and screen size, unlike Unity, which takes them from the camera and
        /// the screen.
        /// </summary>
        const float fieldOfView = 60;
        const int pixelWidth = 800, pixelHeight = 600;

        /// <summary>The camera of the object tagged "MainCamera".</summary>
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();

        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tan = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            Vector3 dir = new Vector3((2 * pos.x / pixelWidth - 1) * tan * pixelWidth / pixelHeight, (2 * pos.y / pixelHeight - 1) * tan, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }
}
