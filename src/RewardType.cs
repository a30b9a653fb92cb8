/// <summary>
/// Names the two kinds of reward a value can hold: FOOD or XP.
/// </summary>
public enum RewardType
{
    FOOD,
    XP
}
