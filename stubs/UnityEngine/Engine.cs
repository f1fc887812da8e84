// Stand-in for the Unity engine: objects, components, scenes and the frame loop, only as far as
// src/ calls them. Engine is the host's side: the loaded scene, how a scene is built, and Frame().
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;
        internal virtual bool Gone => destroyed;

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.Gone ? b is null || b.Gone : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be cloned in this stub; the cast throws for a component, unlike
        /// Unity, whose Instantiate also takes a component and returns the clone's matching
        /// component.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            var source = (GameObject)(Object)original;
            var clone = new GameObject(source.name + "(Clone)") { active = source.active };
            clone.components = source.components.Select(c => c.CopyTo(clone)).ToList();
            return (T)(Object)clone;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var clone = Instantiate(original) as GameObject;
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            return (T)(Object)clone;
        }

        /// <summary>
        /// Destroying a component throws here on the cast, unlike Unity, which removes just that
        /// component. A GameObject leaves the scene at the end of Engine.Frame, after Update.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            Engine.scene.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public static GameObject Find(string name) => Engine.scene.FirstOrDefault(g => g.active && g.name == name);
    }

    public class Component : Object
    {
        internal bool started;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool Gone => gameObject.destroyed;

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Component { }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation;
        public Vector3 right => rotation * new Vector3(1, 0, 0);
        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
    }

    public class SerializeField : Attribute { }

    public static class Time
    {
        /// <summary>
        /// A fixed 0.02 seconds every frame in this stub, where Unity gives the measured length of
        /// the last frame.
        /// </summary>
        public static float deltaTime => Engine.step;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void Quit() => Engine.quit = true;
    }

    /// <summary>The host's side of the engine: the loaded scene and the frame loop.</summary>
    public static class Engine
    {
        public const float step = 0.02f;
        public static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly List<GameObject> doomed = new List<GameObject>();
        /// <summary>Builds the objects of the scene with the given name; set by the host.</summary>
        public static Action<string> build;
        public static string sceneName;
        internal static string pending;
        public static bool quit;

        /// <summary>Takes an object out of the scene, as a prefab asset.</summary>
        public static GameObject Asset(GameObject prefab)
        {
            scene.Remove(prefab);
            return prefab;
        }

        /// <summary>The components of type T on the active objects of the scene.</summary>
        internal static IEnumerable<T> Active<T>() where T : Component =>
            scene.Where(g => g.active).Select(g => g.GetComponent<T>()).Where(c => c != null);

        public static void Load(string name)
        {
            scene.ForEach(g => g.destroyed = true);
            scene.Clear();
            pending = null;
            sceneName = name;
            build(name);
        }

        public static void Frame()
        {
            Send("Start");
            Send("FixedUpdate");
            Physics2D.Step();
            Send("Update");
            doomed.ForEach(g => { g.destroyed = true; scene.Remove(g); });
            doomed.Clear();
            if (pending != null) Load(pending);
            Input.previous = Input.held;
        }

        // Unity's message methods are private, so they are found by name.
        static void Send(string message)
        {
            foreach (var component in scene.ToArray().SelectMany(g => g.components.ToArray()))
            {
                if (!(component is MonoBehaviour) || !component.gameObject.active || component.Gone || component.started != (message != "Start")) continue;
                component.started = true;
                var method = component.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (method != null) ((Action)method.CreateDelegate(typeof(Action), component))();
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pending = sceneName;
    }
}
