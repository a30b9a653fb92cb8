/// <summary>
/// Input locks shared by the screens: swipes between screens, taps on sprites, and a dish build in
/// progress.
/// </summary>
public static class GameKeys
{
    public static bool SwipeFunctionality = true;
    public static bool SpriteTouchable = true;
    public static bool Upgrading = false;
}
