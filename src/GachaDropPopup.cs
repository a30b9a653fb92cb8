using UnityEngine;

/// <summary>
/// Card envelope won on a spin: shows the envelope of the reward's type and opens it.
/// </summary>
public class GachaDropPopup : GenericPopup
{
    public GameObject[] _ListEnvelopes;
    public Animator _Animator;

    public void ShowFX(EnvelopeType aEnvelopeType)
    {
        for (int i = 0; i < _ListEnvelopes.Length; i++)
        {
            _ListEnvelopes[i].SetActive(i == (int)aEnvelopeType);
        }
        _Animator.SetTrigger("Open");
    }
}
