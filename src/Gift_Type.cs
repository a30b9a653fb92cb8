/// <summary>
/// Gift kinds: spins, coins or cards, valued 0 to 2.
/// </summary>
public enum Gift_Type
{
    SPIN,
    COIN,
    CARD
}
