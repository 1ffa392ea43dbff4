/// <summary>
/// The two touch gestures that InputController reports.
/// </summary>
public enum InputActionName
{
    DRAW,
    TAP
}
