/*
 * Leaderboard popup with tab buttons and a pooled list of LeaderBoardItem rows. ShowList asks
 * GSHelper to fetch one board type and passes ShowLeaderBoard as the callback, which updates the
 * tab look, records the type in Leaderboard.Instance and fills rows from the matching cached list.
 * SetLeaderBoardInfo loads each player's last shown rank from PlayerPrefsPlus into
 * ProfileManager.lbPlayerPositions, lets every row compare against it, stores the new ranks and
 * saves the dictionary back. On a League board that contains the device player, the list then
 * scrolls to that row.
 */
using GameSparks.Api.Requests;
using I2.Loc;
using Mango;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LeaderBoardPopup : GenericPopup {
    /// <summary>
    /// Indexed by tab: 0 Friends, 1 Country, 2 Global; each array needs at least three entries.
    /// League has no tab here.
    /// </summary>
    public Text[] _TextListType;
    public Image[] _ImageListType;
    public Outline[] _OutlineListType;

    public Color _ColorBtnSelected;
    public Color _ColorBtnDeSelected;
    public Color _ColorTextSelected;
    public Color _ColorTextDeSelected;

    public LeaderBoardItem _PfLeaderBoardItem;
    public LeaderBoardItem _PfLeagueLeaderBoardItem;
    public Transform _ParentLeaderBoardItem;
    public ScrollRect sRect;

    /// <summary>
    /// Only the most recently instantiated row; the pool itself is mListLeaderBoardItem.
    /// </summary>
    private LeaderBoardItem mLeaderBoardItem = null;
    List<LeaderBoardItem> mListLeaderBoardItem = new List<LeaderBoardItem>();
    private Leaderboard.LBType currentLeaderBoardType;
    /// <summary>
    /// Records which prefab the pooled rows came from; a change of list kind rebuilds the pool.
    /// </summary>
    private bool mIsLeagueRows = false;

    // Use this for initialization
    void Start() {
        _TextListType[0].text = I2Utility.Instance.GetTermValue(LocalizeKey.K_FRIENDS.ToString());
        _TextListType[1].text = I2Utility.Instance.GetTermValue(LocalizeKey.K_COUNTRY.ToString());
        _TextListType[2].text = I2Utility.Instance.GetTermValue(LocalizeKey.K_GLOBAL.ToString());
    }

    /// <summary>
    /// Index 0 to 3 picks Friends, Country, Global or League, and other values do nothing. The
    /// fetch callback, not this method, updates the view.
    /// </summary>
    public void ShowList(int aIndex) {
        switch (aIndex) {
            case 0:
                GSHelper.Instance.FetchLeaderboardData(Leaderboard.LBType.Friends, ShowLeaderBoard);
                break;
            case 1:
                GSHelper.Instance.FetchLeaderboardData(Leaderboard.LBType.Country, ShowLeaderBoard);
                break;
            case 2:
                GSHelper.Instance.FetchLeaderboardData(Leaderboard.LBType.Global, ShowLeaderBoard);
                break;
            case 3:
                GSHelper.Instance.FetchLeaderboardData(Leaderboard.LBType.League, ShowLeaderBoard);
                break;
        }
    }

    /// <summary>
    /// The outline's y offset is rebuilt from its x on each call: the selected tab gets three times
    /// x and the others get x. An x of 2 gives (2, 6) and (2, 2), so repeated selection never grows
    /// the offset.
    /// </summary>
    private void ChangeTabUIOnSelection(int aIndex) {
        for (int i = 0; i < 3; i++) {
            if (i == aIndex) {
                _TextListType[i].color = _ColorTextSelected;
                _ImageListType[i].color = _ColorBtnSelected;
                _OutlineListType[i].effectDistance = new Vector2(_OutlineListType[i].effectDistance.x, _OutlineListType[i].effectDistance.x * 3);
            }
            else {
                _TextListType[i].color = _ColorTextDeSelected;
                _ImageListType[i].color = _ColorBtnDeSelected;
                _OutlineListType[i].effectDistance = new Vector2(_OutlineListType[i].effectDistance.x, _OutlineListType[i].effectDistance.x);
            }
        }
    }

    public void ShowLeaderBoard(Leaderboard.LBType aType) {
        // Recorded before the switch, so it changes even when Friends falls back to the Facebook
        // popup; Leaderboard.Instance's selected type changes only when a list is shown.
        currentLeaderBoardType = aType;
        switch (aType) {
            case Leaderboard.LBType.Friends:
                if (FBHandler.Instance._IsLoggedIn) {
                    ChangeTabUIOnSelection(0);
                    Leaderboard.Instance._CurrentSelectedLBType = Leaderboard.LBType.Friends;
                    SetLeaderBoardInfo(Leaderboard.Instance._LBDataFriends);
                }
                else {
                    ShowFBConnectPopup();
                }
                break;
            case Leaderboard.LBType.Country:
                ChangeTabUIOnSelection(1);
                Leaderboard.Instance._CurrentSelectedLBType = Leaderboard.LBType.Country;
                SetLeaderBoardInfo(Leaderboard.Instance._LBDataCountry);
                break;
            case Leaderboard.LBType.Global:
                ChangeTabUIOnSelection(2);
                Leaderboard.Instance._CurrentSelectedLBType = Leaderboard.LBType.Global;
                SetLeaderBoardInfo(Leaderboard.Instance._LBDataGlobal);
                break;
            // League leaves the tab visuals as they are and uses the League row prefab.
            case Leaderboard.LBType.League:
                Leaderboard.Instance._CurrentSelectedLBType = Leaderboard.LBType.League;
                SetLeaderBoardInfo(Leaderboard.Instance._LBDataLeague, true);
                break;
        }
    }

    /// <summary>
    /// Rows are added as needed and extras are hidden. Rows built from the other prefab (League
    /// or normal) are destroyed first, so every row shown has the list's row type.
    /// </summary>
    public void SetLeaderBoardInfo(List<Leaderboard.LBData> aListLBData, bool bIsLeageLBItem = false) {
        // The list must not be null; an empty list hides every pooled row.
        int lLBDataSize = aListLBData.Count;
        if (mIsLeagueRows != bIsLeageLBItem) {
            for (int i = 0; i < mListLeaderBoardItem.Count; i++) {
                Destroy(mListLeaderBoardItem[i].gameObject);
            }
            mListLeaderBoardItem.Clear();
            mIsLeagueRows = bIsLeageLBItem;
        }
        if (mListLeaderBoardItem.Count < lLBDataSize) {
            for (int i = mListLeaderBoardItem.Count; i < lLBDataSize; i++) {
                LeaderBoardItem lLBItemPrefab = bIsLeageLBItem ? _PfLeagueLeaderBoardItem : _PfLeaderBoardItem;
                mLeaderBoardItem = Instantiate(lLBItemPrefab, _ParentLeaderBoardItem);
                mListLeaderBoardItem.Add(mLeaderBoardItem);
            }
        }

        // Reloaded on each fill so that ranks saved in earlier sessions count; a null result is
        // replaced with an empty dictionary.
        ProfileManager.Instance.lbPlayerPositions = (Dictionary<string, int>)PlayerPrefsPlus.GetObject("lbPlayerPositions");
        if (ProfileManager.Instance.lbPlayerPositions == null) {
            ProfileManager.Instance.lbPlayerPositions = new Dictionary<string, int>();
        }

        // tempMyIndex keeps the last row that SetInfo reported as the device player.
        int tempMyIndex = -1;
        int tempSelfIndex = -1;
        for (int i = 0; i < mListLeaderBoardItem.Count; i++) {
            if (i < lLBDataSize) {
                // If the currently iterated player doesn't exist in the dictionary,
                // Save the player_id and the rank in the dictionary
                if (!ProfileManager.Instance.lbPlayerPositions.ContainsKey(aListLBData[i].PLAYER_ID)) {
                    ProfileManager.Instance.lbPlayerPositions.Add(aListLBData[i].PLAYER_ID, aListLBData[i].RANK);
                }
                else {
                    int prevRank = 0;
                    ProfileManager.Instance.lbPlayerPositions.TryGetValue(aListLBData[i].PLAYER_ID, out prevRank);
                    ProfileManager.Instance.lbPlayerPositions[aListLBData[i].PLAYER_ID] = prevRank;
                }

                // Activated before SetInfo so that the row's active-in-hierarchy check can let bot
                // faces load.
                mListLeaderBoardItem[i].gameObject.SetActive(true);
                tempSelfIndex = mListLeaderBoardItem[i].SetInfo(i, aListLBData[i]);
                if (tempSelfIndex != -1) {
                    tempMyIndex = tempSelfIndex;
                }
                // replace with the current player_id and the new rank in the dictionary
                ProfileManager.Instance.lbPlayerPositions[aListLBData[i].PLAYER_ID] = aListLBData[i].RANK;
            }
            else {
                // Surplus rows are hidden, not destroyed, and are reused when a longer list
                // arrives.
                mListLeaderBoardItem[i].gameObject.SetActive(false);
            }
        }

        // Only the League board scrolls, and only when a self row without a Facebook id was found.
        if (currentLeaderBoardType == Leaderboard.LBType.League && tempMyIndex != -1) {
            StartCoroutine(SetScrollToMyPosition(tempMyIndex));
        }
        // Save dictionary to prefs
        PlayerPrefsPlus.SetObject("lbPlayerPositions", ProfileManager.Instance.lbPlayerPositions);
    }

    /// <summary>
    /// Shown when Friends is chosen without a Facebook login; the button label is replaced with the
    /// Facebook login text.
    /// </summary>
    public void ShowFBConnectPopup() {
        GenericPopup popup = PopupManager.Instance.ShowPopup(
            PopupManager.PopupType.PfConnectFBPopup.ToString(),
            I2Utility.Instance.GetTermValue(LocalizeKey.K_FB_CONNECT_LEADERBOARD_TITLE.ToString()),
            I2Utility.Instance.GetTermValue(LocalizeKey.K_FB_CONNECT_LEADERBOARD_INFO.ToString()),
            ResultConnectFBPopup,
            false);
        popup.SetButtonText(I2Utility.Instance.GetTermValue(LocalizeKey.K_LOGIN_WITH_FACEBOOK.ToString()));
    }

    /// <summary>
    /// A result of 0 closes the popup; 1 starts Facebook login and then closes it; other results do
    /// nothing.
    /// </summary>
    void ResultConnectFBPopup(int aResult) {
        if (aResult == 0) {
            PopupManager.Instance.Hide(false);
        }
        else if (aResult == 1) {
            FBHandler.Instance.FBLogin();
            PopupManager.Instance.Hide(false);
        }
    }

    #region ScrollPosition
    IEnumerator SetScrollToMyPosition(int myIndex) {
        // Waits for the end of the frame so the rows enabled above have been laid out before the
        // position is set.
        yield return new WaitForEndOfFrame();
        sRect.verticalNormalizedPosition = GetScrollPosition(myIndex);
    }

    float GetScrollPosition(int myIndex) {
        // Top rows keep the list at the top, so myIndex 10 of 40 shown rows gives 1 - 11/40 = 0.725.
        // Hidden pooled rows are not counted.
        float value = (float)(myIndex + 1) / mListLeaderBoardItem.FindAll(lItem => lItem.gameObject.activeSelf).Count;
        value = myIndex < 3 ? 0 : value;
        // ScrollRect counts 1 as the top and 0 as the bottom, so the fraction is inverted; index
        // 39 of 40 rows gives 1 - 1 = 0.
        return 1 - value;
    }
    #endregion ScrollPosition
}
