using System.Collections;
using System.Collections.Generic;
using Mango;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Lists attack targets: the players who attacked you (revenge), your Facebook friends or your
/// league rivals, or the news of the attacks and raids on your restaurant. Tapping a target loads
/// its restaurant on the attack screen. Rows are GiftItems rows named EnemyItem0, EnemyItem1 ...
/// whose button attacks.
/// </summary>
public class AttackEnemyListPopup : GenericPopup
{
    public GiftItems _PfEnemyItem;
    public Transform _ParentEnemyItem;
    public GameObject _EmptyListPanel;

    private List<GiftItems> mListEnemyItem = new List<GiftItems>();
    private bool mIsFriends;
    private bool mIsLeague;

    /// <summary>
    /// All false shows the revenge list.
    /// </summary>
    public void SetInfo(bool aIsFriends, bool aIsNews, bool aIsLeague)
    {
        mIsFriends = aIsFriends;
        mIsLeague = aIsLeague;
        UserScriptData lData = ProfileManager.Instance._UserProfile._UserScriptData;
        int lCount = 0;

        if (aIsFriends || aIsLeague)
        {
            List<Mango.Friends> lList = aIsFriends ? lData._FriendsList : lData._LeaguePlayersList;
            for (int i = 0; i < lList.Count; i++)
            {
                string lMessage = aIsFriends ? "Facebook friend" : "Rank " + lList[i].RANK;
                AddItem(lCount++, i, lList[i].NAME, lMessage, lList[i].DP, true);
            }
        }
        else if (aIsNews)
        {
            for (int i = 0; i < lData._AttackRaidData.Count; i++)
            {
                AttackRaidData lNews = lData._AttackRaidData[i];
                string lMessage = (lNews.ID == "ATTACK") ? "attacked your restaurant" : "raided " + GameUtility.GetTextInInterantionalNumberSystem(lNews.RaidAmount) + " coins";
                AddItem(lCount++, i, lNews.RaiderName, lMessage, lNews.DP, false);
            }
        }
        else
        {
            // Entry 0 is the current attack target, the others are the players to take revenge on.
            for (int i = 1; i < lData._AttackOnlyData.Count; i++)
            {
                AddItem(lCount++, i, lData._AttackOnlyData[i].RaiderName, "attacked your restaurant", lData._AttackOnlyData[i].DP, true);
            }
        }

        for (int i = lCount; i < mListEnemyItem.Count; i++)
        {
            mListEnemyItem[i].gameObject.SetActive(false);
        }
        _EmptyListPanel.SetActive(lCount == 0);
    }

    void AddItem(int aRow, int aDataIndex, string aName, string aMessage, string aDP, bool aIsAttackable)
    {
        if (mListEnemyItem.Count <= aRow)
        {
            GiftItems lNewItem = Instantiate(_PfEnemyItem, _ParentEnemyItem);
            lNewItem.name = "EnemyItem" + aRow;
            mListEnemyItem.Add(lNewItem);
        }

        GiftItems lItem = mListEnemyItem[aRow];
        lItem.gameObject.SetActive(true);
        lItem._Name.text = aName;
        if (!string.IsNullOrEmpty(aDP))
        {
            lItem.SetDP(aDP, aName);
        }
        lItem._Message.text = aMessage;
        lItem._ButtonText.text = mIsFriends || mIsLeague ? "ATTACK" : "REVENGE";
        lItem._Button.gameObject.SetActive(aIsAttackable);
        lItem._Button.onClick.RemoveAllListeners();
        lItem._Button.onClick.AddListener(() => OnEnemySelected(aDataIndex));
    }

    #region Target selection

    void OnEnemySelected(int aDataIndex)
    {
        UserScriptData lData = ProfileManager.Instance._UserProfile._UserScriptData;
        if (mIsFriends || mIsLeague)
        {
            Mango.Friends lFriend = mIsFriends ? lData._FriendsList[aDataIndex] : lData._LeaguePlayersList[aDataIndex];
            RestaurantManager.Instance._SelectedEnemyIndex = -1;
            RestaurantManager.Instance._SelectedEnemyUID = -1;
            // -1 never matches a dish status, so the server always sends the player's restaurant.
            GSHelper.Instance.GetFriendsToAttack(lFriend.ID, -1, (isChanged) =>
            {
                OnTargetLoaded(isChanged);
            });
        }
        else
        {
            AttackRaidData lRevenge = lData._AttackOnlyData[aDataIndex];
            RestaurantManager.Instance._SelectedEnemyIndex = aDataIndex;
            RestaurantManager.Instance._SelectedEnemyUID = lRevenge.UID;
            // Bots have short ids; players are loaded like friends.
            if (!string.IsNullOrEmpty(lRevenge.BotID) && lRevenge.BotID.Length > 3)
            {
                GSHelper.Instance.GetFriendsToAttack(lRevenge.BotID, -1, (isChanged) =>
                {
                    OnTargetLoaded(isChanged);
                });
            }
            else
            {
                GSHelper.Instance.GetBotToAttack(lRevenge.BotID, lRevenge.RaiderName, () =>
                {
                    OnTargetLoaded(true);
                });
            }
        }
    }

    void OnTargetLoaded(bool aIsLoaded)
    {
        PopupManager.Instance.Hide(false);
        if (aIsLoaded)
        {
            ProfileManager.Instance._UserProfile._UserScriptData._EnemySelectedIndex = 0;
            // The target's theme loads from its file after this popup is gone; the restaurant is
            // built once it is there.
            RestaurantManager.Instance.StartCoroutine(BuildTargetRestaurant());
        }
    }

    static IEnumerator BuildTargetRestaurant()
    {
        yield return new WaitUntil(() => ProfileManager.Instance._AttackThemeData != null);
        RestaurantManager.Instance.BuildRestaurent();
    }

    #endregion
}
