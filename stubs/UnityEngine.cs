// A plain stand-in for the Unity engine, not the engine: only the UnityEngine, SceneManagement, UI,
// InputSystem and TMPro members that the scripts and example/ call, each doing the plain work that
// lets the scripts run. No rendering, no animation playback, no rotation or scale.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        // Copies the object with its components, each rebound to the copy, and its position.
        public static GameObject Instantiate(GameObject original)
        {
            // The copy is always active, gets no Awake and has no child objects copied; Unity
            // keeps the original's active state, copies children and runs Awake on an active copy.
            var copy = new GameObject { tag = original.tag };
            copy.components.Clear();
            foreach (var c in original.components)
            {
                var clone = (Component)c.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }
        /// <summary>
        /// Takes effect at once and leaves a component untouched; Unity destroys at the end of the
        /// frame and can remove a single component.
        /// </summary>
        public static void Destroy(Object obj) => GameObject.live.Remove(obj as GameObject);
        public static T[] FindObjectsOfType<T>() where T : Object =>
            GameObject.live.Where(o => o.activeSelf).SelectMany(o => o.components.Prepend<Object>(o)).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal static List<GameObject> live = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform => GetComponent<Transform>();

        public GameObject()
        {
            components.Add(new Transform { gameObject = this });
            live.Add(this);
        }
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public void SetActive(bool value) => activeSelf = value;
        // Calls the method of that name, public or private, on each component that has it.
        public void SendMessage(string methodName, object value = null)
        {
            // Inactive objects get the message too, and a message nobody handles passes silently;
            // Unity skips inactive objects and by default logs an error.
            foreach (var c in components.ToArray())
            {
                var m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                m?.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set { on = value; if (!value) Physics2D.Forget(this); }
        }
    }

    public class MonoBehaviour : Behaviour { }
    public class ScriptableObject : Object { }
    public class Sprite : Object { }
    public class SpriteRenderer : Component { public bool flipX; }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        /// <summary>
        /// Assigning it keeps localPosition, so the world position follows the new parent; Unity
        /// keeps the world position.
        /// </summary>
        public Transform parent;
        public Vector3 position
        {
            get => localPosition + (parent?.position ?? default);
            set => localPosition = value - (parent?.position ?? default);
        }
    }

    public record struct Vector2(float x, float y)
    {
        public static readonly Vector2 zero = new Vector2(0, 0), left = new Vector2(-1, 0), right = new Vector2(1, 0);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public record struct Vector3(float x, float y, float z = 0)
    {
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public record struct Vector2Int(int x, int y);

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) => rng = new System.Random(seed);
        // min inclusive, max exclusive, in either order: Range(1, 0) is 1.
        public static int Range(int min, int max) => min <= max ? rng.Next(min, max) : min - rng.Next(min - max);
    }

    public static class Time
    {
        public static float deltaTime = 0.02f, fixedDeltaTime = 0.02f;
    }

    public static class Application
    {
        public static event Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) => SetBool(name, true);
        public bool GetBool(string name) => parameters.GetValueOrDefault(name);
    }

    public struct ContactFilter2D { }
    public struct RaycastHit2D { }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        // Whether this box, moved by shift, overlaps the other one; both are centred on their transforms.
        internal bool Overlaps(BoxCollider2D other, Vector2 shift)
        {
            Vector3 d = transform.position - other.transform.position;
            return Math.Abs(d.x + shift.x) * 2 < size.x + other.size.x && Math.Abs(d.y + shift.y) * 2 < size.y + other.size.y;
        }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 position => transform.position;
        /// <summary>
        /// Moves at once; Unity applies it at the next physics step.
        /// </summary>
        public void MovePosition(Vector2 position) => transform.position = position;
        /// <summary>
        /// Tests overlap at the end point only, unlike Unity's swept cast.
        /// </summary>
        public int Cast(Vector2 direction, ContactFilter2D filter, List<RaycastHit2D> results, float distance)
        {
            results.Clear();
            var box = GetComponent<BoxCollider2D>();
            foreach (var other in FindObjectsOfType<BoxCollider2D>())
                if (other.enabled && !other.isTrigger && other.gameObject != gameObject && box.Overlaps(other, direction * distance))
                    results.Add(new RaycastHit2D());
            return results.Count;
        }
    }

    public static class Physics2D
    {
        static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
        internal static void Forget(Behaviour box) => touching.RemoveWhere(p => p.Item1 == box || p.Item2 == box);
        // Sends OnTriggerEnter2D to both sides of each trigger contact that is new since the last call.
        public static void Simulate(float step)
        {
            var boxes = Object.FindObjectsOfType<BoxCollider2D>().Where(b => b.enabled).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                    if ((boxes[i].isTrigger || boxes[j].isTrigger) && boxes[i].Overlaps(boxes[j], Vector2.zero)
                        && now.Add((boxes[i], boxes[j])) && !touching.Contains((boxes[i], boxes[j])))
                    {
                        boxes[i].gameObject.SendMessage("OnTriggerEnter2D", boxes[j]);
                        boxes[j].gameObject.SendMessage("OnTriggerEnter2D", boxes[i]);
                    }
            touching = now;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public record struct Scene(string name);

    public static class SceneManager
    {
        static Scene active = new Scene("");
        public static event Action<Scene> sceneLoaded;
        // Ends every live object, then lets the host build the scene.
        public static void LoadScene(string name)
        {
            // The new scene is built before this returns; Unity finishes loading in the next
            // frame.
            GameObject.live.Clear();
            active = new Scene(name);
            sceneLoaded?.Invoke(active);
        }
        public static Scene GetActiveScene() => active;
    }
}

namespace UnityEngine.UI
{
    public class Image : Component { public Sprite sprite; }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.Component { public string text; }
}

namespace UnityEngine.InputSystem
{
    public record InputValue(object value)
    {
        public T Get<T>() => (T)value;
    }
}
