// A plain stand-in for the engine, not the engine itself: objects, components and transforms.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal virtual bool dead => false;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.dead, bNull = b is null || b.dead;
            return aNull || bNull ? aNull == bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        internal Object Clone() => (Object)MemberwiseClone();

        /// <summary>
        /// Only a GameObject can be destroyed here: a component fails the cast, where Unity removes
        /// just that component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) => Engine.Destroy((GameObject)obj, Time.time + t);

        public static void DestroyImmediate(Object obj) => Engine.Kill((GameObject)obj);

        /// <summary>A copy of the original with its children and components, references inside it pointing at the copy.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = original.Copy(map);
            foreach (Object o in map.Values)
            {
                if (o is Component c)
                {
                    Engine.Remap(c, map);
                }
            }
            Engine.roots.Add(copy);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            foreach (Object o in map.Values)
            {
                if (o is MonoBehaviour m)
                {
                    m.awoken = m.started = false;
                    Engine.Wake(m);
                }
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, destroyed;
        internal List<Component> components = new List<Component>();

        /// <summary>A new object at the scene's root.</summary>
        public GameObject(string name)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            Engine.roots.Add(this);
        }

        internal override bool dead => destroyed;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        internal bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool inScene => transform.parent is null ? Engine.roots.Contains(this) : transform.parent.gameObject.inScene;

        /// <summary>
        /// Only flips the flag: no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default;
        }

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>
        /// RequireComponent is not read, so no required component is added, unlike Unity.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour m)
            {
                Engine.Wake(m);
            }
            return c;
        }

        /// <summary>
        /// A tag that is not defined gives null here, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects().Find(g => g.tag == tag);

        internal GameObject Copy(Dictionary<Object, Object> map)
        {
            GameObject g = (GameObject)Clone();
            map[this] = g;
            g.components = new List<Component>();
            foreach (Component c in components)
            {
                g.components.Add((Component)(map[c] = c.Clone()));
            }
            foreach (Transform t in transform.children)
            {
                t.gameObject.Copy(map);
            }
            return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal override bool dead => gameObject.destroyed;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public bool CompareTag(string tag) => gameObject.tag == tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public T GetComponentInParent<T>()
        {
            T found = GetComponent<T>();
            return found != null || transform.parent is null ? found : transform.parent.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component
    {
        Vector3 localPosition;
        Quaternion localRotation = Quaternion.identity;
        Transform up;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => up is null ? localPosition : up.position + up.rotation * localPosition;
            set => localPosition = up is null ? value : Quaternion.Inverse(up.rotation) * (value - up.position);
        }

        public Quaternion rotation
        {
            get => up is null ? localRotation : up.rotation * localRotation;
            set => localRotation = up is null ? value : Quaternion.Inverse(up.rotation) * value;
        }

        /// <summary>Setting it keeps the world pose.</summary>
        public Transform parent
        {
            get => up;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (up is null)
                {
                    Engine.roots.Remove(gameObject);
                }
                else
                {
                    up.children.Remove(this);
                }
                up = value;
                if (up is null)
                {
                    Engine.roots.Add(gameObject);
                }
                else
                {
                    up.children.Add(this);
                }
                position = p;
                rotation = r;
            }
        }

        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
    }
}
