// Stand-in for the Unity engine: UnityEngine.GUI as text. The host clicks a button by its label
// (Click) and reads back the labels drawn in the last frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        public static readonly List<string> labels = new List<string>();
        internal static readonly List<string> clicked = new List<string>();

        /// <summary>
        /// Host only: the button with this label returns true in the next frame.
        /// </summary>
        public static void Click(string text)
        {
            clicked.Add(text);
        }

        public static bool Button(Rect position, string text)
        {
            return clicked.Contains(text);
        }

        public static void Label(Rect position, string text)
        {
            labels.Add(text);
        }
    }
}
