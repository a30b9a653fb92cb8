/*
 * Renders one dish upgrade tile: current and next dish sprites, localized dish name, cost, a buy
 * button styled as COOK or REMAKE, and a row of stars with connecting lines. ChangeUIStatus sets
 * all of this from the dish index and current level, showing FC for a damaged dish and UC
 * otherwise, and toggles which parts are visible; ChangeButtonStatus only changes whether the
 * button responds.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class UiUpgradeTile : MonoBehaviour
{
    public Image _UpgradeFromImg;
    public Image _UpgradeToImg;
    public Image _ArrowImg;
    public List<Image> _ListStarImage = new List<Image>();
    public List<Image> _ListLineImage = new List<Image>();
    public Button _BuyButton;
    public Text _BuyButtionText;
    public Text _Cost;
    public Text _TextDishName;
    public Shadow _BuyButtonShadow;

    public Color _StarEnableColor;
    public Color _StarDisableColor;
    public Sprite _EnableStar;
    public Sprite _DisableStar;

    public Sprite _FixButtonBG;
    public Sprite _BuyButtonBG;

    public Color _FixButtonTextShadowColor;
    public Color _BuyButtonTextColor;
    public Color _BuyButtonTextShadowColor;

    private int mIndex;

    private void OnEnable()
    {
        // Overwritten on each enable from the button text's Shadow component.
        _BuyButtonShadow = _BuyButtionText.GetComponent<Shadow>();
    }

    public void ChangeUIStatus(int aIndex,int aCurrentStar,int aDishCount, bool displayFromImg = true, bool displayToImg = true, 
                                bool displayArrowImg = true, bool displayButton = true, bool displayCost = true)
    {
        mIndex = aIndex;
        _UpgradeToImg.sprite = RestaurantManager.Instance._DishDetails[aIndex]._SpriteNextDish;
        _UpgradeFromImg.sprite = RestaurantManager.Instance._DishDetails[mIndex]._SpriteCurrentDish;

        int costToShow = 0;
        // A damaged dish shows FC at the current level; an undamaged one shows UC only when the
        // level is below the cost count, else the cost stays 0.
        if (ProfileManager.Instance._UserProfile._UserScriptData.DishDammaged(aIndex))
        {
            costToShow = ProfileManager.Instance._UserProfile._UserLoginData._DishInfo[aIndex].UpgradeCosts[aCurrentStar].FC;
        }
        else if (aCurrentStar < ProfileManager.Instance._UserProfile._UserLoginData._DishInfo[aIndex].UpgradeCosts.Length)       // to avoid index out of bound exception
        {
            costToShow = ProfileManager.Instance._UserProfile._UserLoginData._DishInfo[aIndex].UpgradeCosts[aCurrentStar].UC;
        }
        _Cost.text = GameUtility.GetTextInInterantionalNumberSystem(costToShow);

        _TextDishName.text = I2Utility.Instance.GetTermValue(ProfileManager.Instance._CurrThemeData._RestaurantDishDetail[aIndex]._DishName);

        if (ProfileManager.Instance._UserProfile._UserScriptData.DishDammaged(aIndex))
        {
            _BuyButtionText.text = "REMAKE";
            _BuyButton.image.sprite = _FixButtonBG;
            _BuyButtionText.color = _FixButtonTextShadowColor;
            // A damaged dish's button is always made interactable here, whatever state it had
            // before.
            ChangeButtonStatus(true);
        }
        else
        {
            _BuyButtionText.text = "COOK";
            _BuyButton.image.sprite = _BuyButtonBG;
            _BuyButtionText.color = _BuyButtonTextColor;
        }

        _UpgradeFromImg.gameObject.SetActive(displayFromImg);
        _UpgradeToImg.gameObject.SetActive(displayToImg);
        _ArrowImg.gameObject.SetActive(displayArrowImg);
        _BuyButton.gameObject.SetActive(displayButton);
        _Cost.gameObject.SetActive(displayCost);

         // Stars below the level get the enabled sprite, the rest the disabled one, and those at
         // index aDishCount or later are hidden; level 2 of 4 lights stars 0 and 1, dims 2 and 3,
         // hides 4 onward.
         for (var i = 0; i < _ListStarImage.Count; i++)
        {
            _ListStarImage[i].gameObject.SetActive(true);
            if (i < aCurrentStar)
            {
                _ListStarImage[i].sprite = _EnableStar;
            }
            else
            {
                if (i > aDishCount - 1)
                {
                    _ListStarImage[i].gameObject.SetActive(false);
                }

                _ListStarImage[i].sprite = _DisableStar;
            }


            if (i < _ListLineImage.Count)
            {
                _ListLineImage[i].gameObject.SetActive(true);
                if (aCurrentStar != 0 && (i < aCurrentStar - 1))
                {
                    _ListLineImage[i].color = _StarEnableColor;
                }
                else
                {
                    if (i > aDishCount - 2)
                    {
                        _ListLineImage[i].gameObject.SetActive(false);
                    }
                    _ListLineImage[i].color = _StarDisableColor;
                }
            }
        }
    }

    public void ChangeButtonStatus(bool aInteractable)
    {
        _BuyButton.interactable = aInteractable;
    }
}
