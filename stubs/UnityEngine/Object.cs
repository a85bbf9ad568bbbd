// Stand-in of the Unity engine, not the engine itself: the objects, components and scripts that the
// game's code uses, with only the members that it calls, behaving as Unity documents them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        /// <summary>A copy of a GameObject with its children and components, at the same place.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Only a GameObject can be copied here: for a component the cast gives null and the
            // next line throws, whereas Unity copies the component's GameObject and returns the
            // copied component.
            GameObject source = original as GameObject;
            return source.Copy(null) as T;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            Engine.destroyQueue.Add(obj);
        }

        // A destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aGone = (object)a == null || a.destroyed, bGone = (object)b == null || b.destroyed;
            return aGone || bGone ? aGone && bGone : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return ReferenceEquals(this, other); }
        public override int GetHashCode() { return base.GetHashCode(); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool active = true;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// Only sets the flag: unlike Unity, no OnEnable or OnDisable is sent to the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) { active = value; }

        /// <summary>Awake runs as the component is added.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour script)
            {
                script.started = false;
                // Awake is sent even when the object is inactive, unlike Unity, which waits until
                // the object becomes active; OnEnable is not sent here.
                Engine.Send(script, "Awake");
            }
        }

        public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }

        /// <summary>Inactive objects, and those under an inactive parent, are not found.</summary>
        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy); }
        /// <summary>
        /// A tag that is not defined gives null, or an empty array, in this stub, unlike Unity,
        /// which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
        }

        internal GameObject Copy(Transform parent)
        {
            // Unlike Unity's Instantiate, the copy keeps the plain name without "(Clone)", its
            // scripts get Awake before its children are copied, and cloned fields still point at
            // the original's objects rather than at the copies.
            GameObject copy = new GameObject(name) { tag = tag, active = active };
            copy.transform.parent = parent;
            copy.transform.localPosition = parent == null ? transform.position : transform.localPosition;
            copy.transform.rotation = transform.rotation;
            foreach (Component component in components.Where(c => c != transform))
            {
                copy.Attach(component.Clone());
            }
            foreach (Transform child in transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        internal Component Clone() { return (Component)MemberwiseClone(); }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>A child follows its parent; setting the parent keeps the world position.</summary>
    public class Transform : Component
    {
        Vector3 local;
        Quaternion localRotation = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 keptPosition = position;
                Quaternion keptRotation = rotation;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = keptPosition;
                rotation = keptRotation;
            }
        }

        public Vector3 position
        {
            get { return parent == null ? local : parent.position + parent.rotation * local; }
            set { local = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        }

        public Vector3 localPosition { get { return local; } set { local = value; } }

        public Quaternion rotation
        {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform FindChild(string childName) { return children.FirstOrDefault(c => c.name == childName); }

        /// <summary>Moves along the object's own axes.</summary>
        public void Translate(Vector3 translation) { position += rotation * translation; }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time) { Engine.Schedule(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Schedule(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }

        /// <summary>Runs to its first yield at once.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.Start(this, routine, null); }
        public Coroutine StartCoroutine(string methodName) { return Engine.Start(this, (IEnumerator)Engine.Send(this, methodName), methodName); }

        /// <summary>Stops only the coroutines that were started by that name.</summary>
        public void StopCoroutine(string methodName) { Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    public class Coroutine { }
}
