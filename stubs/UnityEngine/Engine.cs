// Stand-in for the Unity engine's frame loop, 2D triggers and scene loading, driven by the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static string toLoad;
        internal static int frame;
        internal static bool endOfFrame;

        public static string Scene { get; private set; }

        public static void Register(string name, Action build) => builders[name] = build;

        // Destroys every object, kept ones too, to start afresh.
        public static void Clear()
        {
            foreach (GameObject go in scene.ToList()) Kill(go);
            doomed.Clear();
            toLoad = null;
        }

        // One frame of dt seconds with these keys held; a click or other host call runs after Start.
        public static void Frame(float dt, IEnumerable<KeyCode> keys, Action during = null)
        {
            frame++;
            Time.deltaTime = dt;
            Time.time += dt;
            held = new HashSet<KeyCode>(keys);
            foreach (MonoBehaviour b in Scripts().Where(b => !b.started))
            {
                b.started = true;
                b.Send("Start");
            }
            during?.Invoke();
            Triggers();
            foreach (MonoBehaviour b in Scripts().Where(b => b.started)) b.Send("Update");
            foreach (MonoBehaviour b in Scripts()) b.Tick();
            foreach (Animator a in All<Animator>()) a.Tick();
            endOfFrame = true;
            try
            {
                foreach (MonoBehaviour b in Scripts()) b.Tick();
            }
            finally { endOfFrame = false; }
            foreach (GameObject go in doomed.ToList()) Kill(go);
            doomed.Clear();
            // A loaded scene wakes now and starts in the next frame; what it destroys on waking
            // goes at the end of that frame, as in Unity.
            if (toLoad != null)
            {
                Scene = toLoad;
                toLoad = null;
                foreach (GameObject go in scene.Where(g => !g.kept).ToList()) Kill(go);
                builders[Scene]();
            }
        }

        static List<T> All<T>() => scene.ToList().SelectMany(g => g.components.OfType<T>()).ToList();

        static List<MonoBehaviour> Scripts() => All<MonoBehaviour>();

        internal static void Kill(GameObject go)
        {
            go.dead = true;
            scene.Remove(go);
            foreach (Transform child in go.transform.children) Kill(child.gameObject);
        }

        // The one-unit squares around two objects with a Collider2D: each new overlap is one meeting.
        static void Triggers()
        {
            List<Collider2D> colliders = All<Collider2D>();
            HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 p = a.transform.position, q = b.transform.position;
                    if (Math.Abs(p.x - q.x) >= 1 || Math.Abs(p.y - q.y) >= 1) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    Message(a.gameObject, "OnTriggerEnter2D", b);
                    Message(b.gameObject, "OnTriggerEnter2D", a);
                }
            }
            touching = now;
        }

        internal static void Message(GameObject go, string method, params object[] args)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) b.Send(method, args);
        }
    }
}
