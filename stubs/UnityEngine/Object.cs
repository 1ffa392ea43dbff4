// Stand-in for the Unity engine: UnityEngine.Object, written from what the game calls.
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        /// <summary>
        /// Destroy acts at once here, calling OnDestroyed; Unity defers the destruction to the end
        /// of the current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
            {
                obj.OnDestroyed();
            }
        }

        public static void DestroyImmediate(Object obj)
        {
            Destroy(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.SelectMany(o => o.components).OfType<T>().ToArray();
        }

        internal virtual void OnDestroyed()
        {
        }
    }
}
