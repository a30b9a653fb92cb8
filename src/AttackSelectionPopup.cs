using Mango;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shown on the attack screen with the current target; its buttons choose another target list:
/// 1 revenge, 2 friends, 3 league rivals (0 closes).
/// </summary>
public class AttackSelectionPopup : GenericPopup
{
    public Text _TextEnemyName;
    public Image _ImageEnemyDP;

    public void SetInfo(ATTACK_DETAILS aEnemy)
    {
        _TextEnemyName.text = aEnemy.NAME;
        if (string.IsNullOrEmpty(aEnemy.DP))
        {
            return;
        }

        // Bot pictures are sprites named "...Image..."; players send their picture as image data.
        if (aEnemy.DP.Contains("Image") || aEnemy.DP.Contains("image"))
        {
            StartCoroutine(ResourceManager.Instance.GetSprite("botprofileimages", aEnemy.DP, (Sprite sp) =>
            {
                _ImageEnemyDP.sprite = sp;
            }));
        }
        else
        {
            ImageConverter.GetTextureFromByteArray(aEnemy.DP, (Sprite sp) =>
            {
                _ImageEnemyDP.sprite = sp;
            });
        }
    }
}
