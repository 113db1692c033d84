// Stand-in for the Unity engine's scripting API (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement):
// only the members the game's scripts call, plus the state the host sets or reads.
// There is no screen or speaker: print and AudioSource.Play write to standard output. Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Takes effect at the end of the frame, or t seconds of game time later.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            // A component passed here is ignored, where Unity would destroy that component.
            if (obj is GameObject go) Engine.destroyQueue.Add((go, Engine.time + t));
        }

        /// <summary>
        /// A component passed here throws InvalidCastException, where Unity keeps the component's
        /// object.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).keep = true;

        /// <summary>A new scene object with copies of the original's components and their field values.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            copy.transform.position = position;
            foreach (var component in original.components.Where(c => !(c is Transform)))
                copy.Attach((Component)component.MemberwiseClone());
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        internal bool keep, destroyed;
        internal readonly bool inScene;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }

        GameObject(string name, bool inScene)
        {
            this.name = name;
            this.inScene = inScene;
            if (inScene) Engine.objects.Add(this);
            AddComponent<Transform>();
        }

        /// <summary>For the host: an object that Instantiate copies, kept out of the scene.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        public GameObject gameObject => this;
        public Transform transform => GetComponent<Transform>();
        public void SetActive(bool value) => activeSelf = value;
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        internal Component Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            // Awake runs the moment a component is added, before a builder such as Scenes sets its
            // fields, whereas Unity awakens scene objects with their fields already loaded; a
            // component added while its object is inactive is never awakened, even after
            // SetActive(true).
            if (inScene && activeSelf) Engine.Call(component, "Awake");
            return component;
        }

        /// <summary>Calls the method of that name, private ones included, on each of the object's scripts.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A method name that no script has is passed over silently; Unity's SendMessage logs
            // an error by default.
            foreach (var component in components.ToList()) Engine.Call(component, methodName, value);
        }

        /// <summary>
        /// An unknown tag gives an empty array here, unlike Unity, which throws.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Engine.objects.Where(o => o.activeSelf && o.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);

        /// <summary>Runs the routine at once up to its first yield; starting a stopped one resumes it.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(routine);
    }

    public class Transform : Component
    {
        public Vector3 position;
        // The stand-in keeps no rotation, so local directions are the world's.
        public Vector3 forward => Vector3.forward;
        public void Translate(Vector3 translation) => position += translation;
        public Vector3 TransformDirection(Vector3 direction) => direction;
    }

    public enum ForceMode2D { Force, Impulse }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float mass = 1;
        public bool freezeRotation;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) =>
            velocity += force * ((mode == ForceMode2D.Force ? Time.deltaTime : 1) / mass);
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class Collision2D
    {
        public Collision2D(GameObject gameObject) => this.gameObject = gameObject;
        public GameObject gameObject { get; }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Component
    {
        public RuntimeAnimatorController runtimeAnimatorController;
        public readonly SortedDictionary<string, bool> parameters = new SortedDictionary<string, bool>();
        public void SetBool(string name, bool value) => parameters[name] = value;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public float pitch = 1;
        public void Play() => Console.WriteLine("sound " + clip?.name);
        public void Stop() { }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are kept only in memory for the process, whereas Unity saves them between runs.
        /// </summary>
        internal static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static void SetInt(string key, int value) => values[key] = value;
        public static int GetInt(string key) => values.TryGetValue(key, out var v) && v is int i ? i : 0;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static float GetFloat(string key) => values.TryGetValue(key, out var v) && v is float f ? f : 0;
    }

    public static class Time
    {
        public static float timeScale = 1;
        /// <summary>A frame is one fixed step of 0.02 s of game time.</summary>
        public static float deltaTime => 0.02f * timeScale;
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Sqrt(float f) => (float)Math.Sqrt(f);
    }

    public static class Random
    {
        static readonly System.Random generator = new System.Random();

        /// <summary>Excludes max.</summary>
        public static int Range(int min, int max) => generator.Next(min, max);

        /// <summary>Includes max.</summary>
        public static float Range(float min, float max) => min + (max - min) * generator.Next(0x1000001) / 0x1000000f;
    }

    public enum KeyCode { A, D, P }

    public static class Input
    {
        public static readonly HashSet<string> buttons = new HashSet<string>();
        public static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        public static bool GetButton(string buttonName) => buttons.Contains(buttonName);
        public static bool GetKey(KeyCode key) => keys.Contains(key);
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
        public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Quaternion
    {
        public static Quaternion identity => default;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => Engine.sceneToLoad = sceneName;
    }
}
