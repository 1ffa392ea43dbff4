// Stand-in for the Unity engine: UnityEngine.Application. The host may set its fields, as a
// device or a build would; Quit ends the host's loop.
using System;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static SystemLanguage systemLanguage = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "fr" ? SystemLanguage.French
            : CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "en" ? SystemLanguage.English : SystemLanguage.Unknown;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "persistentDataPath");
        public static string version = "1.0";
        public static bool quit;

        public static void Quit()
        {
            quit = true;
            Console.WriteLine("[app] quit");
        }
    }
}
