// Stand-in for the Unity engine: objects, components, the frame loop (Engine.Step), coroutines and the types the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static List<GameObject> objects = new List<GameObject>();
        static List<(MonoBehaviour owner, IEnumerator body)> routines = new List<(MonoBehaviour, IEnumerator)>();

        public static void Clear() { objects.Clear(); routines.Clear(); }

        internal static IEnumerable<MonoBehaviour> Behaviours() => objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();

        internal static void Wake(Component component)
        {
            if (!(component is MonoBehaviour behaviour)) return;
            if (!behaviour.awoken) { behaviour.awoken = true; behaviour.Call("Awake"); }
            behaviour.Call("OnEnable");
        }

        internal static void Start(MonoBehaviour owner, IEnumerator body) { if (body.MoveNext()) routines.Add((owner, body)); }

        public static void Step(float delta_time)
        {
            Time.deltaTime = delta_time;
            Time.fixedTime += delta_time;
            IEnumerable<MonoBehaviour> live = Behaviours();
            foreach (MonoBehaviour behaviour in live) if (!behaviour.started) { behaviour.started = true; behaviour.Call("Start"); }
            foreach (MonoBehaviour behaviour in live) if (behaviour.enabled && behaviour.gameObject.activeInHierarchy) behaviour.Call("Update");
            // A coroutine whose object is inactive is only paused here and resumes on
            // reactivation. Unity stops coroutines when their object is deactivated.
            foreach (var routine in routines.ToList())
                if (routine.owner.gameObject.activeInHierarchy && !(routine.body.Current is WaitForSeconds wait && wait.until > Time.fixedTime) && !routine.body.MoveNext()) routines.Remove(routine);
            Time.frameCount++;
        }
    }

    public class Object
    {
        public string name;
        public static Object Instantiate(Object original) => Instantiate(original, new Vector3(), Quaternion.identity);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // Instantiate works only on objects with a factory, builds a fresh object from it
            // without the original's state, and always activates the clone. Unity copies any
            // object and keeps its active state.
            GameObject clone = ((GameObject)original).factory();
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            clone.SetActive(true);
            return clone;
        }
        /// <summary>
        /// Destruction here is immediate and takes GameObjects only. Unity also destroys components
        /// and delays destruction until after the current frame's updates.
        /// </summary>
        public static void Destroy(Object obj) { Transform root = ((GameObject)obj).transform; root.gameObject.SetActive(false); Engine.objects.RemoveAll(o => o.transform.IsChildOf(root)); }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Func<GameObject> factory;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name = "") { this.name = name; Engine.objects.Add(this); transform = AddComponent<Transform>(); }
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour && activeInHierarchy) Engine.Wake(component);
            return component;
        }
        public void SetActive(bool value)
        {
            if (value == activeSelf) return;
            activeSelf = value;
            // Deactivating calls no OnDisable here, unlike Unity.
            if (activeInHierarchy) foreach (GameObject o in Engine.objects.ToList()) if (o.activeInHierarchy && o.transform.IsChildOf(transform)) o.components.ForEach(Engine.Wake);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        public bool enabled = true;
        internal bool awoken, started;
        internal MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        internal object Call(string name, params object[] args) => Method(name)?.Invoke(this, args);
        public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);
        public void StartCoroutine(string methodName, object value) => StartCoroutine((IEnumerator)Call(methodName, value));
    }

    public enum Space { Self }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 position { get => parent == null ? localPosition : parent.position + parent.rotation * localPosition; set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
        public Quaternion rotation { get => parent == null ? localRotation : parent.rotation * localRotation; set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        public Vector3 eulerAngles { set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public bool IsChildOf(Transform other) => this == other || parent != null && parent.IsChildOf(other);
        public void Translate(Vector3 translation, Space relativeTo) => position += rotation * translation;
        public void RotateAround(Vector3 point, Vector3 axis, float angle) { Quaternion turn = Quaternion.AngleAxis(angle, axis); position = point + turn * (position - point); rotation = turn * rotation; }
    }

    /// <summary>
    /// The required type is ignored; Unity adds the required component when the script is added.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    public class WaitForSeconds { internal float until; public WaitForSeconds(float seconds) { until = Time.fixedTime + seconds; } }

    public static class Time { public static float deltaTime, fixedTime; public static int frameCount; }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static float Range(float min, float max) => min + (float)generator.NextDouble() * (max - min);
        public static int Range(int min, int max) => generator.Next(min, max);
    }

    public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        public static void SetString(string key, string value) => values[key] = value;
        public static string GetString(string key) => values.GetValueOrDefault(key, "");
    }

    public static class Resources
    {
        public static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        /// <summary>
        /// A name with no prefab throws KeyNotFoundException here, while Unity's Resources.Load
        /// returns null.
        /// </summary>
        public static Object Load(string path) => prefabs[path];
    }

    public static class QualitySettings
    {
        static int level = 5;
        public static string[] names = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public List<AudioClip> played = new List<AudioClip>();
        public void PlayOneShot(AudioClip clip) => played.Add(clip);
    }

    public class ParticleSystem : Component
    {
        public bool isStopped;
        public void Stop(bool withChildren) => isStopped = true;
    }
}
