using System.Collections.Generic;
using Mango;
using UnityEngine;

/// <summary>
/// The cards of one set with the number of each that the player owns; tapping a card opens the
/// card popup (UiCard.OnCardClick).
/// </summary>
public class SetCardsPopup : GenericPopup
{
    public UiCard _PfUiCard;
    public Transform _ParentUiCard;
    public Sprite _SpriteDefaultCard;

    private List<UiCard> mListUiCard = new List<UiCard>();

    /// <summary>
    /// aSetIndex is the 1-based set id, as UiCardset uses it.
    /// </summary>
    public void SetInfo(UiCardScreen aUiCardScreen, int aSetIndex)
    {
        CardSetData lCardSet = StaticGameData.Instance.GetCardSet(aSetIndex);
        CardData lCardData = ProfileManager.Instance.GetSetCardData(aSetIndex);
        _TextTitle.text = I2Utility.Instance.GetTermValue(lCardSet._SetName);

        for (int i = 0; i < lCardSet._ListCardsData.Count; i++)
        {
            if (mListUiCard.Count <= i)
            {
                mListUiCard.Add(Instantiate(_PfUiCard, _ParentUiCard));
            }
            mListUiCard[i].gameObject.SetActive(true);
            mListUiCard[i].SetInfo(lCardSet._ListCardsData[i], _SpriteDefaultCard, GetCardCount(lCardData, lCardSet._ListCardsData[i]._CardId));
        }
        for (int i = lCardSet._ListCardsData.Count; i < mListUiCard.Count; i++)
        {
            mListUiCard[i].gameObject.SetActive(false);
        }
    }

    int GetCardCount(CardData aCardData, int aCardId)
    {
        if (aCardData == null || aCardData.CardsCollected == null)
        {
            return 0;
        }
        for (int i = 0; i < aCardData.CardsCollected.Count; i++)
        {
            if (aCardData.CardsCollected[i].CardId == aCardId)
            {
                return aCardData.CardsCollected[i].Count;
            }
        }
        return 0;
    }
}
