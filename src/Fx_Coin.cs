using UnityEngine.Events;

/// <summary>
/// Coins flying to the wallet after a payout or a collect.
/// </summary>
public class Fx_Coin : Generic_Fx
{
    /// <summary>
    /// aCoinCount is how many coins the art throws, not the amount won.
    /// </summary>
    public void ShowCoinFx(int aCoinCount, UnityAction aOnComplete = null)
    {
        ShowFx(aOnComplete);
    }
}
