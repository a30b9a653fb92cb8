using UnityEngine.Events;

/// <summary>
/// Spins of a completed restaurant's level reward flying to the spin bar.
/// </summary>
public class Fx_EnergyCollection : Generic_Fx
{
    public void ShowEnergy(UnityAction aOnComplete)
    {
        ShowFx(aOnComplete);
    }
}
