// Stand-in for the Unity engine, not the engine: input that the host sets, a camera with one fixed
// screen mapping, and sphere colliders for raycasts and trigger messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 deltaPosition;
    }

    /// <summary>
    /// Whoever plays the host's part sets the pointer and the touches.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];

        public static int touchCount
        {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int _index)
        {
            return touches[_index];
        }
    }

    /// <summary>
    /// One fixed mapping: the camera looks along +z, a hundred pixels make a unit, and the screen's
    /// origin lies on the camera's axis.
    /// </summary>
    public sealed class Camera : Behaviour
    {
        const float pixelsPerUnit = 100f;

        public static Camera main
        {
            get
            {
                foreach (GameObject gameObject in EngineLoop.objects)
                {
                    Camera camera = gameObject.GetComponent<Camera>();
                    if (camera != null && camera.onEnabled && gameObject.tag == "MainCamera")
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 _position)
        {
            return transform.position + new Vector3(_position.x / pixelsPerUnit, _position.y / pixelsPerUnit, _position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 _position)
        {
            Vector3 offset = _position - transform.position;
            return new Vector3(offset.x * pixelsPerUnit, offset.y * pixelsPerUnit, offset.z);
        }

        public Ray ScreenPointToRay(Vector3 _position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(_position.x, _position.y, 0f)), Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 _origin, Vector3 _direction)
        {
            origin = _origin;
            direction = _direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    /// <summary>
    /// A sphere of the given radius around its object's position.
    /// </summary>
    public sealed class Collider : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public sealed class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> overlaps = new HashSet<(Collider, Collider)>();

        static List<Collider> ActiveColliders()
        {
            List<Collider> found = new List<Collider>();
            foreach (GameObject gameObject in EngineLoop.objects)
            {
                // Only the first Collider of each object is found, and a collider cannot be turned
                // off on its own; Unity tests every enabled collider on an object.
                Collider collider = gameObject.GetComponent<Collider>();
                if (collider != null && gameObject.activeInHierarchy)
                {
                    found.Add(collider);
                }
            }
            return found;
        }

        /// <summary>
        /// A ray that starts inside a sphere hits the sphere's far side here, at the larger root,
        /// while Unity's Raycast does not detect a collider that contains the ray's origin.
        /// </summary>
        public static bool Raycast(Ray _ray, out RaycastHit _hit, float _maxDistance)
        {
            _hit = new RaycastHit { distance = float.MaxValue };
            foreach (Collider collider in ActiveColliders())
            {
                Vector3 offset = _ray.origin - collider.transform.position;
                float b = Vector3.Dot(offset, _ray.direction);
                float discriminant = b * b - Vector3.Dot(offset, offset) + collider.radius * collider.radius;
                if (discriminant >= 0f)
                {
                    float distance = -b - MathF.Sqrt(discriminant);
                    if (distance < 0f)
                    {
                        distance = -b + MathF.Sqrt(discriminant);
                    }
                    if (distance >= 0f && distance <= _maxDistance && distance < _hit.distance)
                    {
                        _hit = new RaycastHit { collider = collider, distance = distance };
                    }
                }
            }
            return _hit.collider != null;
        }

        /// <summary>
        /// Sends OnTriggerEnter, OnTriggerStay and OnTriggerExit to both objects of every pair of
        /// overlapping spheres of which one is a trigger. A pair whose object is gone is dropped
        /// without a message.
        /// </summary>
        internal static void SendTriggers()
        {
            List<Collider> colliders = ActiveColliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    // No Rigidbody is needed here, while Unity sends trigger messages only when at
                    // least one of the two objects has a Rigidbody.
                    if ((a.isTrigger || b.isTrigger) && Vector3.Distance(a.transform.position, b.transform.position) <= a.radius + b.radius)
                    {
                        now.Add((a, b));
                        Message((a, b), overlaps.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
                    }
                }
            }
            foreach ((Collider a, Collider b) in overlaps)
            {
                if (!now.Contains((a, b)) && a && b && a.gameObject.activeInHierarchy && b.gameObject.activeInHierarchy)
                {
                    Message((a, b), "OnTriggerExit");
                }
            }
            overlaps.Clear();
            overlaps.UnionWith(now);
        }

        static void Message((Collider a, Collider b) _pair, string _name)
        {
            _pair.a.gameObject.Broadcast(_name, _pair.b);
            _pair.b.gameObject.Broadcast(_name, _pair.a);
        }
    }
}
