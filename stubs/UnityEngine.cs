// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which cannot run here: only the
// members that the game's scripts and the example call, plus Engine, a small loop of the stand-in's
// own that sends messages, steps frames on a simulated clock and resumes coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3 normalized
        {
            get
            {
                float length = (float)Math.Sqrt(x * x + y * y + z * z);
                return length > 0 ? new Vector3(x / length, y / length, z / length) : this;
            }
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }
    }

    public class GameObject
    {
        public string name;
        /// <summary>
        /// Any string can be stored as a tag in this stub, while Unity throws when assigned a tag
        /// that is not defined in the project's tag list.
        /// </summary>
        public string tag = "Untagged";
        public Transform transform;
        bool active = true;
        readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf
        {
            get { return active; }
        }

        internal bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal IEnumerable<Component> Components
        {
            get { return components; }
        }

        /// <summary>
        /// Only the flag changes in this stub; Unity also calls OnEnable or OnDisable and stops the
        /// object's coroutines on deactivation, which Engine here never does.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>
        /// A message that no component has a method for is dropped silently in this stub, while
        /// Unity's default options log an error for it.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            Engine.SendMessage(this, methodName, value);
        }

        public static GameObject Find(string name)
        {
            return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 forward = new Vector3(0, 0, 1);
        internal Transform parent;
        readonly List<Transform> children = new List<Transform>();

        public string name
        {
            get { return gameObject.name; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Unlike Unity, this stub keeps the child in an earlier parent's list and throws on null
        /// instead of moving the child to the scene root.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            parent = newParent;
            parent.children.Add(this);
        }

        public void LookAt(Transform target)
        {
            forward = (target.position - position).normalized;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(routine);
        }
    }

    public class Collider : Component
    {
    }

    public class Animator : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        // Recorded by the stand-in: how often Play was called.
        public int playCount;

        public void Play()
        {
            playCount++;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held in memory in this stub, so values last for the process only and outlive
        /// Engine.Clear; Unity saves PlayerPrefs between runs.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return ints.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }

    // The engine's part: the scene's objects, the clock, message sending and the coroutines.
    public static class Engine
    {
        const float frameTime = 0.05f;
        const float tolerance = 0.0001f;

        class Routine
        {
            public IEnumerator body;
            public int frame;
            public float time;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static int frame;
        static float time;

        // Starts a new scene: no objects, no coroutines, the clock at zero.
        public static void Clear()
        {
            objects.Clear();
            routines.Clear();
            frame = 0;
            time = 0;
        }

        internal static void SendMessage(GameObject target, string methodName, object value)
        {
            foreach (Component component in target.Components.ToList())
            {
                Invoke(component, methodName, value);
            }
        }

        // Runs frames until the given seconds of the clock have passed.
        public static void Run(float seconds)
        {
            float end = time + seconds;
            while (time < end - tolerance)
            {
                frame++;
                time += frameTime;
                foreach (GameObject gameObject in objects.Where(o => o.activeInHierarchy).ToList())
                {
                    foreach (Behaviour behaviour in gameObject.Components.OfType<Behaviour>().Where(b => b.enabled).ToList())
                    {
                        Invoke(behaviour, "Update", null);
                    }
                }
                foreach (Routine routine in routines.Where(r => frame >= r.frame && time >= r.time - tolerance).ToList())
                {
                    routines.Remove(routine);
                    Resume(routine.body);
                }
            }
        }

        // Runs a coroutine to its next yield and schedules the rest.
        internal static void Resume(IEnumerator body)
        {
            if (body.MoveNext())
            {
                WaitForSeconds wait = body.Current as WaitForSeconds;
                routines.Add(new Routine { body = body, frame = frame + 1, time = time + (wait == null ? 0 : wait.seconds) });
            }
        }

        static void Invoke(Component component, string methodName, object value)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = string.Empty;
    }

    public class Image : Behaviour
    {
    }
}
