// A stand-in for the Unity engine: the player loop. The host program gives a builder for each
// level and runs the frames; messages are sent to the behaviours as Unity sends them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float waited;
            public float seconds;
        }

        internal static List<GameObject> scene = new List<GameObject>();
        private static List<Routine> routines = new List<Routine>();
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static Action[] levels;
        private static bool building;
        private static int frameCount;
        internal static int pendingLevel = -1;

        /// <summary>
        /// Application.Quit was called.
        /// </summary>
        public static bool quit { get; internal set; }

        public static void SetLevels(params Action[] builders)
        {
            levels = builders;
        }

        /// <summary>
        /// Clears the scene and builds the level; its objects are woken once all are built.
        /// </summary>
        public static void LoadLevel(int index)
        {
            pendingLevel = -1;
            quit = false;
            scene.Clear();
            routines.Clear();
            Physics.touching.Clear();
            Application.loadedLevel = index;

            building = true;
            levels[index]();
            building = false;

            foreach (GameObject gameObject in scene.ToArray())
            {
                Wake(gameObject, false);
            }
        }

        /// <summary>
        /// Takes an object and its children out of the scene: not found, woken or updated, only
        /// instantiated.
        /// </summary>
        public static GameObject Prefab(GameObject root)
        {
            root.inScene = false;
            scene.Remove(root);

            foreach (Transform child in root.transform.children)
            {
                Prefab(child.gameObject);
            }

            return root;
        }

        /// <summary>
        /// Runs one frame of the given length in seconds.
        /// </summary>
        public static void Frame(float seconds)
        {
            frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;

            RunStarts();

            if (Time.timeScale > 0)
            {
                // FixedUpdate runs once per frame here, with the frame's scaled deltaTime, and not
                // at all while timeScale is 0. Unity runs it on its own fixed step, which can mean
                // zero or several calls in one frame.
                Broadcast("FixedUpdate");
                Physics.Contacts();
                RunStarts();
            }

            Broadcast("Update");
            RunRoutines();
            ParticleSystem.Collisions();
            Broadcast("LateUpdate");
            Input.EndFrame();

            if (pendingLevel >= 0)
            {
                LoadLevel(pendingLevel);
            }
        }

        /// <summary>
        /// The components of the active objects of the scene, in scene order.
        /// </summary>
        public static List<Component> Components()
        {
            List<Component> found = new List<Component>();

            foreach (GameObject gameObject in scene)
            {
                if (gameObject.activeInHierarchy)
                {
                    found.AddRange(gameObject.components);
                }
            }

            return found;
        }

        internal static void Wake(GameObject gameObject, bool children)
        {
            if (building || !gameObject.inScene || !gameObject.activeInHierarchy)
            {
                return;
            }

            foreach (Component component in gameObject.components.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;

                if (behaviour != null && !behaviour.awoken)
                {
                    behaviour.awoken = true;
                    Send(behaviour, "Awake");
                }
            }

            if (children)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    Wake(child.gameObject, true);
                }
            }
        }

        private static void RunStarts()
        {
            bool started = true;

            while (started)
            {
                started = false;

                foreach (Component component in Components())
                {
                    MonoBehaviour behaviour = component as MonoBehaviour;

                    if (behaviour != null && behaviour.awoken && !behaviour.started && behaviour.gameObject.activeInHierarchy)
                    {
                        behaviour.started = true;
                        started = true;
                        Send(behaviour, "Start");
                    }
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (Component component in Components())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;

                if (behaviour != null && behaviour.started && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, message);
                }
            }
        }

        /// <summary>
        /// Sends a message to every behaviour of an active object.
        /// </summary>
        internal static void SendAll(GameObject gameObject, string message, object argument)
        {
            foreach (Component component in gameObject.components.ToArray())
            {
                if (component is MonoBehaviour && gameObject.activeInHierarchy)
                {
                    Send((MonoBehaviour) component, message, argument);
                }
            }
        }

        /// <summary>
        /// Calls the method of that name, private or a base class's, the most derived one; an
        /// exception is logged, as Unity logs it.
        /// </summary>
        internal static object Send(MonoBehaviour behaviour, string message, params object[] arguments)
        {
            MethodInfo method = Method(behaviour.GetType(), message);

            if (method == null)
            {
                return null;
            }

            try
            {
                return method.Invoke(behaviour, method.GetParameters().Length == 0 ? null : arguments);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
                return null;
            }
        }

        private static MethodInfo Method(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo method;

            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly), m => m.Name == name);
                }

                methods[key] = method;
            }

            return method;
        }

        /// <summary>
        /// Runs the routine to its first yield; it goes on after the Updates of later frames.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body, frame = frameCount };

            if (Step(routine))
            {
                routines.Add(routine);
            }

            return new Coroutine();
        }

        private static void RunRoutines()
        {
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner.gameObject.activeInHierarchy || !routine.owner.gameObject.inScene)
                {
                    routines.Remove(routine);
                    continue;
                }

                if (routine.frame == frameCount)
                {
                    continue;
                }

                // WaitForSeconds counts scaled time, so it stalls while timeScale is 0.
                routine.waited += Time.deltaTime;

                if (routine.waited >= routine.seconds && !Step(routine))
                {
                    routines.Remove(routine);
                }
            }
        }

        private static bool Step(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return false;
            }

            // Only WaitForSeconds delays a routine here. Any other yielded value, including
            // another coroutine, resumes it in the next frame, whereas Unity waits for a yielded
            // coroutine to finish.
            WaitForSeconds wait = routine.body.Current as WaitForSeconds;
            routine.seconds = wait == null ? 0 : wait.seconds;
            routine.waited = 0;
            return true;
        }
    }
}
