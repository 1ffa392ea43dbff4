// Stand-in for the Unity engine: UnityEngine.SceneManagement.SceneManager. Loading prints the
// scene and ends the host's loop; there are no further scenes here.
using System;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static string loadedScene;

        public static void LoadScene(string sceneName)
        {
            loadedScene = sceneName;
            Console.WriteLine("[scene] " + sceneName);
        }
    }
}
