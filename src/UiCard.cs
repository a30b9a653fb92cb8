/*
 * Drives one card tile in a card grid. SetInfo fills the tile from a CardsData record, the
 * player's level and an owned count, and decides the lock panel, count badge, star row and image.
 * SetInfoFromCardInfoPopup fills a tile that is shown unlocked, and it leaves the image load to
 * OnEnable through two shared fields. Clicking an unlocked tile opens a send-ask popup that gets
 * the same data, default sprite and count that SetInfo stored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiCard : MonoBehaviour
{
    public RectTransform _RectTransform;
    public GameObject _LockPanel;
    public GameObject _NamePanel;
    public Button _ButtonCard;
    public Text _TextLock;
    public Image _ImageCard;
    public Text _TextName;
    public Text _TextBatch;
    public List<Image> _ListImageStar = new List<Image>();
    public RectTransform _ParentStar;
    public Vector2 CardRect;
    public Sprite _SpriteGrayStar;
    public Sprite _SpriteYellowStar;
    /// <summary>
    /// Kept by SetInfo for use by SetStarValue and OnCardClick, so both need a SetInfo call first.
    /// </summary>
    private CardsData mCardsData;
    private Sprite mDefaultSpriteCard;
    private int mCardCount = 0;

    /// <summary>
    /// The URL and flag pass the image request from SetInfoFromCardInfoPopup to OnEnable.
    /// </summary>
    private string imageURL;
    private bool updateSprite = false;

    void Start()
    {
    }

    /// <summary>
    /// Steps run in order, and later ones can overwrite earlier ones. A locked card with a count of
    /// 2 first gets gray stars and the default sprite, then gets yellow stars and starts the remote
    /// image load.
    /// </summary>
    public void SetInfo(CardsData aCardsData, Sprite aDefaultSpriteCard, int aCardCount = 0, Vector2 aRect = new Vector2(), float aStarSize = 40f)
    {
        mCardsData = aCardsData;
        mDefaultSpriteCard = aDefaultSpriteCard;

        // A zero-width rect, which is the default argument, keeps the prefab's size.
        if (aRect.x > 0)
        {
            _RectTransform.sizeDelta = aRect;
        }
        for (int i = 0; i < _ListImageStar.Count; i++)
        {
            _ListImageStar[i].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(aStarSize, aStarSize);
        }
        _TextName.text = I2Utility.Instance.GetTermValue(aCardsData._Name);
        mCardCount = aCardCount;
        _TextBatch.text = mCardCount.ToString();
        // A card is locked only when its unlock level is above the player's level. At equal levels
        // it is unlocked.
        if (aCardsData._UnlocksAtLevel > ProfileManager.Instance.pLevel)
        {
            _LockPanel.SetActive(true);
            _ImageCard.sprite = aDefaultSpriteCard;
            _TextLock.text = "Unlock at Restaurant " + aCardsData._UnlocksAtLevel;
            SetStarValue(_SpriteGrayStar, true);
        }
        else
        {
            _LockPanel.SetActive(false);
            SetStarValue(_SpriteGrayStar, false);
        }
        // A count of 0 or 1 hides the badge's parent, so only a count above 1 shows a number.
        if (mCardCount == 1)
        {
            _TextBatch.transform.parent.gameObject.SetActive(false);
        }
        if (mCardCount == 0)
        {
            _TextBatch.transform.parent.gameObject.SetActive(false);
            _ImageCard.sprite = aDefaultSpriteCard;
        }
        else if (mCardCount > 1)
        {
            _TextBatch.transform.parent.gameObject.SetActive(true);
        }
        if (mCardCount > 0)
        {
            // The load is asynchronous. Until the callback runs, the tile keeps whatever sprite it
            // had, and a null result falls back to the default sprite.
            StartCoroutine(ResourceManager.Instance.GetSprite("cardset", aCardsData._ImageUrl, (sp) =>
            {
                if (sp != null)
                {
                    _ImageCard.sprite = sp;
                }
                else
                {
                    _ImageCard.sprite = aDefaultSpriteCard;
                }
            }));
            SetStarValue(_SpriteYellowStar, false);
        }
    }

    /// <summary>
    /// Sizes the tile and shows its name and yellow stars with no lock or count badge. The sprite
    /// is fetched later, when the object is enabled.
    /// </summary>
    public void SetInfoFromCardInfoPopup(CardsData aCardsData, Vector2 aRect = new Vector2(), float aStarSize = 40f)
    {
        mCardsData = aCardsData;

        if (aRect.x > 0)
        {
            _RectTransform.sizeDelta = aRect;
        }
        for (int i = 0; i < _ListImageStar.Count; i++)
        {
            _ListImageStar[i].transform.GetComponent<RectTransform>().sizeDelta = new Vector2(aStarSize, aStarSize);
        }
        _TextName.text = I2Utility.Instance.GetTermValue(aCardsData._Name);
        _LockPanel.SetActive(false);
        SetStarValue(_SpriteYellowStar, false);
        _TextBatch.transform.parent.gameObject.SetActive(false);

        // Unity coroutines cannot start on an inactive GameObject, so the fetch waits for
        // OnEnable.
        imageURL = aCardsData._ImageUrl;
        updateSprite = true;
    }
    void OnEnable()
    {
        // The flag is cleared only when the callback runs. A null sprite clears it too and keeps
        // the current image.
        if (updateSprite)
        {
            StartCoroutine(ResourceManager.Instance.GetSprite("cardset", imageURL, (sp) =>
            {
                updateSprite = false;
                if (sp != null)
                {
                    _ImageCard.sprite = sp;
                }
            }));
        }
    }

    /// <summary>
    /// Shows the first _Star images with the given sprite and hides the rest. With _Star 3 and five
    /// images, indices 0 to 2 are shown and 3 and 4 are hidden. Each shown star's first child is
    /// toggled by aIsLockPanel.
    /// </summary>
    private void SetStarValue(Sprite aStar, bool aIsLockPanel)
    {
        for (int i = 0; i < _ListImageStar.Count; i++)
        {
            if (i > (mCardsData._Star - 1))
            {
                _ListImageStar[i].gameObject.SetActive(false);
            }
            else
            {
                _ListImageStar[i].gameObject.SetActive(true);
                _ListImageStar[i].sprite = aStar;
                _ListImageStar[i].transform.GetChild(0).gameObject.SetActive(aIsLockPanel);


            }

        }

    }

    /// <summary>
    /// Opens the send-ask popup only for an unlocked card. The generic popup below appears only if
    /// a title string was set.
    /// </summary>
    public void OnCardClick()
    {

        bool isCardSendLimit = false;
        string aStrTitle = null;
        string aStrMessage = null;

        if (isCardSendLimit)
        {

            aStrTitle = I2Utility.Instance.GetTermValue(LocalizeKey.K_CARD_SENDLIMIT_POPUP_TITLE.ToString());
            aStrMessage = I2Utility.Instance.GetTermValue(LocalizeKey.K_CARD_SENDLIMIT_POPUP_INFO.ToString());

        }
        else if (mCardsData._UnlocksAtLevel <= ProfileManager.Instance.pLevel)
        {
            CardSendAskPopup lPopup = PopupManager.Instance.ShowPopup("PfCardSendAskPopup", string.Empty, string.Empty, ResultCardSendAskPopup) as CardSendAskPopup;
            lPopup.SetInfo(mCardsData, mDefaultSpriteCard, mCardCount);
        }

        if (aStrTitle != null)
        {
            PopupManager.Instance.ShowPopup("GenericPopup", aStrTitle, aStrMessage, ResultGenericPopup);
        }
    }

    /// <summary>
    /// Result 0 closes the popup. Other results leave it open.
    /// </summary>
    void ResultCardSendAskPopup(int aResult)
    {
        if (aResult == 0)
        {
            PopupManager.Instance.Hide();
        }
    }
    /// <summary>
    /// Results 0 and 1 both close the popup.
    /// </summary>
    void ResultGenericPopup(int aResult)
    {
        Debug.Log("Ok Call");
        if (aResult == 0)
        {
            PopupManager.Instance.Hide();
        }
        else if (aResult == 1)
        {
            PopupManager.Instance.Hide();
        }

    }
}
