/*
 * Runs a spoken choice between two languages. StartWithLanguage picks the starting language,
 * French when onlyFrench is set and the saved one otherwise, and announces it. Each frame, Update
 * reads the gesture that InputController ended: a TAP switches the language, unless onlyFrench is
 * set, and announces again with the selection clip first; a DRAW stores the language in
 * selectedLanguage and sets done, after which Update does nothing. Each announcement is one
 * coroutine that plays its clips in turn on GameController's audioSFX, and a new announcement
 * stops the previous one. GameController.current must be set before StartWithLanguage or the first
 * Update.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// The spoken language menu. It announces a language (its name, the prompt to change it, the
/// prompt to confirm it); a TAP switches to the other language, a DRAW confirms.
/// </summary>
public class MenuLanguageSelector : MonoBehaviour
{
    public AudioClip selection;
    public AudioClip francais;
    public AudioClip english;
    public AudioClip frConfirm;
    public AudioClip enConfirm;
    public AudioClip frChange;
    public AudioClip enChange;
    public EmbedAudioLibrary audioLibrary;
    public bool onlyFrench;
    public bool done;
    public Lang selectedLanguage;

    private Lang language;
    private IEnumerator announcement;

    public void StartWithLanguage()
    {
        language = onlyFrench ? Lang.FR : GameController.current.gameData.lang;
        Announce(null);
    }

    void Update()
    {
        InputController input = GameController.current.input;
        if (done)
        {
            return;
        }
        if (input.justDid(InputActionName.DRAW) != null)
        {
            selectedLanguage = language;
            done = true;
        }
        else if (input.justDid(InputActionName.TAP) != null)
        {
            if (!onlyFrench)
            {
                language = (language == Lang.FR) ? Lang.EN : Lang.FR;
            }
            Announce(selection);
        }
    }

    void Announce(AudioClip first)
    {
        if (announcement != null)
        {
            StopCoroutine(announcement);
        }
        if (language == Lang.FR)
        {
            announcement = Play(first, francais, frChange, frConfirm);
        }
        else
        {
            announcement = Play(first, english, enChange, enConfirm);
        }
        StartCoroutine(announcement);
    }

    IEnumerator Play(params AudioClip[] clips)
    {
        AudioSource source = GameController.current.audioSFX;
        source.Stop();
        foreach (AudioClip clip in clips)
        {
            // A missing clip, such as the null first clip of the opening announcement, is skipped
            // without a wait.
            if (clip != null)
            {
                source.PlayOneShot(clip);
                yield return new WaitForSeconds(clip.length);
            }
        }
    }
}
