/// <summary>
/// Names the screens that can be chosen; SLOTMACHINE is the only one.
/// </summary>
public enum UI_Screens
{
    SLOTMACHINE
}
