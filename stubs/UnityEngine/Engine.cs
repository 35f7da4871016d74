// A plain stand-in for the engine, not the engine itself: the host's frame loop, time, input and logging.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host: holds the scene and plays it frame by frame.</summary>
    public static class Engine
    {
        internal static List<GameObject> roots = new List<GameObject>();
        static List<(GameObject obj, float at)> doomed = new List<(GameObject, float)>();
        static List<(MonoBehaviour owner, IEnumerator routine, float at)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>Starts an empty scene.</summary>
        public static void Clear()
        {
            End();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
            Time.time = 0;
            Input.Release();
            SceneManager.lastLoaded = -1;
        }

        /// <summary>Keeps an object out of the scene, as a prefab.</summary>
        public static GameObject Prefab(GameObject obj)
        {
            roots.Remove(obj);
            return obj;
        }

        /// <summary>Every active object of the scene.</summary>
        public static List<GameObject> Objects()
        {
            var all = new List<GameObject>();
            foreach (GameObject root in roots.ToArray())
            {
                Collect(root, all);
            }
            return all;
        }

        static void Collect(GameObject g, List<GameObject> all)
        {
            if (g.active)
            {
                all.Add(g);
                foreach (Transform child in g.transform.children)
                {
                    Collect(child.gameObject, all);
                }
            }
        }

        internal static List<T> Components<T>() => Objects().SelectMany(g => g.components.OfType<T>()).ToList();

        static List<MonoBehaviour> Scripts() => Components<MonoBehaviour>().FindAll(m => m.enabled);

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        static void Frame()
        {
            foreach (MonoBehaviour m in Scripts())
            {
                Wake(m);
                if (!m.started)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            }
            // In this stub, FixedUpdate runs exactly once per frame after a fixed 0.02 s step.
            // Unity instead runs it zero or more times per frame on its own fixed clock.
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour m in Scripts().FindAll(m => m.started))
            {
                Send(m, "FixedUpdate");
            }
            Physics.Step();
            foreach (MonoBehaviour m in Scripts().FindAll(m => m.started))
            {
                Send(m, "Update");
            }
            foreach (NavMeshAgent agent in Components<NavMeshAgent>())
            {
                agent.Step();
            }
            foreach (Animator animator in Components<Animator>())
            {
                animator.Step();
            }
            foreach (var r in routines.ToArray())
            {
                if (Due(r.at))
                {
                    routines.Remove(r);
                    Resume(r.owner, r.routine);
                }
            }
            foreach (var d in doomed.ToArray())
            {
                if (Due(d.at))
                {
                    doomed.Remove(d);
                    Kill(d.obj);
                }
            }
            Input.down.Clear();
        }

        static bool Due(float at) => Time.time + 0.001f >= at;

        internal static void Wake(MonoBehaviour m)
        {
            if (!m.awoken && m.gameObject.inScene && m.gameObject.activeInHierarchy)
            {
                m.awoken = true;
                Send(m, "Awake");
            }
        }

        /// <summary>Calls the method of that name on the script, if it has one, as the engine's messages do.</summary>
        internal static void Send(Component target, string message, params object[] args)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null || target.dead)
            {
                return;
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        internal static void SendAll(GameObject g, string message, params object[] args)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().Where(m => m.enabled).ToList())
            {
                Send(m, message, args);
            }
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.dead && routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                routines.Add((owner, routine, Time.time + (wait == null ? 0.01f : wait.seconds)));
            }
        }

        internal static void Destroy(GameObject obj, float at) => doomed.Add((obj, at));

        internal static void Kill(GameObject obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            Transform up = obj.transform.parent;
            if (up is null)
            {
                roots.Remove(obj);
            }
            else
            {
                up.children.Remove(obj.transform);
            }
            MarkDestroyed(obj);
        }

        static void MarkDestroyed(GameObject g)
        {
            g.destroyed = true;
            foreach (Transform child in g.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        /// <summary>Destroys every object of the scene.</summary>
        internal static void End()
        {
            foreach (GameObject root in roots.ToArray())
            {
                Kill(root);
            }
        }

        /// <summary>Points the copy's references to objects inside the copy.</summary>
        internal static void Remap(object target, Dictionary<Object, Object> map)
        {
            for (Type type = target.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(target);
                    if (value is Object o && map.TryGetValue(o, out Object copy))
                    {
                        field.SetValue(target, copy);
                    }
                    else if (value is IList list)
                    {
                        IList fresh = value is Array a ? (IList)a.Clone() : (IList)Activator.CreateInstance(value.GetType(), value);
                        for (int i = 0; i < fresh.Count; i++)
                        {
                            if (fresh[i] is Object e && map.TryGetValue(e, out Object c))
                            {
                                fresh[i] = c;
                            }
                        }
                        field.SetValue(target, fresh);
                    }
                    else if (value is IDictionary)
                    {
                        field.SetValue(target, Activator.CreateInstance(value.GetType(), value));
                    }
                }
            }
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// This stub fixes deltaTime at 0.02, whereas Unity's is the measured length of the last
        /// frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
    }

    public enum KeyCode
    {
        A,
        D,
        G,
        S,
        W,
        LeftShift,
        Mouse0,
        Mouse1
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        /// <summary>Holds the key down; it counts as pressed until the end of the next frame.</summary>
        public static void Press(KeyCode key)
        {
            held.Add(key);
            down.Add(key);
        }

        /// <summary>Lets go of every key.</summary>
        public static void Release() => held.Clear();

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);

        /// <summary>
        /// In this stub, axes jump straight to -1, 0 or 1 with no smoothing, unlike Unity's default
        /// keyboard axes.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Horizontal" ? Axis(KeyCode.D, KeyCode.A) : Axis(KeyCode.W, KeyCode.S);

        static float Axis(KeyCode plus, KeyCode minus) => (GetKey(plus) ? 1 : 0) - (GetKey(minus) ? 1 : 0);
    }

    public static class Debug
    {
        /// <summary>
        /// This stub writes logs to standard error rather than to Unity's console.
        /// </summary>
        public static void Log(object message) => Console.Error.WriteLine(message);

        /// <summary>
        /// This stub draws nothing.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color)
        {
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// This stub adds nothing, whereas Unity's AddComponent also adds the required component.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
