/*
 * Runs the card-set collection screen. Start parks the panel off-screen and sizes the grid cells.
 * ShowUiCardScreen loads the common atlas and the set-icon atlases, builds or refreshes one
 * UiCardset per set, and slides the panel and camera in after the cloud animation time.
 * CloseUiCardScreen reverses this after the same delay and sends the camera to the slot machine.
 * UiCardset tiles read _ListCardsetAtlas for their icons, so the atlases need to be loaded before
 * CreateOrSetCardSets runs.
 */
using System.Collections;
using System.Collections.Generic;
using Mango;
using Mango.AssetBundles;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class UiCardScreen : MonoBehaviour
{
    public UiGameplay _RefUiGamePlay;
    public Canvas _CanvasCard;
    public GameObject _MainPanel;
    public Image BG;
    public RectTransform _ImageSize;
    public GridLayoutGroup _GridCardSet;
    public Transform _ParentUiCardSet;
    public List<UiCardset> _ListUiCardSet = new List<UiCardset>();
    public UiCardset _PfUiCardSet;
    public SpriteAtlas _CommonAtlas;
    /// <summary>
    /// Filled by GetCurrentAtlas in atlas-number order. UiCardset searches it for set icons.
    /// </summary>
    [HideInInspector]
    public List<SpriteAtlas> _ListCardsetAtlas = new List<SpriteAtlas>();

    public Text _TextCardSetTitle;
    public Text _TextCardSetInfo;

    public BundleDownloader _BundleDownloader;


    void Awake()
    {
        _BundleDownloader = FindObjectOfType<BundleDownloader>();
    }
    void Start()
    {
        _TextCardSetTitle.text = I2Utility.Instance.GetTermValue(LocalizeKey.K_CARDSET_COLLECTION_TITLE.ToString());
        _TextCardSetInfo.text = I2Utility.Instance.GetTermValue(LocalizeKey.K_CARDSET_COLLECTION_INFO.ToString());

        // Zero-duration tweens place the camera and the panel at once. The completion callback
        // then puts the gameplay view back in its non-card state.
        LeanTween.moveLocalX(_RefUiGamePlay._CameraController._CameraTransform.gameObject, 0, 0f).setEaseLinear();
        LeanTween.moveLocalX(_MainPanel, -Screen.width, 0).setEaseLinear().setOnComplete(() =>
        {
            _MainPanel.SetActive(false);
            BG.enabled = false;
            _RefUiGamePlay._CameraController.BackFromCardScreen();
            _RefUiGamePlay._TopBar.gameObject.SetActive(true);
            _RefUiGamePlay._CameraController._IsCameraMoving = false;
        });
        // Tall screens get cells 20 units narrower. At 1080x2340, 2340 is more than 2160, so the
        // cell is the image rect's width minus 20.
        if (Screen.height > Screen.width * 2)
        {
            Debug.Log("Screen.width " + Screen.width);
            _GridCardSet.cellSize = new Vector2(_ImageSize.rect.width - 20, _ImageSize.rect.height);
        }
        else
        {

            _GridCardSet.cellSize = new Vector2(_ImageSize.rect.width, _ImageSize.rect.height);
        }
        _GridCardSet.enabled = true;
    }

    /// <summary>
    /// Loads the atlases one at a time, named with suffixes 1 to the configured count. Each
    /// iteration waits for its callback before requesting the next one.
    /// </summary>
    IEnumerator GetCurrentAtlas()
    {
        bool isloadingatlas;
        for (int i = 0; i < StaticGameData.Instance.pGlobalDataInstance._CardSetAtlasCount; i++)
        {
            isloadingatlas = true;

            StartCoroutine(ResourceManager.Instance.GetAtlas("cardset", "seticon_cardset_atlas" + (i + 1), (t) =>
            {
                isloadingatlas = false;
                if (t != null)
                {
                    _ListCardsetAtlas.Add(t);
                }
            }));
            // Cleared inside the callback, so the loop moves on whether or not an atlas came back.
            yield return new WaitUntil(() => { return !isloadingatlas; });
        }
        // Null results are not added, so this waits until the list holds the configured count
        // before the tiles are built.
        yield return new WaitUntil(() => { return _ListCardsetAtlas.Count == StaticGameData.Instance.pGlobalDataInstance._CardSetAtlasCount; });
        CreateOrSetCardSets();
    }

    /// <summary>
    /// The first call instantiates one tile per set, with 1-based indices. Later calls reuse the
    /// existing tiles by position, which requires the list to be at least as long as the set
    /// dictionary.
    /// </summary>
    private void CreateOrSetCardSets()
    {
        if (_ListUiCardSet.Count == 0)
        {
            for (int i = 0; i < StaticGameData.Instance._DictCardSetData.Count; i++)
            {
                UiCardset aCardset = Instantiate(_PfUiCardSet, _ParentUiCardSet);
                aCardset.SetInfo(this, i + 1);
                _ListUiCardSet.Add(aCardset);
            }
        }
        else
        {
            for (int i = 0; i < StaticGameData.Instance._DictCardSetData.Count; i++)
            {
                _ListUiCardSet[i].SetInfo(this, i + 1);
            }
        }
    }

    public void BackScreen()
    {
        CloseUiCardScreen(-Screen.width, 0.1f);
    }

    /// <summary>
    /// Enables the panel at once but moves it to aX only after the cloud animation time, so the
    /// clouds cover the switch.
    /// </summary>
    public void ShowUiCardScreen(float aX, float aTime)
    {
        _MainPanel.SetActive(true);
        BG.enabled = true;

        // The common atlas is requested only while unset, so a failed load is retried on the next
        // show.
        if (_CommonAtlas == null)
        {

            StartCoroutine(ResourceManager.Instance.GetAtlas("cardset", "common_cardset_atlas", (t) =>
            {
                if (t != null)
                {
                    _CommonAtlas = t;
                }
            }));
        }
        if (_ListCardsetAtlas.Count == 0)
        {
            StartCoroutine(GetCurrentAtlas());
        }
        else
        {
            CreateOrSetCardSets();
        }
        CreateOrSetCardSets();
        _RefUiGamePlay._CameraController._CurrentUiCanvas.SetActive(false);
        _RefUiGamePlay._TopBar.gameObject.SetActive(false);
        StartCoroutine(ShowUiCardScreenAfterClouds(aX));
    }
    IEnumerator ShowUiCardScreenAfterClouds(float aX)
    {
        yield return new WaitForSeconds(_RefUiGamePlay._RefAnimationClouds._TimeForAnimation);
        LeanTween.moveLocalX(_MainPanel, aX, 0).setEaseLinear();
        // -15.6 is the camera's local x while the card screen is shown. Closing moves it back to
        // 0.
        LeanTween.moveLocalX(_RefUiGamePlay._CameraController._CameraTransform.gameObject, -15.6f, 0).setOnComplete(() =>
        {
        });
    }
    public void CloseUiCardScreen(float aX, float aTime)
    {
        _RefUiGamePlay._RefAnimationClouds.gameObject.SetActive(true);
        // The clouds are activated first so they cover the screen for the delay before the panel
        // and camera move back.
        StartCoroutine(ShowSlotScreenAfterDailyBonus(aX, ProfileManager.ScreenType.SlotMachine));
    }

    IEnumerator ShowSlotScreenAfterDailyBonus(float aX, ProfileManager.ScreenType screenType)
    {
        yield return new WaitForSeconds(_RefUiGamePlay._RefAnimationClouds._TimeForAnimation);
        LeanTween.moveLocalX(_MainPanel, aX, 0).setEaseLinear().setOnComplete(() =>
        {
        });
        LeanTween.moveLocalX(_RefUiGamePlay._CameraController._CameraTransform.gameObject, 0, 0).setEaseLinear();

        _MainPanel.SetActive(false);
        BG.enabled = false;
        _RefUiGamePlay._CameraController.BackFromCardScreen();
        _RefUiGamePlay._TopBar.gameObject.SetActive(true);
        _RefUiGamePlay._CameraController._IsCameraMoving = false;
        // Runs after the top bar and camera flags are restored, so the move starts from the normal
        // gameplay state.
        _RefUiGamePlay._CameraController.MoveCamera(screenType);
    }

    public void OnInfoClick()
    {
        SetCardsInfoPopup lPopup = PopupManager.Instance.ShowPopup("PfSetCardsInfoPopup", I2Utility.Instance.GetTermValue(LocalizeKey.K_CARDINFOPOPUP_TITLE.ToString()), string.Empty, ResultSetCardsInfoPopup) as SetCardsInfoPopup;
        lPopup.SetInfo(this);
    }
    void ResultSetCardsInfoPopup(int aResult)
    {
        if (aResult == 0)
        {
            PopupManager.Instance.Hide();
        }
    }

    public void AddCards()
    {
        StorePopup lPopup = PopupManager.Instance.ShowPopup("PfStorePopup", I2Utility.Instance.GetTermValue(LocalizeKey.K_STORE.ToString()), string.Empty, ResultStorePopup, false) as StorePopup;
        // Opens the store popup at list 2.
        lPopup.ShowList(2);
    }

    void ResultStorePopup(int aResult)
    {

        if (aResult == 0)
        {
            PopupManager.Instance.Hide();
        }

    }



}
