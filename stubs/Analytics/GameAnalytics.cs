// Stand-in for the game's analytics service, which can't be had here: it prints the event it
// would send.
public class GameAnalytics
{
    public void SendEvent(string category, string action, string label)
    {
        System.Console.WriteLine("[analytics] " + category + " " + action + " " + label);
    }
}
