using System;

// First row of the login answer's RETURNING_BONUS list.
[Serializable]
public class ReturningBonus
{
    public int REWARDED_COINS;
}
