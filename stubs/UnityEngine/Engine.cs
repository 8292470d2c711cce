// Stand-in for the Unity engine's player loop: the host (player/) loads a scene through it and hands it
// each frame's time and keys. It awakens and starts behaviours, calls Update, resumes coroutines,
// carries out Destroy and Instantiate, and prints what the screen would show.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public IEnumerator body;
            public int resumeFrame;
            public float resumeTime;
            public bool done;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly List<KeyValuePair<GameObject, float>> doomed = new List<KeyValuePair<GameObject, float>>();
        internal static bool loaded;
        static float time;
        static int frame;

        /// <summary>The screen: one line for each text, clip, shown or hidden object and tween.</summary>
        public static Action<string> Print = Console.WriteLine;

        /// <summary>Empties the scene, lets build create its objects and set their fields, then
        /// awakens them.</summary>
        public static void LoadScene(Action build)
        {
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            loaded = false;
            time = 0;
            build();
            loaded = true;
            Awaken(objects.ToList());
        }

        /// <summary>Makes obj and all below it an asset: never awakened, updated or shown.</summary>
        public static GameObject Prefab(GameObject obj)
        {
            Retire(obj);
            return obj;
        }

        public static void Frame(float deltaTime, params KeyCode[] keys)
        {
            Input.keys = keys;
            Time.deltaTime = deltaTime;
            time += deltaTime;
            frame++;

            List<MonoBehaviour> behaviours = objects.Where(obj => obj.activeInHierarchy)
                .SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && Active(behaviour))
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && Active(behaviour))
                    Call(behaviour, "Update");
            }

            foreach (Routine routine in routines.ToList())
            {
                if (!routine.done && routine.resumeFrame <= frame && routine.resumeTime <= time + 0.0001f)
                    Step(routine);
            }
            routines.RemoveAll(routine => routine.done);

            foreach (KeyValuePair<GameObject, float> entry in doomed.ToList())
            {
                if (entry.Value <= time + 0.0001f)
                {
                    doomed.Remove(entry);
                    entry.Key.transform.parent = null;
                    // A destroyed object just leaves the scene list and stops running; unlike
                    // Unity, its behaviours get no OnDisable or OnDestroy call.
                    Retire(entry.Key);
                }
            }
        }

        /// <summary>Takes obj and all below it out of the running scene.</summary>
        static void Retire(GameObject obj)
        {
            foreach (GameObject part in obj.Tree())
            {
                part.live = false;
                objects.Remove(part);
            }
        }

        static bool Active(MonoBehaviour behaviour)
        {
            return behaviour.gameObject.live && behaviour.gameObject.activeInHierarchy;
        }

        static void Awaken(IEnumerable<GameObject> scene)
        {
            foreach (GameObject obj in scene)
            {
                if (obj.activeInHierarchy)
                {
                    foreach (MonoBehaviour behaviour in obj.components.OfType<MonoBehaviour>().ToList())
                        behaviour.Enable();
                }
            }
        }

        internal static void Call(MonoBehaviour behaviour, string methodName)
        {
            MethodInfo method = behaviour.GetType().GetMethod(methodName, Any, Type.EmptyTypes);
            // A Start that returns IEnumerator is called here but its body never runs, since the
            // returned enumerator is dropped; Unity runs such a Start as a coroutine.
            if (method != null)
                Invoke(behaviour, method, null);
        }

        internal static object Invoke(MonoBehaviour behaviour, MethodInfo method, object[] args)
        {
            return method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void Run(MonoBehaviour owner, string name, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, name = name, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            if (!routine.owner.gameObject.live || !routine.body.MoveNext())
            {
                routine.done = true;
                return;
            }
            // Any yielded value other than WaitForSeconds counts as a one-frame wait; this stub
            // knows no other yield instructions.
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.resumeFrame = frame + 1;
            routine.resumeTime = wait == null ? 0 : time + wait.seconds;
        }

        /// <summary>Ends the owner's coroutines started by that name, or all of them for null.</summary>
        internal static void Stop(MonoBehaviour owner, string name)
        {
            foreach (Routine routine in routines)
            {
                if (routine.owner == owner && (name == null || routine.name == name))
                    routine.done = true;
            }
        }

        internal static void Destroy(GameObject obj, float delay)
        {
            doomed.Add(new KeyValuePair<GameObject, float>(obj, time + delay));
        }

        internal static GameObject Copy(GameObject original, Vector3 position)
        {
            Dictionary<Object, Object> twins = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, twins);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            // A field that points into the copied hierarchy points into the copy.
            foreach (Component component in twins.Values.OfType<Component>())
            {
                foreach (FieldInfo field in component.GetType().GetFields(Any))
                {
                    Object value = field.GetValue(component) as Object;
                    if (value != null && twins.ContainsKey(value))
                        field.SetValue(component, twins[value]);
                }
            }
            if (loaded)
                Awaken(copy.Tree());
            return copy;
        }

        static GameObject Copy(GameObject original, Dictionary<Object, Object> twins)
        {
            GameObject copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            copy.transform.position = original.transform.position;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            twins[original] = copy;
            twins[original.transform] = copy.transform;
            foreach (Component component in original.components.Where(c => !(c is Transform)))
            {
                Component twin = component.CopyTo(copy);
                copy.components.Add(twin);
                twins[component] = twin;
            }
            foreach (Transform child in original.transform.children)
                Copy(child.gameObject, twins).transform.parent = copy.transform;
            return copy;
        }
    }
}
