using UnityEngine;

/// <summary>
/// Explains the card collection: one example card for each star rating, taken from the card sets
/// in their order.
/// </summary>
public class SetCardsInfoPopup : GenericPopup
{
    public UiCard _PfUiCard;
    public Transform _ParentUiCard;
    public int _MaxStar = 5;

    public void SetInfo(UiCardScreen aUiCardScreen)
    {
        _TextBody.text = I2Utility.Instance.GetTermValue(LocalizeKey.K_CARDSET_COLLECTION_INFO.ToString());
        for (int lStar = 1; lStar <= _MaxStar; lStar++)
        {
            CardsData lCard = FindCardWithStar(lStar);
            if (lCard == null)
            {
                continue;
            }
            UiCard lUiCard = Instantiate(_PfUiCard, _ParentUiCard);
            // The card loads its art in OnEnable, so it is set up while inactive.
            lUiCard.gameObject.SetActive(false);
            lUiCard.SetInfoFromCardInfoPopup(lCard);
            lUiCard.gameObject.SetActive(true);
        }
    }

    CardsData FindCardWithStar(int aStar)
    {
        foreach (CardSetData lCardSet in StaticGameData.Instance._DictCardSetData.Values)
        {
            for (int i = 0; i < lCardSet._ListCardsData.Count; i++)
            {
                if (lCardSet._ListCardsData[i]._Star == aStar)
                {
                    return lCardSet._ListCardsData[i];
                }
            }
        }
        return null;
    }
}
