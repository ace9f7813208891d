// A stand-in for the Unity engine, which can't be had here: its objects, components and script
// messages, with only the members that the game's scripts and the host part call.
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        // The object leaves the scene at the end of the step, or once the delay has passed.
        public static void Destroy(GameObject obj, float t) => Engine.destroys.Add((obj, Time.time + t));

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            foreach (var component in original.components)
                copy.components.Add(component.CopyTo(copy));
            return copy;
        }

        public static void DontDestroyOnLoad(GameObject target) => target.kept = true;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        // Calls the method by name once the delay has passed; a 0 delay waits for the next step.
        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time, Engine.step));

        // Scripts declare their messages (Awake, Start, Update, OnTriggerStay) by name, as in Unity.
        internal void Send(string message, params object[] args) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new();
        internal bool kept;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        // A prefab is no part of the live scene: only its copies are.
        public GameObject(string name, bool prefab = false)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            if (!prefab)
                Engine.objects.Add(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public void SetActive(bool value) => activeSelf = value;

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.activeSelf && o.name == name);
    }

    // A child's position is its parent's plus its own local offset, so children move with it.
    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }
    }
}
