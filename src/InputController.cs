using UnityEngine;

/// <summary>
/// Reads the touch screen each frame: a press released in place is a TAP, a press moved before
/// its release is a DRAW.
/// </summary>
public class InputController : MonoBehaviour
{
    public float tapMaxDistance = 20f;
    private bool pressed;
    private Vector3 pressPosition;
    private InputActionName? ended;

    void Update()
    {
        ended = null;
        bool down = Input.GetMouseButton(0);
        if (down && !pressed)
        {
            pressPosition = Input.mousePosition;
        }
        else if (!down && pressed)
        {
            ended = Vector3.Distance(pressPosition, Input.mousePosition) <= tapMaxDistance ? InputActionName.TAP : InputActionName.DRAW;
        }
        pressed = down;
    }

    /// <summary>
    /// Non-null only in the frame in which that gesture ended.
    /// </summary>
    public InputActionName? justDid(InputActionName name)
    {
        return ended == name ? ended : null;
    }
}
