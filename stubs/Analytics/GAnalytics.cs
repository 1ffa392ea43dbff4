// Stand-in for the Google Analytics client, which can't be had here: it prints the hit it would
// send.
public class GAnalytics
{
    public static GAnalytics gua = new GAnalytics();

    public void sendEventHit(string category, string action, string label)
    {
        System.Console.WriteLine("[google analytics] " + category + " " + action + " " + label);
    }
}
