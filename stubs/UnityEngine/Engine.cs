// Stand-in for the Unity engine: the frame loop, which the host (example/, tests/) drives in
// Unity's order: Start, Update, coroutines, OnGUI. Not a Unity API.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();

        /// <summary>
        /// Destroys the scene's objects and restarts the clock, as loading a new scene would.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject obj in objects.ToArray())
            {
                Object.Destroy(obj);
            }
            coroutines.Clear();
            Time.time = 0;
            Time.realtimeSinceStartup = 0;
            GUI.labels.Clear();
            GUI.clicked.Clear();
            Application.quit = false;
            SceneManagement.SceneManager.loadedScene = null;
            Input.mouseButton = false;
        }

        public static void Frame(float step)
        {
            Time.time += step;
            Time.realtimeSinceStartup += step;
            foreach (MonoBehaviour behaviour in Live())
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in Live())
            {
                if (behaviour.started)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                coroutine.Resume();
            }
            coroutines.RemoveAll(c => c.done);
            GUI.labels.Clear();
            foreach (MonoBehaviour behaviour in Live())
            {
                Send(behaviour, "OnGUI");
            }
            GUI.clicked.Clear();
        }

        static MonoBehaviour[] Live()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components)
                .OfType<MonoBehaviour>().Where(b => b.enabled).ToArray();
        }

        /// <summary>
        /// Calls the engine message by name, whatever its visibility, as Unity does.
        /// </summary>
        internal static void Send(Component target, string message, object value = null)
        {
            MethodInfo method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (method != null)
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
        }
    }
}
