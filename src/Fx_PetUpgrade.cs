using System.Collections;
using UnityEngine;

/// <summary>
/// Glow over the pet when it is upgraded.
/// </summary>
public class Fx_PetUpgrade : Generic_Fx
{
    /// <summary>
    /// Plays for aTime seconds; run as a coroutine by the caller.
    /// </summary>
    public IEnumerator ShowFx(float aTime)
    {
        ShowFx();
        yield return new WaitForSeconds(aTime);
        Hide();
    }
}
