using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Result popup of an attack, a raid, a league reward and a completed restaurant: a title, a text,
/// the coin amount and the bet multiplier panel. Button 1 is brag, button 2 collect / next.
/// </summary>
public class AttackRaidDonePopup : GenericPopup
{
    public Text _AmountText;
    public GameObject BetPanel;
    public Text _TextBet;
    public GameObject _Bg;
    public float _AmountCountTime = 0.5f;
    public float _TitleLetterTime = 0.03f;

    private long mAmount;

    #region Info

    /// <summary>
    /// Attack result against aEnemyName.
    /// </summary>
    public void SetInfo(bool aIsSuccess, int aBetMultiplier, string aEnemyName, int aRewardCoins, bool aIsGradual)
    {
        _TextTitle.text = aIsSuccess ? "ATTACK SUCCESSFUL!" : "ATTACK FAILED!";
        _TextBody.text = aIsSuccess ? "You spoiled a dish of " + aEnemyName + "!" : aEnemyName + "'s alarm caught your rat!";
        SetBet(aBetMultiplier);
        UpdateAmountText(aRewardCoins, aIsGradual);
    }

    /// <summary>
    /// League reward: a text and an amount.
    /// </summary>
    public void SetInfo(string aInfo, int aCoins, int aBetMultiplier)
    {
        _TextBody.text = aInfo;
        SetBet(aBetMultiplier);
        UpdateAmountText(aCoins);
    }

    /// <summary>
    /// Raid result; aIsAllRaided when nearly every coin of the station was taken.
    /// </summary>
    public void SetRaidInfo(bool aIsAllRaided, int aBetMultiplier, string aRaiderName, int aCoins, bool aIsGradual)
    {
        _TextTitle.text = "RAID COMPLETE!";
        _TextBody.text = aIsAllRaided ? "You emptied " + aRaiderName + "'s cooking station!" : "You raided " + aRaiderName + "'s cooking station!";
        SetBet(aBetMultiplier);
        UpdateAmountText(aCoins, aIsGradual);
    }

    /// <summary>
    /// Gradual counts from the amount shown so far to the new one.
    /// </summary>
    public void UpdateAmountText(int aAmount, bool aIsGradual = false)
    {
        if (aIsGradual)
        {
            GameUtility.ScoreIncrementor(_AmountText, mAmount, aAmount, _AmountCountTime, true);
        }
        else
        {
            _AmountText.text = GameUtility.GetTextInInterantionalNumberSystem(aAmount);
        }
        mAmount = aAmount;
    }

    /// <summary>
    /// Writes the restaurant unlocked title letter by letter.
    /// </summary>
    public IEnumerator ShowTitleText()
    {
        string lTitle = GameUtility.GetEscapeSequenceFormattedText(I2Utility.Instance.GetTermValue(LocalizeKey.K_RESTURANT_UNLOCKED.ToString()));
        _TextTitle.text = string.Empty;
        for (int i = 1; i <= lTitle.Length; i++)
        {
            _TextTitle.text = lTitle.Substring(0, i);
            yield return new WaitForSeconds(_TitleLetterTime);
        }
    }

    #endregion

    void SetBet(int aBetMultiplier)
    {
        BetPanel.SetActive(aBetMultiplier > 1);
        _TextBet.text = "x" + aBetMultiplier;
    }
}
