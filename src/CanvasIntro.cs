using System.Collections;
using UnityEngine;

/// <summary>
/// Shows the logos one after another, telling onChange each one's name, then calls onComplete.
/// </summary>
public class CanvasIntro : MonoBehaviour
{
    public GameObject[] logos;
    public float logoDuration = 2f;
    public System.Action<string> onChange;
    public System.Action onComplete;

    public void StartAnimation()
    {
        StartCoroutine(Animate());
    }

    IEnumerator Animate()
    {
        foreach (GameObject logo in logos)
        {
            logo.SetActive(true);
            if (onChange != null)
            {
                onChange(logo.name);
            }
            yield return new WaitForSeconds(logoDuration);
            logo.SetActive(false);
        }
        if (onComplete != null)
        {
            onComplete();
        }
    }
}
