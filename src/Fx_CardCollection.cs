using System.Collections.Generic;
using Mango;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The cards won (by a spin, a raid, a chest or a league) flying into the collection, with their
/// count.
/// </summary>
public class Fx_CardCollection : Generic_Fx
{
    public Text _TextCardCount;

    public void ShowFx(List<CardsReward> aCards, UnityAction aOnComplete)
    {
        int lCount = aCards != null ? aCards.Count : 0;
        _TextCardCount.text = "+" + lCount;
        ShowFx(aOnComplete);
    }
}
