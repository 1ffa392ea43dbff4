/*
 * Mirrors the player's choices in PlayerPrefs. ReadPlayerPrefs loads all three fields;
 * WritePlayerPrefs stores the language and the first-load flag; the saved version is written only
 * by SaveApplicationVersion.
 */
using UnityEngine;

/// <summary>
/// The player's saved choices. A key never saved leaves the current value.
/// </summary>
[System.Serializable]
public class GameData
{
    public Lang lang;
    public bool firstLoadDone;
    public string savedApplicationVersion;

    public void ReadPlayerPrefs()
    {
        lang = (Lang)PlayerPrefs.GetInt("lang", (int)lang);
        // Stored as an int, 1 for true; any other stored value reads as false.
        firstLoadDone = PlayerPrefs.GetInt("firstLoadDone", firstLoadDone ? 1 : 0) == 1;
        savedApplicationVersion = PlayerPrefs.GetString("savedApplicationVersion", savedApplicationVersion);
    }

    public void WritePlayerPrefs()
    {
        PlayerPrefs.SetInt("lang", (int)lang);
        PlayerPrefs.SetInt("firstLoadDone", firstLoadDone ? 1 : 0);
    }

    public void SaveApplicationVersion()
    {
        PlayerPrefs.SetString("savedApplicationVersion", savedApplicationVersion);
    }
}
