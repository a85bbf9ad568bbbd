// Stand-in of the Unity engine's input, camera and physics, not the engine itself: no real physics,
// only boxes. The host sets the touches, the mouse and the screen; the camera looks straight down
// on the road (x across, z along it).
using System;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase { Began, Stationary }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        public static bool mouseButtonDown;

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// Returns the host's flag for as long as it stays set, and only for button 0; Unity's
        /// reports true only in the frame the button went down.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public struct Ray
    {
        public Vector3 origin;
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public class Camera
    {
        /// <summary>
        /// A fixed camera object; Unity's Camera.main finds the enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main = new Camera();
        public Vector3 position = new Vector3(0f, 100f, 40f);
        /// <summary>Half the height of the view, in world units.</summary>
        public float orthographicSize = 96f;

        float UnitsPerPixel { get { return 2f * orthographicSize / Screen.height; } }

        public Ray ScreenPointToRay(Vector3 point)
        {
            return new Ray { origin = new Vector3(position.x + (point.x - Screen.width / 2f) * UnitsPerPixel, position.y,
                                                  position.z + (point.y - Screen.height / 2f) * UnitsPerPixel) };
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            return new Vector3((point.x - position.x) / UnitsPerPixel + Screen.width / 2f,
                               (point.z - position.z) / UnitsPerPixel + Screen.height / 2f, position.y - point.y);
        }
    }

    public struct Bounds
    {
        public Vector3 min, max;
        /// <summary>
        /// Boxes that only touch do not intersect here, because every comparison is strict; Unity's
        /// Bounds.Intersects counts touching boxes.
        /// </summary>
        public bool Intersects(Bounds other)
        {
            return min.x < other.max.x && other.min.x < max.x && min.y < other.max.y && other.min.y < max.y
                && min.z < other.max.z && other.min.z < max.z;
        }
    }

    public abstract class Collider : Behaviour
    {
        internal abstract Bounds bounds { get; }
    }

    /// <summary>A box of size, in the object's own axes, around its position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1f, 1f, 1f);

        internal override Bounds bounds
        {
            get
            {
                Quaternion turn = transform.rotation;
                Vector3 a = turn * new Vector3(size.x / 2f, 0f, 0f), b = turn * new Vector3(0f, size.y / 2f, 0f), c = turn * new Vector3(0f, 0f, size.z / 2f);
                Vector3 half = new Vector3(Math.Abs(a.x) + Math.Abs(b.x) + Math.Abs(c.x), Math.Abs(a.y) + Math.Abs(b.y) + Math.Abs(c.y),
                                           Math.Abs(a.z) + Math.Abs(b.z) + Math.Abs(c.z));
                return new Bounds { min = transform.position - half, max = transform.position + half };
            }
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static class Physics
    {
        /// <summary>The nearest active collider straight below the ray's origin.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { collider = Engine.objects.Where(o => o.activeInHierarchy)
                .SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled)
                .Where(c => c.bounds.min.x <= ray.origin.x && ray.origin.x <= c.bounds.max.x && c.bounds.min.z <= ray.origin.z
                            && ray.origin.z <= c.bounds.max.z && c.bounds.min.y < ray.origin.y)
                .OrderByDescending(c => c.bounds.max.y).FirstOrDefault() };
            return hit.collider != null;
        }
    }
}
