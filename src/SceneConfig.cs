using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Validates the scene's start checkpoint in the first Update, once every Start of the scene has
/// run, and moves on to the next scene.
/// </summary>
public class SceneConfig : MonoBehaviour
{
    public static SceneConfig current;
    public CheckPoint startCheckPoint;
    public string nextScene;
    private bool started;

    void Awake()
    {
        current = this;
    }

    void Update()
    {
        if (!started)
        {
            started = true;
            startCheckPoint.Validate();
        }
    }

    public void TransportToNextScene()
    {
        SceneManager.LoadScene(nextScene);
    }
}
