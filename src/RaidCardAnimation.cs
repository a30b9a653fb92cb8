using TMPro;
using UnityEngine;

/// <summary>
/// The raid card prefab (jar, bill book, counters): its animator and the parts that RaidDetails
/// fills in. The "Rise" clip raises RaidingAnimationMidway when the card is turned and
/// RaidingAnimationExit when it ends; both are passed on to the card that was tapped through
/// UiEnemyRaid's events.
/// </summary>
public class RaidCardAnimation : MonoBehaviour
{
    public Animator _AnimatorRaidCard;
    public SpriteRenderer sren_RaidCard_BG;
    public SpriteRenderer sren_RaidCard_Dish;
    public TextMeshPro tm_RaidCard_DishName;
    public TextMeshPro tm_RaidCard_Amount;

    #region Animation events

    void RaidingAnimationMidway()
    {
        if (UiEnemyRaid._RaidingAnimationMidwayEvent != null)
        {
            UiEnemyRaid._RaidingAnimationMidwayEvent();
        }
    }

    void RaidingAnimationExit()
    {
        if (UiEnemyRaid._RaidingAnimationExitEvent != null)
        {
            UiEnemyRaid._RaidingAnimationExitEvent();
        }
    }

    #endregion
}
