// Stand-in for Unity's physics (UnityEngine): sphere and box colliders, rays, and a plain step once
// a frame. Not Unity's engine: bodies move by their velocity slowed by drag, with no gravity and no
// rotation; colliders that start to overlap get OnCollisionEnter, and two moving spheres bounce.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        /// <summary>The distance along the ray to the collider, or -1 when it misses.</summary>
        internal abstract float Hit(Ray ray);

        /// <summary>The collider's point nearest to the given one.</summary>
        internal abstract Vector3 Closest(Vector3 point);

        /// <summary>Spheres against spheres or boxes; two boxes never meet.</summary>
        internal bool Overlaps(Collider other) => other is SphereCollider sphere
            ? (Closest(sphere.transform.position) - sphere.transform.position).magnitude < sphere.radius
            : this is SphereCollider && other.Overlaps(this);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override float Hit(Ray ray)
        {
            var offset = ray.origin - transform.position;
            float b = Vector3.Dot(offset, ray.direction), c = Vector3.Dot(offset, offset) - radius * radius, d = b * b - c;
            if (d < 0)
            {
                return -1;
            }
            float t = -b - MathF.Sqrt(d);
            return t >= 0 ? t : (c <= 0 ? 0 : -1);
        }

        internal override Vector3 Closest(Vector3 point)
        {
            var offset = point - transform.position;
            float distance = offset.magnitude;
            return distance <= radius ? point : transform.position + offset * (radius / distance);
        }
    }

    /// <summary>An axis-aligned box centred on the transform.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        internal override float Hit(Ray ray)
        {
            var c = transform.position;
            float[] origin = { ray.origin.x - c.x, ray.origin.y - c.y, ray.origin.z - c.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] half = { size.x / 2, size.y / 2, size.z / 2 };
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (direction[i] == 0)
                {
                    if (Math.Abs(origin[i]) > half[i]) return -1;
                    continue;
                }
                float t1 = (-half[i] - origin[i]) / direction[i], t2 = (half[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return -1;
            }
            return near;
        }

        internal override Vector3 Closest(Vector3 point)
        {
            var c = transform.position;
            return new Vector3(Math.Clamp(point.x, c.x - size.x / 2, c.x + size.x / 2),
                Math.Clamp(point.y, c.y - size.y / 2, c.y + size.y / 2),
                Math.Clamp(point.z, c.z - size.z / 2, c.z + size.z / 2));
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>The nearest collider of an active object that the ray hits.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float nearest = float.MaxValue;
            foreach (var collider in Colliders())
            {
                float t = collider.Hit(ray);
                if (t >= 0 && t < nearest)
                {
                    nearest = t;
                    hit.collider = collider;
                }
            }
            return hit.collider != null;
        }

        static Collider[] Colliders() =>
            Host.objects.Where(o => o.activeSelf).Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToArray();

        static bool Dynamic(Rigidbody body) => body != null && !body.isKinematic;

        /// <summary>One frame, in eight small steps so that fast bodies do not pass through each other.</summary>
        internal static void Step()
        {
            for (int step = 0; step < 8; step++)
            {
                foreach (var body in Host.objects.Where(o => o.activeSelf).Select(o => o.rigidbody).Where(Dynamic))
                {
                    body.velocity *= Math.Max(0, 1 - body.drag * Time.deltaTime / 8);
                    body.position += body.velocity * (Time.deltaTime / 8);
                }
                Collide();
            }
        }

        static void Collide()
        {
            var colliders = Colliders();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Rigidbody ra = a.rigidbody, rb = b.rigidbody;
                    if (!(Dynamic(ra) || Dynamic(rb)) || !a.Overlaps(b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (touching.Contains((a, b)))
                    {
                        continue;
                    }
                    if (a is SphereCollider && b is SphereCollider && Dynamic(ra) && Dynamic(rb))
                    {
                        // Elastic, by mass, along the line of the centres, if they are closing.
                        var normal = (b.transform.position - a.transform.position).normalized;
                        float closing = Vector3.Dot(ra.velocity - rb.velocity, normal);
                        if (closing > 0)
                        {
                            ra.velocity -= normal * (2 * rb.mass / (ra.mass + rb.mass) * closing);
                            rb.velocity += normal * (2 * ra.mass / (ra.mass + rb.mass) * closing);
                        }
                    }
                    Host.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject, rigidbody = rb });
                    Host.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject, rigidbody = ra });
                }
            }
            touching = now;
        }
    }
}
