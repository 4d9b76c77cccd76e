// Stand-in for Unity: world-aligned box colliders that casts and overlap checks find, and
// rigidbodies that move by their velocity. No gravity and no collision response.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A bit per GameObject.layer.</summary>
    public struct LayerMask
    {
        int value;

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public BoxCollider collider;
    }

    /// <summary>Aligned with the world axes whatever the object's rotation and scale.</summary>
    public class BoxCollider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 min => transform.position - size / 2;
        internal Vector3 max => transform.position + size / 2;
    }

    public static class Physics
    {
        static IEnumerable<BoxCollider> Boxes(int layerMask) => GameObject.all
            .Where(o => o.activeInHierarchy && (layerMask & 1 << o.layer) != 0)
            .SelectMany(o => o.components).OfType<BoxCollider>();

        /// <summary>The nearest box that the ray enters within maxDistance; a ray that starts inside a
        /// box does not hit it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 unit = direction.normalized;
            float nearest = maxDistance;
            foreach (BoxCollider box in Boxes(layerMask))
            {
                float enter = float.NegativeInfinity, exit = nearest;
                for (int axis = 0; axis < 3; axis++)
                {
                    if (MathF.Abs(unit[axis]) < 1e-6f)
                    {
                        if (origin[axis] < box.min[axis] || origin[axis] > box.max[axis])
                            enter = float.PositiveInfinity;
                        continue;
                    }
                    float a = (box.min[axis] - origin[axis]) / unit[axis], b = (box.max[axis] - origin[axis]) / unit[axis];
                    enter = MathF.Max(enter, MathF.Min(a, b));
                    exit = MathF.Min(exit, MathF.Max(a, b));
                }
                if (enter >= 0 && enter <= exit)
                {
                    nearest = enter;
                    hitInfo = new RaycastHit { point = origin + unit * enter, collider = box };
                }
            }
            return hitInfo.collider != null;
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) =>
            Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);

        /// <summary>Whether a box of these half extents overlaps any box; the orientation is ignored.</summary>
        public static bool CheckBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask) =>
            Boxes(layerMask).Any(box => Enumerable.Range(0, 3).All(axis =>
                center[axis] - halfExtents[axis] <= box.max[axis] && center[axis] + halfExtents[axis] >= box.min[axis]));
    }

    /// <summary>The scripts only give impulses.</summary>
    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force / mass;
    }

    public class ConfigurableJoint : Component
    {
    }
}
