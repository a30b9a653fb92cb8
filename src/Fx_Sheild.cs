using UnityEngine.Events;

/// <summary>
/// Alarms (shields) won by an SSS spin flying to the top bar.
/// </summary>
public class Fx_Sheild : Generic_Fx
{
    public void ShowSheildFx(UnityAction aOnComplete)
    {
        ShowFx(aOnComplete);
    }
}
