// Stand-in for what the Unity player does around the scripts: the frame loop (Awake, Start, FixedUpdate, Update,
// coroutines, then destroys and scene loads at the end of the frame) and the little 2D physics whose messages
// the scripts rely on. The host registers a builder for each scene in Engine.scenes and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using XboxCtrlrInput;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static string scene;
        internal static double time;
        internal static string sceneToLoad;
        internal static readonly List<(GameObject obj, double at)> destroyQueue = new List<(GameObject, double)>();
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double at;
            public bool stopped;
        }

        /// <summary>Back to a fresh run: no objects, prefs, held buttons or pending work.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToList()) Remove(o);
            destroyQueue.Clear();
            routines.Clear();
            touching.Clear();
            PlayerPrefs.values.Clear();
            Input.buttons.Clear();
            Input.keys.Clear();
            XCI.buttons.Clear();
            XCI.heldLastFrame.Clear();
            XCI.axes.Clear();
            Time.timeScale = 1;
            time = 0;
            scene = sceneToLoad = null;
        }

        /// <summary>Removes every object not kept by DontDestroyOnLoad and builds the named scene.</summary>
        public static void Load(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Console.WriteLine($"error: scene '{name}' is not known");
                return;
            }
            foreach (var o in objects.Where(o => !o.keep).ToList()) Remove(o);
            scene = name;
            Console.WriteLine("scene " + name);
            build();
        }

        public static void Run(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / 0.02); i++) Frame();
        }

        public static void Frame()
        {
            // Each frame advances a fixed 0.02 s times timeScale and runs FixedUpdate once, or not
            // at all while paused; Unity's frame times vary and it may run FixedUpdate several
            // times or not at all in a frame.
            time += Time.deltaTime;
            StartPending();
            if (Time.timeScale != 0)
            {
                Broadcast("FixedUpdate");
                Physics();
            }
            StartPending();
            Broadcast("Update");
            foreach (var r in routines.ToList())
            {
                if (!Live(r.owner.gameObject)) r.stopped = true;
                else if (!r.stopped && r.at <= time + 1e-6) Step(r);
            }
            routines.RemoveAll(r => r.stopped);

            if (sceneToLoad != null)
            {
                var name = sceneToLoad;
                sceneToLoad = null;
                Load(name);
            }
            var due = destroyQueue.Where(d => d.at <= time + 1e-6).ToList();
            destroyQueue.RemoveAll(due.Contains);
            foreach (var d in due) Remove(d.obj);
            XCI.heldLastFrame.Clear();
            XCI.heldLastFrame.UnionWith(XCI.buttons);
        }

        static bool Live(GameObject o) => !o.destroyed && o.activeSelf;

        /// <summary>
        /// Removing an object calls no OnDisable or OnDestroy on its scripts, unlike Unity.
        /// </summary>
        static void Remove(GameObject o)
        {
            o.destroyed = true;
            objects.Remove(o);
        }

        static void StartPending()
        {
            foreach (var o in objects.Where(Live).ToList())
                foreach (var b in o.components.OfType<MonoBehaviour>().Where(b => !b.started).ToList())
                {
                    b.started = true;
                    Call(b, "Start");
                }
        }

        static void Broadcast(string message)
        {
            foreach (var o in objects.Where(Live).ToList()) o.SendMessage(message);
        }

        /// <summary>Calls a script's method by name, with or without its one argument; errors are logged, as Unity does.</summary>
        internal static void Call(Component target, string name, object value = null)
        {
            if (!(target is MonoBehaviour)) return;
            var method = target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method == null) return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            var r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        internal static void StopCoroutine(IEnumerator body)
        {
            foreach (var r in routines.Where(r => r.body == body)) r.stopped = true;
        }

        static void Step(Routine r)
        {
            if (!r.body.MoveNext()) r.stopped = true;
            else r.at = time + (r.body.Current is WaitForSeconds wait ? wait.seconds : 0);
        }

        /// <summary>Moves the bodies, lands falling ones on solid colliders, then sends trigger and collision messages.</summary>
        static void Physics()
        {
            var colliders = objects.Where(Live).Select(o => o.GetComponent<BoxCollider2D>()).Where(c => c != null).ToList();
            // Bodies move by their velocity alone, with no gravity, unlike Unity's default
            // Rigidbody2D; a falling body with a solid box stops on the top of a solid box it went
            // through in this step.
            foreach (var body in objects.Where(Live).Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null).ToList())
            {
                var step = body.velocity * Time.deltaTime;
                var t = body.transform;
                t.position += (Vector3)step;
                var box = body.GetComponent<BoxCollider2D>();
                if (box == null || box.isTrigger || step.y >= 0) continue;
                float half = box.size.y / 2, bottom = t.position.y - half;
                foreach (var solid in colliders.Where(c => c != box && !c.isTrigger && Overlap(c, box, 0)))
                {
                    float top = solid.transform.position.y + solid.size.y / 2;
                    if (top >= bottom && top <= bottom - step.y + 1e-4f)
                    {
                        t.position.y = top + half;
                        body.velocity.y = 0;
                        bottom = top;
                    }
                }
            }

            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    BoxCollider2D a = colliders[i], b = colliders[j];
                    if (!Overlap(a, b, 0) || !Overlap(a, b, 1)) continue;
                    now.Add((a, b));
                    bool begins = !touching.Contains((a, b));
                    // Messages go to any overlapping pair of boxes, even when neither object has a
                    // Rigidbody2D, which Unity needs on at least one of them before it sends
                    // trigger or collision messages.
                    if (a.isTrigger || b.isTrigger)
                    {
                        if (!begins) continue;
                        a.gameObject.SendMessage("OnTriggerEnter2D", b);
                        b.gameObject.SendMessage("OnTriggerEnter2D", a);
                        continue;
                    }
                    if (begins)
                    {
                        a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(b.gameObject));
                        b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D(a.gameObject));
                    }
                    a.gameObject.SendMessage("OnCollisionStay2D", new Collision2D(b.gameObject));
                    b.gameObject.SendMessage("OnCollisionStay2D", new Collision2D(a.gameObject));
                }
            // Only pairs with a trigger get an exit message; OnCollisionExit2D is never sent,
            // unlike Unity.
            foreach (var (a, b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                if (Live(a.gameObject)) a.gameObject.SendMessage("OnTriggerExit2D", b);
                if (Live(b.gameObject)) b.gameObject.SendMessage("OnTriggerExit2D", a);
            }
            touching = now;
        }

        /// <summary>Whether two boxes overlap or touch along x (axis 0) or y (axis 1).</summary>
        static bool Overlap(BoxCollider2D a, BoxCollider2D b, int axis)
        {
            Vector3 pa = a.transform.position, pb = b.transform.position;
            float distance = axis == 0 ? pa.x - pb.x : pa.y - pb.y;
            float reach = axis == 0 ? (a.size.x + b.size.x) / 2 : (a.size.y + b.size.y) / 2;
            return Math.Abs(distance) <= reach + 1e-4f;
        }
    }
}
