using UnityEngine.Events;

/// <summary>
/// The raid announcement of an RRR spin, played before the raid screen.
/// </summary>
public class Fx_Raid : Generic_Fx
{
    public void ShowRaidFx(UnityAction aOnComplete)
    {
        ShowFx(aOnComplete);
    }
}
