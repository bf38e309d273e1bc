// Stand-in for the Unity engine: the frame loop that calls the scripts as Unity does, for the host program
// that builds the scenes and feeds the input.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        /// <summary>The objects of the loaded scene, in the order they were made.</summary>
        public static readonly List<GameObject> objects = new List<GameObject>();
        /// <summary>Set by Application.Quit; the host stops.</summary>
        public static bool quit;
        internal static bool loading;
        internal static float time;
        internal static int frame;
        internal static int? sceneToLoad;
        internal static readonly List<Object> destroying = new List<Object>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(MonoBehaviour owner, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly Dictionary<(GameObject, GameObject), Contact> contacts = new Dictionary<(GameObject, GameObject), Contact>();
        static readonly Loop loop = new Loop();

        internal class Routine { public MonoBehaviour owner; public IEnumerator steps; public float resumeAt; public int since; }
        class Contact { public Collider2D a, b; public bool trigger; }

        /// <summary>Runs on the loop's thread what awaits posted during the frame, as Unity's context does.</summary>
        class Loop : SynchronizationContext
        {
            readonly ConcurrentQueue<(SendOrPostCallback, object)> work = new ConcurrentQueue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) => work.Enqueue((d, state));
            public void Drain()
            {
                for (int n = work.Count; n > 0 && work.TryDequeue(out var w); n--)
                    try { w.Item1(w.Item2); } catch (Exception e) { Debug.LogError(e); }
            }
        }

        /// <summary>Keeps a host-made object out of the scene, to be copied by Instantiate.</summary>
        public static GameObject Prefab(GameObject o)
        {
            o.scene = false;
            objects.Remove(o);
            return o;
        }

        /// <summary>One frame: Start, FixedUpdate, physics, Update, coroutines, Invoke, LateUpdate, continuations,
        /// then destruction and a requested scene load; a frame takes Step seconds of real time.</summary>
        public static void Frame()
        {
            var clock = Stopwatch.StartNew();
            SynchronizationContext.SetSynchronizationContext(loop);
            Time.deltaTime = Step * Time.timeScale;
            time += Time.deltaTime;
            frame++;
            // Awake and Start are sent here, but nothing in the loop sends OnEnable or OnDisable,
            // which Unity sends whenever a behaviour or its object becomes enabled or disabled.
            foreach (var b in Live())
            {
                b.Awaken();
                if (!b.started && Running(b)) { b.started = true; Send(b, "Start"); }
            }
            // FixedUpdate and the physics step run exactly once per frame with the scaled delta,
            // so they still run, moving nothing, when Time.timeScale is 0; Unity runs no fixed
            // steps at a time scale of 0 and may run several in a long frame.
            Broadcast("FixedUpdate");
            Physics(Time.deltaTime);
            Broadcast("Update");
            foreach (var r in routines.ToList())
                if (!Running(r.owner)) routines.Remove(r);
                else if (r.since < frame && time >= r.resumeAt) { routines.Remove(r); Resume(r); }
            foreach (var i in invokes.Where(i => time >= i.due).ToList())
            {
                invokes.Remove(i);
                if (i.owner) Send(i.owner, i.method);
            }
            Broadcast("LateUpdate");
            loop.Drain();
            foreach (var o in destroying.ToList()) Kill(o);
            destroying.Clear();
            if (sceneToLoad is int index) { sceneToLoad = null; Load(index); }
            Input.keys.Clear();
            Input.mouse.Clear();
            int left = (int)(Step * 1000 - clock.ElapsedMilliseconds);
            if (left > 0) Thread.Sleep(left);
        }

        internal static void Resume(Routine r)
        {
            if (!r.steps.MoveNext()) return;
            // Only WaitForSeconds sets a delay; any other yielded value, null included, resumes on
            // a later frame, unlike Unity, where objects such as WaitForEndOfFrame or a nested
            // coroutine decide when it resumes.
            r.resumeAt = time + (r.steps.Current is WaitForSeconds w ? w.seconds : 0);
            r.since = frame;
            routines.Add(r);
        }

        static void Load(int index)
        {
            if (!SceneManagement.SceneManager.builders.TryGetValue(index, out var build))
            {
                Debug.LogError("Scene " + index + " is not in the build");
                return;
            }
            foreach (var o in objects.ToList()) Kill(o);
            objects.Clear();
            routines.Clear();
            invokes.Clear();
            contacts.Clear();
            SceneManagement.SceneManager.active = index;
            loading = true;
            try { build(); } finally { loading = false; }
            foreach (var o in objects.ToList()) o.WakeUp();
        }

        static void Kill(Object o)
        {
            if (!o) return;
            if (o is GameObject g)
            {
                foreach (var c in g.transform.children.ToList()) Kill(c.gameObject);
                foreach (var c in g.components.ToList()) Kill(c);
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy");
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        static bool Running(MonoBehaviour b) => b && b.enabled && b.gameObject.scene && b.gameObject.activeInHierarchy;

        static IEnumerable<MonoBehaviour> Live() =>
            objects.ToList().SelectMany(o => o.components.OfType<MonoBehaviour>().ToList()).Where(Running);

        static void Broadcast(string message)
        {
            foreach (var b in Live()) Send(b, message);
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls the script's own method of that name, whatever its access; an exception is logged, as Unity does.</summary>
        internal static void Send(MonoBehaviour b, string message, object argument = null)
        {
            var key = (b.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }

        /// <summary>
        /// Contacts and push-out use only each collider's bounds box, unlike Unity, which tests the
        /// colliders' real shapes.
        /// </summary>
        static void Physics(float dt)
        {
            var colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();
            foreach (var body in objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null).ToList())
            {
                if (body.bodyType == RigidbodyType2D.Static) continue;
                bool dynamic = body.bodyType == RigidbodyType2D.Dynamic;
                if (dynamic) body.velocity.y -= 9.81f * body.gravityScale * dt;
                var solid = colliders.Where(c => !c.isTrigger).ToLookup(c => c.gameObject == body.gameObject);
                for (int axis = 0; axis < 2; axis++)
                {
                    var p = body.transform.position;
                    if (axis == 0) p.x += body.velocity.x * dt; else p.y += body.velocity.y * dt;
                    body.transform.position = p;
                    if (!dynamic) continue;
                    foreach (var own in solid[true])
                        foreach (var other in solid[false])
                            PushOut(body, own, other, axis);
                }
            }

            var moving = colliders.Where(c => c.GetComponent<Rigidbody2D>() is Rigidbody2D r && r.bodyType != RigidbodyType2D.Static).ToHashSet();
            var now = new Dictionary<(GameObject, GameObject), Contact>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !moving.Contains(a) && !moving.Contains(b) || !Touch(a.bounds, b.bounds, 0.001f)) continue;
                    var key = (a.gameObject, b.gameObject);
                    // Only one contact is kept for each pair of objects, taken from the first two
                    // of their colliders found, unlike Unity, which reports each touching pair of
                    // colliders.
                    if (!now.ContainsKey(key) && !now.ContainsKey((b.gameObject, a.gameObject)))
                        now[key] = new Contact { a = a, b = b, trigger = a.isTrigger || b.isTrigger };
                }
            foreach (var pair in now)
                Notify(pair.Value, contacts.ContainsKey(pair.Key) ? "Stay2D" : "Enter2D");
            foreach (var pair in contacts.Where(p => !now.ContainsKey(p.Key)).ToList())
                Notify(pair.Value, "Exit2D");
            contacts.Clear();
            foreach (var pair in now) contacts[pair.Key] = pair.Value;
        }

        internal static bool Touch(Bounds a, Bounds b, float slack) =>
            a.min.x <= b.max.x + slack && b.min.x <= a.max.x + slack && a.min.y <= b.max.y + slack && b.min.y <= a.max.y + slack;

        /// <summary>Pushes a dynamic body out of a solid collider along one axis, against its motion, or where it
        /// overlaps least when it has none on that axis; it loses its speed into the collider.</summary>
        static void PushOut(Rigidbody2D body, Collider2D own, Collider2D other, int axis)
        {
            Bounds a = own.bounds, b = other.bounds;
            const float slack = -0.0005f;
            if (!Touch(a, b, slack)) return;
            float lo = axis == 0 ? b.min.x - a.max.x : b.min.y - a.max.y;
            float hi = axis == 0 ? b.max.x - a.min.x : b.max.y - a.min.y;
            float across = axis == 0 ? Math.Min(a.max.y - b.min.y, b.max.y - a.min.y) : Math.Min(a.max.x - b.min.x, b.max.x - a.min.x);
            float speed = axis == 0 ? body.velocity.x : body.velocity.y;
            if (speed == 0 && Math.Min(-lo, hi) > across) return;
            float push = speed > 0 || speed == 0 && -lo < hi ? lo : hi;
            var p = body.transform.position;
            if (axis == 0) p.x += push; else p.y += push;
            body.transform.position = p;
            if (push * speed < 0)
                if (axis == 0) body.velocity.x = 0; else body.velocity.y = 0;
        }

        static void Notify(Contact c, string phase)
        {
            string message = (c.trigger ? "OnTrigger" : "OnCollision") + phase;
            Tell(c.a.gameObject, message, c.trigger ? c.b : new Collision2D { gameObject = c.b.gameObject, collider = c.b });
            Tell(c.b.gameObject, message, c.trigger ? c.a : new Collision2D { gameObject = c.a.gameObject, collider = c.a });
        }

        static void Tell(GameObject o, string message, object argument)
        {
            foreach (var b in o.components.OfType<MonoBehaviour>().ToList())
                if (Running(b)) Send(b, message, argument);
        }
    }
}
