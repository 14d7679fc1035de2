// Stand-in for the Unity engine (namespace UnityEngine): box colliders, trigger messages,
// raycasts, layers and the camera, with only the members that the game's scripts use.
// Raycasts pass through trigger boxes, as with the project setting "Queries Hit Triggers" off.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class BoxCollider : Behaviour
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        public bool isTrigger;

        internal Vector3 WorldCenter { get { return transform.position + transform.rotation * center; } }

        /// <summary>A point in the box's own axes, relative to its centre.</summary>
        internal Vector3 Local(Vector3 worldPoint) { return Quaternion.Inverse(transform.rotation) * (worldPoint - WorldCenter); }
    }

    /// <summary>Marks the object whose colliders set off trigger messages.</summary>
    public class Rigidbody : Component { }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            direction.Normalize();
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public BoxCollider collider;
        public float distance;
        public Transform transform { get { return collider.transform; } }
    }

    public struct LayerMask
    {
        public int value;

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

        /// <summary>The layer's index in the project's table of layer names, or -1.</summary>
        public static int NameToLayer(string layerName) { return Array.IndexOf(Engine.LayerNames, layerName); }
    }

    public static class Physics
    {
        internal static readonly HashSet<KeyValuePair<BoxCollider, BoxCollider>> touching = new HashSet<KeyValuePair<BoxCollider, BoxCollider>>();

        static List<BoxCollider> Colliders()
        {
            List<BoxCollider> list = new List<BoxCollider>();
            foreach (GameObject go in Engine.SceneObjects())
                foreach (Component c in go.components)
                    if (c is BoxCollider box && box.enabled) list.Add(box);
            return list;
        }

        /// <summary>The nearest solid box on a layer in the mask; a ray that starts inside a box does not hit it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit { distance = Mathf.Infinity };
            direction.Normalize();
            foreach (BoxCollider box in Colliders())
            {
                if (box.isTrigger || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Vector3 o = box.Local(origin);
                Vector3 d = Quaternion.Inverse(box.transform.rotation) * direction;
                float near = 0f, far = maxDistance;
                bool inside = true, missed = false;
                float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
                for (int i = 0; i < 3 && !missed; i++)
                {
                    if (Math.Abs(os[i]) > half[i]) inside = false;
                    if (Math.Abs(ds[i]) < 1e-8f)
                    {
                        missed = Math.Abs(os[i]) > half[i];
                        continue;
                    }
                    float t1 = (-half[i] - os[i]) / ds[i], t2 = (half[i] - os[i]) / ds[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    missed = near > far;
                }
                if (!missed && !inside && near < hitInfo.distance)
                    hitInfo = new RaycastHit { collider = box, distance = near };
            }
            return hitInfo.collider != null;
        }

        /// <summary>
        /// Each fixed step: a solid box on an object with a Rigidbody that starts or stops
        /// overlapping a trigger box sends OnTriggerEnter or OnTriggerExit to the trigger's object.
        /// </summary>
        internal static void Triggers()
        {
            List<BoxCollider> all = Colliders();
            HashSet<KeyValuePair<BoxCollider, BoxCollider>> now = new HashSet<KeyValuePair<BoxCollider, BoxCollider>>();
            foreach (BoxCollider body in all)
            {
                if (body.isTrigger || body.GetComponent<Rigidbody>() == null) continue;
                foreach (BoxCollider trigger in all)
                {
                    if (!trigger.isTrigger || trigger.gameObject == body.gameObject) continue;
                    Vector3 d = trigger.Local(body.WorldCenter);
                    if (Math.Abs(d.x) <= (trigger.size.x + body.size.x) / 2 && Math.Abs(d.y) <= (trigger.size.y + body.size.y) / 2 && Math.Abs(d.z) <= (trigger.size.z + body.size.z) / 2)
                        now.Add(new KeyValuePair<BoxCollider, BoxCollider>(body, trigger));
                }
            }
            foreach (KeyValuePair<BoxCollider, BoxCollider> pair in now)
                if (touching.Add(pair)) Send(pair.Value, "OnTriggerEnter");
            foreach (KeyValuePair<BoxCollider, BoxCollider> pair in new List<KeyValuePair<BoxCollider, BoxCollider>>(touching))
                if (!now.Contains(pair))
                {
                    touching.Remove(pair);
                    if (all.Contains(pair.Key) && all.Contains(pair.Value)) Send(pair.Value, "OnTriggerExit");
                }
        }

        static void Send(BoxCollider trigger, string message)
        {
            foreach (Component c in trigger.gameObject.components.ToArray())
                if (c is MonoBehaviour && trigger.gameObject.activeInHierarchy) Engine.Call(c, message);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float[] layerCullDistances = new float[32];

        /// <summary>From the camera along its forward: the screen's centre, the only point asked for.</summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position, transform.forward); }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = Screen.height / 2f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            return new Vector3(Screen.width / 2f + p.x / p.z * focal, Screen.height / 2f + p.y / p.z * focal, p.z);
        }
    }
}
