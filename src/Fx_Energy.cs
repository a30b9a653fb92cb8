using UnityEngine.Events;

/// <summary>
/// Spins won by an EEE spin flying to the spin bar.
/// </summary>
public class Fx_Energy : Generic_Fx
{
    public void ShowEnergyFx(UnityAction aOnComplete)
    {
        ShowFx(aOnComplete);
    }
}
