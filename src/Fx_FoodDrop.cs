using UnityEngine.Events;

/// <summary>
/// Pet food or pet XP of a reward drop flying to the pet button.
/// </summary>
public class Fx_FoodDrop : Generic_Fx
{
    public void ShowDropFx(UnityAction aOnComplete)
    {
        ShowFx(aOnComplete);
    }
}
