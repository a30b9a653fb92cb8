using UnityEngine;

/// <summary>
/// The raid pet (monkey) that takes the fourth raid chance: it is placed on a card and plays its
/// clip, whose FingerTouchedCard event tells UiEnemyRaid to turn that card.
/// </summary>
public class RaidMonkeyAnimator : MonoBehaviour
{
    public Animator _Animator;
    public bool bFingerTouchedCard;

    public void PlayMonkeyAnimation(Vector3 aPosition, Vector3 aScale)
    {
        bFingerTouchedCard = false;
        transform.position = aPosition;
        transform.localScale = aScale;
        gameObject.SetActive(true);
        _Animator.SetTrigger("Raid");
    }

    #region Animation events

    void FingerTouchedCard()
    {
        bFingerTouchedCard = true;
    }

    #endregion
}
