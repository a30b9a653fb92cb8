using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One card shown large with the number owned; its buttons send the card to a friend (1) or ask
/// friends for it (2).
/// </summary>
public class CardSendAskPopup : GenericPopup
{
    public UiCard _UiCard;
    public Text _TextCount;

    public void SetInfo(CardsData aCardsData, Sprite aDefaultSpriteCard, int aCardCount)
    {
        _TextTitle.text = I2Utility.Instance.GetTermValue(aCardsData._Name);
        _UiCard.SetInfo(aCardsData, aDefaultSpriteCard, aCardCount);
        _TextCount.text = "You have " + aCardCount;
    }
}
