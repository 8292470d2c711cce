// Stand-in for the Unity engine: the scene objects, components and behaviours that the game's scripts
// and the host in player/ call. Engine.cs runs them as Unity would.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static Object Instantiate(Object original)
        {
            // Only GameObjects can be copied here: a component throws on the cast, where Unity
            // copies its GameObject and returns the matching component.
            return Engine.Copy((GameObject)original, ((GameObject)original).transform.position);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            // rotation is ignored and the copy keeps the original's rotation, whereas Unity
            // applies the one given.
            return Engine.Copy((GameObject)original, position);
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Unity can also destroy a single component; here anything but a GameObject throws on
            // the cast.
            Engine.Destroy((GameObject)obj, t);
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool live = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        internal bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        internal bool running
        {
            get { return live && Engine.loaded; }
        }

        /// <summary>This object and all below it.</summary>
        internal IEnumerable<GameObject> Tree()
        {
            return new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            MonoBehaviour behaviour = component as MonoBehaviour;
            if (behaviour != null && running && activeInHierarchy)
                behaviour.Enable();
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            // Inactive objects are included; Unity's call without arguments skips them.
            return Tree().SelectMany(obj => obj.components.OfType<T>()).ToArray();
        }

        public void SetActiveRecursively(bool state)
        {
            foreach (GameObject obj in Tree().ToList())
            {
                if (obj.activeSelf == state)
                    continue;
                obj.activeSelf = state;
                if (!obj.running)
                    continue;
                Engine.Print(obj.name + (state ? " shown" : " hidden"));
                foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
                {
                    if (state)
                        behaviour.Enable();
                    else
                        behaviour.Disable();
                }
            }
        }

        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, object value)
        {
            SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo method = behaviour.GetType().GetMethod(methodName, Engine.Any);
                if (method == null)
                    continue;
                received = true;
                Engine.Invoke(behaviour, method, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Engine.Print("SendMessage " + methodName + " has no receiver! (" + name + ")");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public Renderer renderer
        {
            get { return gameObject.renderer; }
        }

        public AudioSource audio
        {
            get { return gameObject.GetComponent<AudioSource>(); }
        }

        public Camera camera
        {
            get { return gameObject.GetComponent<Camera>(); }
        }

        public void SendMessage(string methodName)
        {
            gameObject.SendMessage(methodName);
        }

        public void SendMessage(string methodName, object value)
        {
            gameObject.SendMessage(methodName, value);
        }

        /// <summary>A copy of this component, with the same field values, for Instantiate.</summary>
        internal virtual Component CopyTo(GameObject owner)
        {
            Component copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Transform : Component
    {
        /// <summary>
        /// A plain world position: unlike Unity, moving, scaling or rotating a parent leaves its
        /// children as they were.
        /// </summary>
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                if (parentTransform != null)
                    parentTransform.children.Remove(this);
                parentTransform = value;
                if (value != null)
                    value.children.Add(this);
            }
        }

        public void Translate(float x, float y, float z)
        {
            position = position + new Vector3(x, y, z);
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken;
        internal bool started;

        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Run(this, null, routine);
        }

        public void StartCoroutine(string methodName)
        {
            Engine.Run(this, methodName, (IEnumerator)Engine.Invoke(this, GetType().GetMethod(methodName, Engine.Any), null));
        }

        public void StopCoroutine(string methodName)
        {
            Engine.Stop(this, methodName);
        }

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Engine.Call(this, "Awake");
            }
            Engine.Call(this, "OnEnable");
        }

        internal void Disable()
        {
            Engine.Call(this, "OnDisable");
            Engine.Stop(this, null);
        }

        internal override Component CopyTo(GameObject owner)
        {
            MonoBehaviour copy = (MonoBehaviour)base.CopyTo(owner);
            copy.awoken = false;
            copy.started = false;
            return copy;
        }
    }
}
