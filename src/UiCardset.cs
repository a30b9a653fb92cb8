/*
 * Drives one card-set tile on the collection screen. SetInfo binds it to a 1-based set index,
 * reads the player's progress and the static set definition, and shows either a lock message or a
 * unique-card progress bar. The icon comes from the first atlas in UiCardScreen._ListCardsetAtlas
 * that holds a sprite with the set's image name. Clicks open the set's card popup only for
 * unlocked sets.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System.Text;
using Mango;
using Mango.AssetBundles;

public class UiCardset : MonoBehaviour
{
    public Image _ImageCardSet;
    public Slider _SliderLevelBar;
    public Text _TextLevelBar;
    public Text _TextCardSetName;
    public GameObject _PanelLock;
    public Text _TextLock;
    public Color _ColorSetLocked;
    public CardSetData _RefCardSetData;

    private UiCardScreen mUiCardScreen;
    private int mIndex;
    /// <summary>
    /// Reused across calls to build the progress text without allocating a new builder.
    /// </summary>
    private StringBuilder mCardCountText = new StringBuilder();

    public CardData _CardData;

    public BundleDownloader _BundleDownloader;

    void Awake()
    {
        _BundleDownloader = FindObjectOfType<BundleDownloader>();
    }
    void Start()
    {

    }

    public void SetInfo(UiCardScreen aUiCardScreen, int aIndex)
    {
        mUiCardScreen = aUiCardScreen;
        mIndex = aIndex;
        _CardData = ProfileManager.Instance.GetSetCardData(mIndex);
        _RefCardSetData = StaticGameData.Instance.GetCardSet(aIndex);

        _TextCardSetName.text = I2Utility.Instance.GetTermValue(_RefCardSetData._SetName);
        if (_RefCardSetData._UnlocksAtLevel > ProfileManager.Instance.pLevel)
        {
            _PanelLock.SetActive(true);
            _ImageCardSet.color = _ColorSetLocked;
            StringBuilder builder = new StringBuilder();
            _TextLock.text = builder.AppendFormat(I2Utility.Instance.GetTermValue(LocalizeKey.K_SETLOCK_MESSAGE.ToString()), _RefCardSetData._UnlocksAtLevel).ToString();

        }
        else
        {
            _PanelLock.SetActive(false);
            SetLevelBar();
        }

        // The first atlas that has the sprite wins. If none has it, the image keeps its current
        // sprite.
        for (int i = 0; i < aUiCardScreen._ListCardsetAtlas.Count; i++)
        {
            Sprite aSprite = aUiCardScreen._ListCardsetAtlas[i].GetSprite(_RefCardSetData._SetImageUrl);
            if (aSprite != null)
            {
                _ImageCardSet.sprite = aSprite;
                break;
            }
        }

    }
    /// <summary>
    /// Text reads unique-owned over total. For example, 4 of 12 cards gives "4/12". Null player
    /// data counts as 0.
    /// </summary>
    private void SetLevelBar()
    {
        int aCardCountValue = 0;
        if (_CardData != null)
        {
            aCardCountValue = _CardData.UniqueCards;
        }

        if (mCardCountText.Length > 0)
        {
            mCardCountText.Remove(0, mCardCountText.Length);
        }

        mCardCountText.Append(aCardCountValue);
        mCardCountText.Append("/");
        mCardCountText.Append(_RefCardSetData._ListCardsData.Count);
        _TextLevelBar.text = mCardCountText.ToString();

        // The value is the raw unique-card count, so the fill depends on the slider's configured
        // max value.
        _SliderLevelBar.value = aCardCountValue;

    }
    public void OnCardSetClick()
    {
        // Locked sets ignore clicks, using the same level test as SetInfo.
        if (_RefCardSetData._UnlocksAtLevel > ProfileManager.Instance.pLevel)
        {
            return;
        }
        SetCardsPopup lPopup = PopupManager.Instance.ShowPopup("PfSetCardsPopup", string.Empty, I2Utility.Instance.GetTermValue(LocalizeKey.K_SETOF_CARDPOPUP_INFO.ToString()), ResultSetCardsPopup) as SetCardsPopup;
        lPopup.SetInfo(mUiCardScreen, mIndex);
    }
    void ResultSetCardsPopup(int aResult)
    {
        if (aResult == 0)
        {
            PopupManager.Instance.Hide();
        }
    }
}
