// The leaderboards (J14, J15): the league screen with its rows and rank marker, the rows and tabs
// of the leaderboard popups, and the visited restaurant's screen with its close button.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void SetupLeaderboards()
        {
            UiLeaderboardMain league = SceneKit.Shared<UiLeaderboardMain>();
            league._Parent = SceneKit.Shared<UiGameplay>();
            league._UiCanvasObject = SceneKit.Child(league.gameObject, "LeagueCanvas");
            league._CanvasObject = league._UiCanvasObject;
            league._ParentLeaderBoardItem = SceneKit.Child(league._UiCanvasObject, "Rows").transform;
            league._PfLeagueLeaderBoardItem = LeaderboardRow("LeagueRow");
            LeaderBoardAnimUI marker = SceneKit.Child<LeaderBoardAnimUI>(league, "RankMarker");
            marker._Marker = SceneKit.Child(marker.gameObject, "Marker").GetComponent<RectTransform>();
            marker._TextRank = SceneKit.Child<Text>(marker, "Rank");

            // The visited restaurant's panel, shown by UiResaurant.LeaderboardRestoScreen.
            UiResaurant restaurant = SceneKit.Shared<UiResaurant>();
            restaurant._UiLeaderBoard.SetActive(false);
            UiLeaderBoardRestoScreen visit = SceneKit.Child<UiLeaderBoardRestoScreen>(restaurant._UiLeaderBoard.transform, "LeaderBoardResto");
            visit._RefUiResaurant = restaurant;
            visit._TextNumber = SceneKit.Child<Text>(visit, "Number");
            visit._TextName = SceneKit.Child<Text>(visit, "Name");
            visit._Textcoin = SceneKit.Child<Text>(visit, "Coins");
            // The close button also hides the panel (a second listener: GameObject.SetActive(false)).
            Button close = SceneKit.Button(visit.gameObject, "RestoCloseButton", visit, "CloseScreen");
            GameObject panel = restaurant._UiLeaderBoard;
            close.onClick.AddListener(() => panel.SetActive(false));

            LeaderboardPopups();
        }

        // One row: its background image, rank, name, progress, reward and move texts, and the button
        // that visits its restaurant.
        static LeaderBoardItem LeaderboardRow(string name)
        {
            GameObject go = SceneKit.Prefab(name);
            go.AddComponent<Image>();
            LeaderBoardItem row = go.AddComponent<LeaderBoardItem>();
            row._TextNumber = SceneKit.Child<Text>(row, "Number");
            row._TextName = SceneKit.Child<Text>(row, "Name");
            row._TextUpgrades = SceneKit.Child<Text>(row, "Progress");
            row._TextStar = SceneKit.Child<Text>(row, "Reward");
            row._TextUpdatePosition = SceneKit.Child<Text>(row, "Move");
            SceneKit.Button(go, "VisitButton", row, "ShowRestaurantOfItem");
            SceneKit.Fill(go);
            return row;
        }

        // The leaderboard popups of the launch scene get their rows and their three tabs (Friends,
        // Country, Global); done once, as they persist.
        static void LeaderboardPopups()
        {
            LeaderBoardItem row = null;
            LeaderBoardItem leagueRow = null;
            string[] tabs = { "FriendsTab", "CountryTab", "GlobalTab" };
            foreach (PopupManager.PopupPrefab entry in PopupManager.Instance._ListPopupPrefabs)
            {
                LeaderBoardPopup popup = entry._Prefab as LeaderBoardPopup;
                if (popup == null || popup._TextListType.Length > 0)
                {
                    continue;
                }
                row = row ?? LeaderboardRow("LeaderboardRow");
                leagueRow = leagueRow ?? LeaderboardRow("LeagueLeaderboardRow");
                popup._PfLeaderBoardItem = row;
                popup._PfLeagueLeaderBoardItem = leagueRow;
                popup._TextListType = new Text[tabs.Length];
                popup._ImageListType = new Image[tabs.Length];
                popup._OutlineListType = new Outline[tabs.Length];
                for (int i = 0; i < tabs.Length; i++)
                {
                    Button tab = SceneKit.Button(popup.gameObject, tabs[i], popup, "ShowList", i);
                    popup._ImageListType[i] = tab.gameObject.AddComponent<Image>();
                    popup._TextListType[i] = SceneKit.Child<Text>(tab, "Label");
                    popup._OutlineListType[i] = popup._TextListType[i].gameObject.AddComponent<Outline>();
                }
            }
        }
    }
}
