// Stand-in for the Unity player: the frame loop that sends the scripts their messages by name,
// the physics step and the scene loads. The host registers a builder for each scene, loads the
// first one and steps frames.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float frameStep = 0.02f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Behaviour> behaviours = new List<Behaviour>();
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static readonly HashSet<Tuple<Collider, Collider>> contacts = new HashSet<Tuple<Collider, Collider>>();
        static readonly HashSet<Tuple<Collider, Collider>> triggers = new HashSet<Tuple<Collider, Collider>>();
        internal static string activeScene, pendingScene;

        public static void RegisterScene(string name, Action builder) { builders[name] = builder; }

        // Every object of the running game, in the order they were made.
        public static IEnumerable<GameObject> allObjects { get { return objects; } }

        public static string sceneName { get { return activeScene; } }

        // Drops every object and the engine's own state, as a new run of the player.
        public static void Reset()
        {
            objects.Clear(); behaviours.Clear(); contacts.Clear(); triggers.Clear();
            activeScene = pendingScene = null;
            Time.timeScale = 1f;
            Application.quitRequested = false;
            Input.reset();
        }

        public static void LoadFirstScene(string name)
        {
            activeScene = name;
            builders[name]();
        }

        internal static void add(GameObject go) { objects.Add(go); }

        internal static void added(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null) return;
            behaviours.Add(b);
            if (c.gameObject.activeInHierarchy) awake(b);
        }

        internal static void awakeAll(GameObject go)
        {
            foreach (Behaviour b in behaviours.ToList())
                if (!b.awoken && b.gameObject.activeInHierarchy) awake(b);
        }

        static void awake(Behaviour b)
        {
            b.awoken = true;
            send(b, "Awake");
        }

        internal static void remove(GameObject go)
        {
            foreach (GameObject o in objects.ToList())
                if (o == go || descends(o, go)) objects.Remove(o);
            behaviours.RemoveAll(b => !objects.Contains(b.gameObject));
        }

        static bool descends(GameObject o, GameObject ancestor)
        {
            for (Transform p = o.transform.parent; p != null; p = p.parent)
                if (p.gameObject == ancestor) return true;
            return false;
        }

        static bool kept(GameObject o)
        {
            for (Transform t = o.transform; t != null; t = t.parent)
                if (t.gameObject.keptOnLoad) return true;
            return false;
        }

        static bool live(Behaviour b) { return b.enabled && b.gameObject.activeInHierarchy && objects.Contains(b.gameObject); }

        static void send(Component c, string message, params object[] args)
        {
            MethodInfo m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A method with any other parameter count gets nothing. So a parameterless
            // OnCollisionEnter, which Unity accepts, is never called here.
            if (m == null || m.GetParameters().Length != args.Length) return;
            try { m.Invoke(c, args); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        static void sendAll(string message)
        {
            foreach (Behaviour b in behaviours.ToList())
                if (b.started && live(b)) send(b, message);
        }

        // One frame of frameStep seconds of game time, as the Unity player runs it.
        public static void Frame()
        {
            // Each frame is frameStep seconds of game time times timeScale, not the real time
            // between frames that Unity measures.
            Time.deltaTime = frameStep * Time.timeScale;
            foreach (Behaviour b in behaviours.ToList())
            {
                if (b.started || !live(b)) continue;
                if (!b.awoken) awake(b);
                b.started = true;
                send(b, "Start");
            }
            if (Time.timeScale > 0f)
            {
                // FixedUpdate runs once per frame with the scaled step. Unity instead runs it once
                // per fixed timestep, zero or more times a frame.
                sendAll("FixedUpdate");
                stepPhysics(Time.deltaTime);
            }
            sendAll("Update");
            sendAll("LateUpdate");
            Input.endFrame();
            if (pendingScene != null) loadScene();
        }

        static void loadScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject o in objects.ToList())
                if (!kept(o)) Object.Destroy(o);
            contacts.Clear(); triggers.Clear();
            activeScene = name;
            builders[name]();
            // OnLevelWasLoaded gets no argument, so a handler taking Unity's int level index is
            // skipped.
            foreach (Behaviour b in behaviours.ToList())
                if (live(b)) send(b, "OnLevelWasLoaded");
        }

        static bool live(Component c) { return c.gameObject.activeInHierarchy && objects.Contains(c.gameObject); }

        static void stepPhysics(float dt)
        {
            List<Collider> colliders = objects.SelectMany(o => o.components.OfType<Collider>()).Where(c => c.enabled && live(c)).ToList();
            foreach (Rigidbody body in objects.SelectMany(o => o.components.OfType<Rigidbody>()).ToList())
            {
                if (body.isKinematic || !live(body)) continue;
                if (body.useGravity) body.velocity += Physics.gravity * dt;
                Collider own = body.GetComponent<Collider>();
                int steps = Math.Min(50, 1 + (int)(body.velocity.magnitude * dt / 0.005f));
                for (int i = 0; i < steps && !body.isKinematic && live(body); i++)
                {
                    body.transform.position += body.velocity * (dt / steps);
                    if (own != null) collide(body, own, colliders);
                }
            }
        }

        static void collide(Rigidbody body, Collider own, List<Collider> colliders)
        {
            foreach (Collider other in colliders)
            {
                if (other.gameObject == body.gameObject || !live(other) || !live(body)) continue;
                Tuple<Collider, Collider> pair = Tuple.Create(own, other);
                Bounds a = own.bounds, b = other.bounds;
                int axis = 0;
                float least = float.MaxValue;
                for (int k = 0; k < 3; k++)
                {
                    float pen = a.extents[k] + b.extents[k] - Math.Abs(a.center[k] - b.center[k]);
                    if (pen < least) { least = pen; axis = k; }
                }
                if (own.isTrigger || other.isTrigger)
                {
                    if (least > 0f && triggers.Add(pair))
                    {
                        send(body.gameObject, "OnTriggerEnter", other);
                        send(other.gameObject, "OnTriggerEnter", own);
                    }
                    else if (least <= 0f) triggers.Remove(pair);
                    continue;
                }
                if (least > 0f)
                {
                    // Only the moving body is pushed out and bounced, along the axis of least
                    // overlap between axis-aligned boxes. The other object's velocity is left
                    // alone, unlike Unity's solver.
                    float side = a.center[axis] >= b.center[axis] ? 1f : -1f;
                    Vector3 p = body.transform.position;
                    p[axis] += side * least;
                    body.transform.position = p;
                    Vector3 v = body.velocity;
                    if (v[axis] * side < 0f) v[axis] = -v[axis] * bounciness(own, other);
                    body.velocity = v;
                    if (contacts.Add(pair))
                    {
                        send(body.gameObject, "OnCollisionEnter", new Collision { collider = other });
                        send(other.gameObject, "OnCollisionEnter", new Collision { collider = own });
                    }
                }
                else if (least < -0.0001f && contacts.Remove(pair))
                {
                    send(body.gameObject, "OnCollisionExit", new Collision { collider = other });
                    send(other.gameObject, "OnCollisionExit", new Collision { collider = own });
                }
            }
        }

        static float bounciness(Collider a, Collider b)
        {
            return ((a.material != null ? a.material.bounciness : 0.6f) + (b.material != null ? b.material.bounciness : 0.6f)) / 2f;
        }

        static void send(GameObject go, string message, object arg)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToList())
                if (live(b)) send(b, message, arg);
        }
    }
}
