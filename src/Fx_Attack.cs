using UnityEngine.Events;

/// <summary>
/// The rat attack announcement of an AAA spin, played before the attack screen.
/// </summary>
public class Fx_Attack : Generic_Fx
{
    public void ShowAttackFx(UnityAction aOnComplete)
    {
        ShowFx(aOnComplete);
    }
}
