// A plain stand-in for the Unity engine: the scene, and the frame loop that calls the scripts as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>The build's scenes: each builds its objects into the current scene.</summary>
        public static Action[] Scenes = new Action[0];
        /// <summary>Receives each event a player would see or hear.</summary>
        public static Action<string> Output = delegate { };
        public static bool HasQuit;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static int frames;
        internal static int sceneToLoad = -1;
        static bool loading;
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resume;
        }

        /// <summary>The active objects of the current scene.</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(o => o.activeInHierarchy).ToList();

        internal static void Event(string what)
        {
            if (!loading) Output(what);
        }

        /// <summary>Takes an object out of the scene: a prefab, an asset that gets no messages.</summary>
        public static GameObject Prefab(GameObject go)
        {
            objects.Remove(go);
            foreach (Transform child in go.transform.children) Prefab(child.gameObject);
            return go;
        }

        /// <summary>Replaces the current scene with scene <paramref name="index"/> of the build.</summary>
        public static void LoadScene(int index)
        {
            foreach (GameObject go in objects.ToList()) Discard(go);
            routines.Clear();
            destroying.Clear();
            touching.Clear();
            sceneToLoad = -1;
            Event("scene " + index);
            loading = true;
            Scenes[index]();
            loading = false;
            foreach (GameObject go in objects.ToList()) Awaken(go);
        }

        /// <summary>Runs one frame with the input as it is held.</summary>
        public static void Frame()
        {
            // One FixedUpdate and one physics step run per frame whatever time has passed, where
            // Unity runs as many fixed steps as the elapsed time calls for.
            Call("FixedUpdate");
            Step();
            Call("Update");
            foreach (Routine routine in routines.ToList())
            {
                if (!Live(routine.owner)) routines.Remove(routine);
                else if (Time.time >= routine.resume - 0.001f) Resume(routine);
            }
            foreach (ParticleSystem system in Live<ParticleSystem>()) system.Tick();
            foreach (GameObject go in destroying.Where(go => !go.destroyed && objects.Contains(go)).ToList())
            {
                Event("- " + go.name);
                go.transform.parent = null;
                Discard(go);
            }
            destroying.Clear();
            frames++;
            if (sceneToLoad >= 0) LoadScene(sceneToLoad);
        }

        static void Discard(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component component in go.components) component.destroyed = true;
            foreach (Transform child in go.transform.children) Discard(child.gameObject);
        }

        internal static void Awaken(GameObject go)
        {
            if (!go.activeInHierarchy || !objects.Contains(go)) return;
            foreach (Component component in go.components.Where(c => !c.awoken).ToList())
            {
                component.awoken = true;
                component.Wake();
            }
            foreach (Transform child in go.transform.children.ToList()) Awaken(child.gameObject);
        }

        internal static GameObject Copy(GameObject source, Vector3 position)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = Clone(source, map);
            // References inside the copied hierarchy point at the copy, as in Unity.
            foreach (Component component in map.Values.OfType<Component>())
                for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out Object mapped))
                            field.SetValue(component, mapped);
            copy.transform.position = position;
            Event($"+ {copy.name} ({position.x:0.##}, {position.y:0.##})");
            Awaken(copy);
            return copy;
        }

        static GameObject Clone(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag };
            copy.transform.localScale = source.transform.localScale;
            copy.activeSelf = source.activeSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component component in source.components)
            {
                Component clone = component.Copy();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = Clone(child.gameObject, map);
                childCopy.transform.position = child.position - source.transform.position;
                childCopy.transform.parent = copy.transform;
            }
            return copy;
        }

        static bool Live(Component c) => !c.destroyed && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        static List<T> Live<T>() where T : Component => objects.SelectMany(o => o.components).OfType<T>().Where(Live).ToList();

        // Start once before a behaviour's first FixedUpdate or Update, then the message.
        static void Call(string message)
        {
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>().Where(b => !b.started))
            {
                if (!Live(behaviour)) continue;
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in Live<MonoBehaviour>())
                if (behaviour.started && Live(behaviour)) Send(behaviour, message);
        }

        /// <summary>Calls a script's own method by name, as Unity sends its messages.</summary>
        internal static void Send(Component target, string message, object arg = null)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, message), out MethodInfo method))
                methods[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }

        static void SendAll(GameObject go, string message, object arg)
        {
            foreach (MonoBehaviour behaviour in go.components.OfType<MonoBehaviour>().Where(Live).ToList()) Send(behaviour, message, arg);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Resume(new Routine { owner = owner, body = body });
            return new Coroutine();
        }

        static void Resume(Routine routine)
        {
            if (!routine.body.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            // Any other yielded value waits one frame, including a Coroutine, which in Unity would
            // wait for that coroutine to finish.
            routine.resume = Time.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime);
            if (!routines.Contains(routine)) routines.Add(routine);
        }

        // The physics step: bodies move, then touching boxes send their messages.
        static void Step()
        {
            foreach (Rigidbody2D body in Live<Rigidbody2D>()) body.Move();
            var now = new HashSet<(Collider2D, Collider2D)>();
            List<Collider2D> colliders = Live<Collider2D>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Rigidbody2D bodyA = a.attachedRigidbody, bodyB = b.attachedRigidbody;
                    if ((bodyA == null && bodyB == null) || bodyA == bodyB || !Live(a) || !Live(b) || !a.Overlaps(b)) continue;
                    // Contacts are only remembered in touching to pick Enter over Stay; when a
                    // pair parts nothing is sent, unlike Unity, which sends OnTriggerExit2D or
                    // OnCollisionExit2D.
                    bool first = !touching.Contains((a, b));
                    now.Add((a, b));
                    if (a.isTrigger || b.isTrigger)
                    {
                        string message = first ? "OnTriggerEnter2D" : "OnTriggerStay2D";
                        SendAll(a.gameObject, message, b);
                        SendAll(b.gameObject, message, a);
                        continue;
                    }
                    // Only a body against a bodyless box is pushed apart; two overlapping bodies
                    // get OnCollisionEnter2D but are left overlapping, unlike Unity's solver,
                    // which separates them.
                    if (bodyA == null) bodyB.Bounce(b, a);
                    else if (bodyB == null) bodyA.Bounce(a, b);
                    if (!first) continue;
                    SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            touching = now;
        }
    }
}
