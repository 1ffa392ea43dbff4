using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Runs the frames and plays the player's gestures (`tap`, `draw`) on the touch screen, one touch
/// a frame: press, (move,) release.
/// </summary>
public static class Host
{
    public static readonly ConcurrentQueue<string> gestures = new ConcurrentQueue<string>();
    static readonly Queue<Vector3?> touches = new Queue<Vector3?>();

    public static bool Ended
    {
        get { return Application.quit || SceneManager.loadedScene != null; }
    }

    public static void Step(float step)
    {
        string gesture;
        if (touches.Count == 0 && gestures.TryDequeue(out gesture) && (gesture == "tap" || gesture == "draw"))
        {
            touches.Enqueue(new Vector3(0, 0, 0));
            if (gesture == "draw")
            {
                touches.Enqueue(new Vector3(200, 0, 0));
            }
            touches.Enqueue(null);
        }
        Vector3? touch = touches.Count > 0 ? touches.Dequeue() : null;
        Input.mouseButton = touch.HasValue;
        Input.mousePosition = touch ?? Input.mousePosition;
        Engine.Frame(step);
    }
}
