// Stand-in for Unity's plain physics and camera (Collider, BoxCollider, CharacterController,
// Rigidbody, Physics, Camera). Not Unity: boxes only, no forces; see DESIGN.md.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Vector3 size { get; set; } = new(1f, 1f, 1f);

        internal bool Live => enabled && !destroyed && gameObject.activeSelf;
        /// <summary>
        /// The box is centred on the transform's position and ignores rotation and scale, unlike
        /// Unity's BoxCollider, which also has a center offset.
        /// </summary>
        internal Vector3 Min => transform.position - size * 0.5f;
        internal Vector3 Max => transform.position + size * 0.5f;
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        public Vector3 velocity { get; private set; }
        public bool isGrounded { get; private set; }

        /// <summary>Adds the motion and stops at the ground, y = 0.</summary>
        public void Move(Vector3 motion)
        {
            // Other colliders never stop the motion; only the ground at y = 0 does. Unity's
            // CharacterController slides along colliders and returns CollisionFlags.
            var from = transform.position;
            var to = from + motion;
            if (to.y < 0f) to.y = 0f;
            transform.position = to;
            isGrounded = to.y <= 0f;
            velocity = Time.deltaTime > 0f ? (to - from) / Time.deltaTime : Vector3.zero;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public static class Physics
    {
        const int IgnoreRaycastLayer = 2;
        static HashSet<(Collider, Collider)> touching = new();

        public static Vector3 gravity { get; set; } = new(0f, -9.81f, 0f);

        /// <summary>The nearest enabled box on the mask's layers that the ray enters within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = ~(1 << IgnoreRaycastLayer))
        {
            hit = default;
            bool found = false;
            foreach (var collider in Engine.All<Collider>())
            {
                if (!collider.Live || (layerMask & (1 << collider.gameObject.layer)) == 0) continue;
                if (!Enter(ray, collider, out float distance, out var normal) || distance > maxDistance) continue;
                if (found && distance >= hit.distance) continue;
                found = true;
                hit = new RaycastHit { point = ray.origin + ray.direction * distance, normal = normal, distance = distance, collider = collider };
            }
            return found;
        }

        static bool Enter(Ray ray, Collider box, out float near, out Vector3 normal)
        {
            near = float.NegativeInfinity;
            normal = default;
            float far = float.PositiveInfinity;
            Vector3 min = box.Min, max = box.Max;
            for (int axis = 0; axis < 3; axis++)
            {
                float origin = ray.origin[axis], direction = ray.direction[axis];
                if (direction == 0f)
                {
                    if (origin < min[axis] || origin > max[axis]) return false;
                    continue;
                }
                float t1 = (min[axis] - origin) / direction, t2 = (max[axis] - origin) / direction, side = -1f;
                if (t1 > t2) (t1, t2, side) = (t2, t1, 1f);
                if (t1 > near)
                {
                    near = t1;
                    normal = Vector3.zero;
                    normal[axis] = side;
                }
                far = Mathf.Min(far, t2);
            }
            return near <= far && near >= 0f;
        }

        /// <summary>Sends OnTriggerEnter and OnTriggerExit when a CharacterController starts or stops overlapping a trigger.</summary>
        internal static void CheckTriggers()
        {
            // Trigger events are raised here only between a CharacterController and a trigger. In
            // Unity, a Rigidbody can also raise them.
            var triggers = Engine.All<Collider>().Where(c => c.isTrigger && c.Live).ToList();
            var now = new HashSet<(Collider, Collider)>(
                from mover in Engine.All<CharacterController>()
                where mover.Live
                from trigger in triggers
                where trigger.gameObject != mover.gameObject && Overlap(mover, trigger)
                select ((Collider)mover, trigger));
            foreach (var (mover, trigger) in now.Except(touching)) Notify(mover, trigger, "OnTriggerEnter");
            foreach (var (mover, trigger) in touching.Except(now).Where(p => p.Item1.Live && p.Item2.Live)) Notify(mover, trigger, "OnTriggerExit");
            touching = now;
        }

        internal static void ResetTriggers() => touching = new HashSet<(Collider, Collider)>();

        static void Notify(Collider mover, Collider trigger, string message)
        {
            Engine.Send(trigger.gameObject, message, mover);
            Engine.Send(mover.gameObject, message, trigger);
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            for (int axis = 0; axis < 3; axis++)
                if (aMax[axis] <= bMin[axis] || bMax[axis] <= aMin[axis]) return false;
            return true;
        }
    }

    /// <summary>Orthographic, 100 pixels a unit, on an 800×600 screen.</summary>
    public class Camera : Behaviour
    {
        public static Camera main =>
            Engine.All<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.activeSelf && c.CompareTag("MainCamera"));

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var at = transform.position;
            return new Ray(new Vector3(at.x + (pos.x - 400f) / 100f, at.y + (pos.y - 300f) / 100f, at.z), new Vector3(0f, 0f, 1f));
        }
    }
}
