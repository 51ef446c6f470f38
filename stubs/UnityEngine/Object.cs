// Stand-in for Unity's objects and components: only what the game and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool dead;

        internal virtual bool Dead => dead;

        // As in Unity, a destroyed object compares equal to null.
        static bool Gone(Object o) => o is null || o.Dead;
        public static bool operator ==(Object a, Object b) => Gone(a) ? Gone(b) : !Gone(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);

        // Takes effect at the end of the frame, with the object's children.
        public static void Destroy(Object obj)
        {
            // Only a GameObject is queued; a component passed in is ignored, whereas Unity's
            // Destroy removes a component from its object.
            if (obj is GameObject g) Engine.doomed.Add(g);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target is GameObject g) g.kept = true;
        }

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original);
            copy.transform.position = position;
            return Wake(copy);
        }

        public static T Instantiate<T>(T original) where T : Component
        {
            GameObject copy = Wake(Copy(original.gameObject));
            return (T)copy.components[original.gameObject.components.IndexOf(original)];
        }

        static GameObject Copy(GameObject original)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag };
            copy.transform.position = original.transform.position;
            // Only the object's own components are copied, not its children, unlike Unity's
            // Instantiate, which copies the whole hierarchy; the rotation argument is ignored.
            foreach (Component c in original.components.Skip(1))
            {
                Component k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                k.Fresh();
                copy.components.Add(k);
            }
            return copy;
        }

        static GameObject Wake(GameObject go)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) b.Send("Awake");
            return go;
        }
    }

    public class GameObject : Object
    {
        public string tag;
        internal bool kept;
        bool active = true;
        internal readonly bool prefab;
        internal readonly List<Component> components = new List<Component>();
        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;

        // A prefab is kept out of the scene: it is only copied by Instantiate.
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            this.prefab = prefab;
            components.Add(new Transform { gameObject = this });
            if (!prefab) Engine.scene.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            // Made as Unity makes it, private constructors too.
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (!prefab && c is MonoBehaviour b) b.Send("Awake");
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Inactive children are included, while Unity's GetComponentsInChildren skips inactive
        /// objects unless asked to include them.
        /// </summary>
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        /// <summary>
        /// Only a flag: scripts on an inactive object still get Start, Update and triggers here,
        /// which Unity does not send to inactive objects.
        /// </summary>
        public void SetActive(bool value) => active = value;

        // The loaded scene is searched before the objects kept across loads.
        public static GameObject Find(string name) => Engine.scene.OrderBy(g => g.kept).FirstOrDefault(g => g.name == name);

        /// <summary>
        /// Inactive objects are returned too, and an unknown tag gives an empty array; Unity
        /// returns only active objects and throws for a tag that is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.scene.Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Dead => gameObject is null || gameObject.dead;
        internal virtual void Fresh() { }
    }

    public class Transform : Component
    {
        public Vector3 position;
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => up;
            set
            {
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForEndOfFrame { }

    public class MonoBehaviour : Behaviour
    {
        class Routine
        {
            public IEnumerator steps;
            public float until;
            public int frame;
            public bool endOfFrame;
        }

        internal bool started;
        List<Routine> routines = new List<Routine>();
        List<(string method, float at)> invokes = new List<(string, float)>();

        internal override void Fresh()
        {
            started = false;
            routines = new List<Routine>();
            invokes = new List<(string, float)>();
        }

        // Calls the message by name, private ones too, when this script has it.
        internal void Send(string method, params object[] args)
        {
            if (Dead) return;
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, args);
        }

        public void StartCoroutine(IEnumerator routine)
        {
            Routine r = new Routine { steps = routine };
            routines.Add(r);
            Step(r);
        }

        public void StopAllCoroutines() => routines.Clear();

        public void Invoke(string methodName, float time) => invokes.Add((methodName, Time.time + time));

        void Step(Routine r)
        {
            if (!r.steps.MoveNext())
            {
                routines.Remove(r);
                return;
            }
            r.endOfFrame = r.steps.Current is WaitForEndOfFrame;
            r.frame = Engine.frame + (Engine.endOfFrame && r.endOfFrame ? 1 : 0);
            r.until = r.steps.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        // After Update: due invokes and coroutines; at the end of the frame: those waiting for it.
        internal void Tick()
        {
            if (!Engine.endOfFrame)
            {
                foreach (var i in invokes.Where(i => i.at <= Time.time).ToList())
                {
                    invokes.Remove(i);
                    Send(i.method);
                }
            }
            foreach (Routine r in routines.ToList())
            {
                bool due = r.endOfFrame ? Engine.endOfFrame && r.frame <= Engine.frame
                    : !Engine.endOfFrame && r.frame < Engine.frame && r.until <= Time.time;
                if (due && !Dead && routines.Contains(r)) Step(r);
            }
        }
    }
}
