// Stand-in for the game engine (UnityEngine): plain physics with axis-aligned boxes and no gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger;
    }

    // An axis-aligned box centred on its object.
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        internal Vector3 min => transform.position - size * 0.5f;
        internal Vector3 max => transform.position + size * 0.5f;
    }

    public enum ForceMode { Impulse }

    public enum RigidbodyConstraints { None }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool useGravity = true, freezeRotation;
        public RigidbodyConstraints constraints;
        public Vector3 position => transform.position;

        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
        /// <summary>
        /// The mode is ignored and the force is added straight to the velocity, which matches
        /// Unity's Impulse only for a mass of 1.
        /// </summary>
        public void AddRelativeForce(Vector3 force, ForceMode mode) => velocity += transform.rotation * force;
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) => angularVelocity += transform.rotation * torque;

        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
        {
            Vector3 away = position - explosionPosition + Vector3.up * upwardsModifier;
            if (away.magnitude <= explosionRadius)
                velocity += away.normalized * (explosionForce * (1 - away.magnitude / explosionRadius) * Time.deltaTime);
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public struct LayerMask
    {
        int mask;
        public static implicit operator int(LayerMask m) => m.mask;
        public static implicit operator LayerMask(int m) => new LayerMask { mask = m };
    }

    public static class Physics
    {
        internal static HashSet<(BoxCollider, BoxCollider)> touching = new();

        static List<BoxCollider> Boxes()
        {
            var boxes = new List<BoxCollider>();
            foreach (GameObject g in Engine.objects)
                if (g.activeInHierarchy)
                    foreach (Component c in g.components)
                        if (c is BoxCollider b && b.enabled) boxes.Add(b);
            return boxes;
        }

        static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
        {
            for (int i = 0; i < 3; i++)
                if (aMin[i] >= bMax[i] || bMin[i] >= aMax[i]) return false;
            return true;
        }

        // The nearest box in the mask within the distance; a box holding the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            foreach (BoxCollider box in Boxes())
            {
                if ((layerMask >> box.gameObject.layer & 1) == 0 || Overlap(origin, origin, box.min, box.max)) continue;
                float near = 0, far = distance;
                for (int i = 0; i < 3; i++)
                {
                    if (d[i] == 0)
                    {
                        if (origin[i] < box.min[i] || origin[i] > box.max[i]) far = -1;
                        continue;
                    }
                    float a = (box.min[i] - origin[i]) / d[i], b = (box.max[i] - origin[i]) / d[i];
                    near = Math.Max(near, Math.Min(a, b));
                    far = Math.Min(far, Math.Max(a, b));
                }
                if (near <= far)
                {
                    distance = near;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }

        // Moves each body by its velocities, then sends OnTriggerEnter to both sides of each new overlap with a trigger.
        internal static void Step()
        {
            // Only moves bodies: solid boxes never push apart or stop one another, as Unity's
            // would.
            foreach (GameObject g in Engine.objects.ToArray())
                if (g.activeInHierarchy && g.GetComponent<Rigidbody>() is Rigidbody r)
                {
                    g.transform.position += r.velocity * Time.deltaTime;
                    float turn = r.angularVelocity.magnitude * Time.deltaTime * 180 / MathF.PI;
                    if (turn > 0) g.transform.rotation = Quaternion.AngleAxis(turn, r.angularVelocity) * g.transform.rotation;
                }
            List<BoxCollider> boxes = Boxes();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    // Any pair with a trigger counts, with or without a Rigidbody on either side.
                    // Unity sends trigger messages only when one side has a Rigidbody.
                    if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !Overlap(a.min, a.max, b.min, b.max)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    // Only the enter message exists. Unity also sends OnTriggerStay and
                    // OnTriggerExit.
                    a.gameObject.Send("OnTriggerEnter", b);
                    b.gameObject.Send("OnTriggerEnter", a);
                }
            touching = now;
        }
    }
}
