/*
 * Builds a tall scrolling map of levels and plays the level-unlock sequence on it. Awake sizes the
 * content to the theme count, scatters decorative icons, and requests the icon atlas, creating one
 * level node per theme when it arrives; it then hides the object. On enable the screen hooks the
 * camera's menu-hide event and runs MenuHide, and if the side menu is open it also scrolls to the
 * player's level. SetPositionWithLevel waits for the isMoved flag raised by SwipeBack, scrolls,
 * plays the node's unlock and hands over to UnlockNewLevel, which may wait for a bundle download
 * before closing the map and running the caller's callback.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.U2D;
using UnityEngine.UI;

public class UiMapScreen : MonoBehaviour
{
    UiGameplay _RefUiGamePlay;

    const string _assetBundleName = "map_icons";
    const string _atlasName = "Map_Icon_Atlas";

    [SerializeField]
    private GameObject _Panel;

    [SerializeField]
    private RectTransform m_rTransform;

    [SerializeField]
    private Transform m_IconParent;

    [SerializeField]
    private Transform m_LevelParent;

    [SerializeField]
    private ScrollRect m_scrolRect;

    [SerializeField]
    private Sprite[] m_iconSprite;

    [SerializeField]
    private GameObject m_iconPrefab;

    [SerializeField]
    private GameObject m_LevelPrefab;

    [SerializeField]
    private GameObject m_crossButton;

    /// <summary>
    /// Replaced in Awake by the theme count; every layout method reads it, so it is set before they
    /// run.
    /// </summary>
    private int _TotalNoOfLevel = 10;
    /// <summary>
    /// Vertical distance between level nodes and between icon pairs, and the scroll length of one
    /// unlock.
    /// </summary>
    private const int posGap = 1000;

    public Text downloaidngContentText;

    /// <summary>
    /// Gate for SetPositionWithLevel; only SwipeBack sets it true.
    /// </summary>
    bool isMoved = false;

    private void Awake()
    {
        if (!_RefUiGamePlay)
        {
            _RefUiGamePlay = GetComponentInParent<UiGameplay>();
        }

        _TotalNoOfLevel = StaticGameData.Instance._ThemeOrderDataList.Count;
        SetPostionAndSize();
        RandomPlaceIconOnBg();
        CreateLevel();
        gameObject.SetActive(false);
    }

    void Start()
    {
    }

    void OnEnable()
    {
        m_crossButton.SetActive(true);
        // Removed again in OnDisable, so each enable adds exactly one handler.
        CameraController._OnSuccessFullMenuHide += MenuHide;

        if (_RefUiGamePlay._CameraController._RefUiMenu.gameObject.activeInHierarchy)
        {
            MenuHide();

            m_scrolRect.vertical = true;
            Debug.Log((_TotalNoOfLevel - ProfileManager.Instance._UserProfile._UserScriptData._PlayerLevel + 1) * posGap - 500);

            // Scrolls so the player's level is in view: with 10 levels and player level 3 the
            // content goes to (10 - 3 + 1) * 1000 - 500 = 7500.
            m_rTransform.localPosition = new Vector3(0, (_TotalNoOfLevel - ProfileManager.Instance._UserProfile._UserScriptData._PlayerLevel + 1) * posGap - 500, 0);
        }
        else
        {
            MenuHide();

        }
    }

    private void MenuHide()
    {
        GameKeys.SwipeFunctionality = false;
        UiGameplay._ShowTopBar(false);
        _Panel.SetActive(true);
        StartCoroutine(SwipeBack(0f, 0.5f, 15.6f, -2 * Screen.width, () =>
        {
            GameKeys.SwipeFunctionality = false;
            _RefUiGamePlay._TopBar.gameObject.SetActive(false);
        }));
    }

    void OnDisable()
    {
        CameraController._OnSuccessFullMenuHide -= MenuHide;
        // Restores swipe input and the top bar that MenuHide turned off.
        GameKeys.SwipeFunctionality = true;
        UiGameplay._ShowTopBar(true);
    }

    private void SetPostionAndSize()
    {
        int TotalHeight = GetTotalHeight();
        m_rTransform.sizeDelta = new Vector2(0, TotalHeight);
    }

    private int GetTotalHeight()
    {
        // Height is 1700 per pair of levels plus one more pair, with 900 added for an odd count:
        // 10 levels give 6 * 1700 = 10200, and 11 give 10200 + 900 = 11100.
        int TotalHeight = (_TotalNoOfLevel / 2 + 1) * 1700;
        TotalHeight = (_TotalNoOfLevel % 2 == 0) ? TotalHeight : TotalHeight + 900;

        return TotalHeight;
    }

    private void RandomPlaceIconOnBg()
    {
        if (_TotalNoOfLevel < 1)
        {
            Debug.LogError("Total Number of level can't be 0");
        }
        else
        {
            int Height = 200;
            Vector3 postion = Vector3.zero;
            // Each step places one icon on the right at Height and one on the left 500 higher. For
            // a total of 10200 this runs for Height 200 to 9200, giving ten pairs.
            while (Height < GetTotalHeight())
            {
                postion.x = 440;
                postion.y = Height;
                CreateObject(postion);

                postion.x = -440;
                postion.y = Height + 500;
                CreateObject(postion);

                Height += posGap;
            }
        }
    }

    private void CreateObject(Vector3 position)
    {
        GameObject icon = Instantiate(m_iconPrefab);
        icon.transform.SetParent(m_IconParent);
        icon.transform.localPosition = position;
        icon.transform.localScale = Vector3.one;
        // Integer Random.Range excludes its upper bound, so indices 0 to 3 are used and
        // m_iconSprite needs at least four sprites.
        icon.GetComponent<Image>().sprite = m_iconSprite[Random.Range(0, 4)];

    }

    private void CreateLevel()
    {
        // Nodes exist only after the atlas callback; if the atlas is null, none are created and an
        // error is logged.
        StartCoroutine(ResourceManager.Instance.GetAtlas(_assetBundleName, _atlasName, (SpriteAtlas mapIconAtlas) =>
        {
            if (mapIconAtlas != null)
            {
                Vector3 postion = Vector3.zero;
                postion.y = 450;
                for (int i = 0; i < _TotalNoOfLevel; i++)
                {
                    GameObject levelObject = Instantiate(m_LevelPrefab);
                    levelObject.transform.SetParent(m_LevelParent);
                    // Node i sits at y = 450 + i * 1000.
                    levelObject.transform.localPosition = postion;
                    levelObject.transform.localScale = Vector3.one;

                    Sprite mapIcon = null;

                    if (StaticGameData.Instance._ThemeOrderDataList.Count > i)
                    {
                        mapIcon = mapIconAtlas.GetSprite(StaticGameData.Instance._ThemeOrderDataList[i] + "_map");
                    }

                    // Nodes below the player level get false as their last argument; the rest get
                    // true.
                    if (i < ProfileManager.Instance._UserProfile._UserScriptData._PlayerLevel)
                        levelObject.GetComponent<MapLevelDetails>().SetLevelDetails(i, mapIcon, false);
                    else
                        levelObject.GetComponent<MapLevelDetails>().SetLevelDetails(i, mapIcon, true);

                    postion.y += posGap;
                }
            }
            else
            {
                Debug.LogError("No atlas found with name " + _atlasName);
            }
        }));
    }

    public IEnumerator SetPositionWithLevel(int level, UnityAction callback)
    {
        m_crossButton.SetActive(false);
        // Level is a zero-based node index: with 10 levels, 0 to 9 pass, while 10 or -1 stops the
        // coroutine with an error.
        if (_TotalNoOfLevel < (level + 1) || (level + 1) == 0)
        {
            Debug.LogError("Level  to be unlocked can't be larger that total level or level can't be 0");
            yield break;
        }

        for (int i = 0; i < m_LevelParent.childCount; i++)
        {
            if (i < level)
                m_LevelParent.GetChild(i).GetComponent<MapLevelDetails>().SetLock(false);
            else
                break;
        }
        // Waits until a SwipeBack call, such as the one MenuHide starts, has set isMoved.
        yield return new WaitUntil(() => isMoved);
        m_rTransform.localPosition = new Vector3(0, (_TotalNoOfLevel - level) * posGap, 0);

        yield return new WaitForEndOfFrame();
        Vector3 scrollStep = Vector3.zero;
        scrollStep.y = 30;

        // Moves down 30 units per frame until it has gone 1000: that takes 34 frames and ends 20
        // units past the mark.
        float maxMove = m_rTransform.localPosition.y - posGap;
        while (maxMove < m_rTransform.localPosition.y)
        {
            m_rTransform.localPosition = m_rTransform.localPosition - scrollStep;
            yield return null;
        }

        // The node's own unlock animation runs first, and its completion starts UnlockNewLevel.
        StartCoroutine(m_LevelParent.GetChild(level).GetComponent<MapLevelDetails>().Unlock(() =>
        {
            StartCoroutine(UnlockNewLevel(level, callback));
        }));
    }

    IEnumerator UnlockNewLevel(int level, UnityAction callback)
    {
        Debug.LogError("level Unlocked:" + level);
        // Unlocking level 3 needs the "cardset" bundle. A download is started if the bundle is
        // missing, the coroutine polls every 0.1 seconds until it is present, and a PlayerPrefs
        // flag then records it.
        if (level==3)
        {
            if(!AssetBundleHandler.Instance.IsAssetBundleDownloaded("cardset"))
            {
                downloaidngContentText.gameObject.SetActive(true);
                AssetBundleHandler.Instance.LoadOrDownloadBundle("cardset", true);
            }

            while(!AssetBundleHandler.Instance.IsAssetBundleDownloaded("cardset"))
            {
                yield return new WaitForSeconds(0.1f);
            }

            PlayerPrefs.SetInt("CardSetASDownloaded", 1);
        }
        // Closes the map, shows the camera's current canvas again and then runs callback, which
        // must not be null.
        StartCoroutine(SwipeBack(Screen.width * 2f, 0.2f, 0, 0f, () =>
        {
            downloaidngContentText.gameObject.SetActive(false);
            _Panel.SetActive(false);
            gameObject.SetActive(false);
            _RefUiGamePlay._CameraController._CurrentUiCanvas.SetActive(true);
            callback();
        }));
    }

    /// <summary>
    /// Hides the map once the cloud animation's duration has passed. The delayed method is invoked
    /// by its name as a string, so it must keep that name.
    /// </summary>
    public void CloseScreen()
    {
        _RefUiGamePlay._RefAnimationClouds.gameObject.SetActive(true);
        Invoke("ShowPrevScreenOnCloseMapScreen", _RefUiGamePlay._RefAnimationClouds._TimeForAnimation);
    }

    void ShowPrevScreenOnCloseMapScreen()
    {
        StartCoroutine(SwipeBack(Screen.width * 2f, 0.5f, 0, 0f, () =>
         {
             _Panel.SetActive(false);
             gameObject.SetActive(false);
         }));
    }

    /// <summary>
    /// Sets isMoved and runs callback at once, in the same frame the coroutine starts.
    /// </summary>
    IEnumerator SwipeBack(float aX, float aTime, float camX, float canvasX, System.Action callback)
    {
        isMoved = false;
        isMoved = true;
        callback();
        yield return null;
    }

    /// <summary>
    /// Unlocks nodes in index order while they are below the player level, and stops at the first
    /// one at or above it.
    /// </summary>
    private void ResetLevel()
    {
        for (int i = 0; i < _TotalNoOfLevel; i++)
        {
            if (ProfileManager.Instance._UserProfile._UserScriptData._PlayerLevel > i)
            {
                m_LevelParent.GetChild(i).GetComponent<MapLevelDetails>().SetLock(false);
            }
            else
                break;
        }
    }
}
