/*
 * Shows the raider's station name, amount and picture, plus a running total of what has been
 * raided. SetInfo resets the total to zero. AddAmount animates the shown total from the old value
 * to the new one over 0.5 s, then updates raidedTotal.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class EnemyRaidTopBar : MonoBehaviour
{
    public Text _RaiderName;
    public Text _RaiderAmount;
    public Text _RaidedAmount;
    public Text _RaidAmountAnimText;
    public Image _Bg;
    public Image _DP;




    int raidedTotal;
    public void SetInfo(string aRaiderName, int aRaiderAmount, string imageString)
    {
        _RaiderName.text = aRaiderName + "'s Cooking Station";
        _RaiderAmount.text = GameUtility.GetTextInInterantionalNumberSystem(aRaiderAmount);
        _RaidedAmount.text = "0";
        raidedTotal = 0;

        // A string containing "Image" or "image" is treated as a sprite name in the
        // "botprofileimages" folder; any other string goes to
        // ImageConverter.GetTextureFromByteArray.
        if (imageString.Contains("Image") || imageString.Contains("image"))
        {
            StartCoroutine(ResourceManager.Instance.GetSprite("botprofileimages", imageString,
            (sp) =>
            {
                _DP.sprite = sp;
            }));
        }
        else
        {
            ImageConverter.GetTextureFromByteArray(imageString, (sp) =>
            {
                _DP.sprite = sp;
            });
        }
    }

    public void AddAmount(int amount)
    {
        // With a total of 100 and amount 50, the text animates from 100 to 150, and raidedTotal
        // becomes 150.
        GameUtility.ScoreIncrementor(_RaidedAmount, raidedTotal, (raidedTotal + amount), 0.5f, true);
        raidedTotal += amount;
    }
}
