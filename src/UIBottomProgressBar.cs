using UnityEngine;

public class UIBottomProgressBar : MonoBehaviour
{
    /// <summary>
    /// Sets the bar's width, its x scale, to the fraction done, from 0 to 1.
    /// </summary>
    public void Progress(float fraction)
    {
        Vector3 scale = transform.localScale;
        scale.x = fraction;
        transform.localScale = scale;
    }
}
