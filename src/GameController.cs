/*
 * Holds the game's shared state. Awake publishes the instance as GameController.current, so a
 * later GameController replaces the earlier one, and loads saved choices into gameData. VERSION
 * always reads Application.version.
 */
using UnityEngine;

/// <summary>
/// The game's shared state and services, reached through GameController.current.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController current;
    public static bool DEBUG_MOBILE_BUILD = false;

    public static string VERSION
    {
        get { return Application.version; }
    }

    public GameData gameData = new GameData();
    public AudioSource audioSFX;
    public InputController input;
    public AssetBundleSettings assetBundles = new AssetBundleSettings();
    public GameAnalytics analytics = new GameAnalytics();

    void Awake()
    {
        current = this;
        gameData.ReadPlayerPrefs();
    }
}
