/*
 * Exercises the league, country, global and friends leaderboards through HostRun. Board builds
 * each leaderboard answer from id/name pairs; where a test passes a JSON array of boards, the host
 * serves one board per LeaderboardDataRequest in order, so successive views or tabs see different
 * rows. Each test then reads rows, rank marker and visited restaurant from the state sections.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    public class LeaderboardTests
    {
        /// <summary>
        /// The player's own id: the row carrying it is labelled "(ME)" and its rank fills the top
        /// bar and the rank marker.
        /// </summary>
        const string Me = "5f3a9c2e7b1d4e0012c4a7f3";

        // A LeaderboardDataRequest answer: its rows in rank order, each an id and a name.
        internal static JObject Board(params string[] idsAndNames)
        {
            JArray rows = new JArray();
            for (int i = 0; i < idsAndNames.Length; i += 2)
            {
                // Five dishes, Dish0 to Dish4, all at level 2 with no damage.
                JArray dishes = new JArray(Enumerable.Range(0, 5).Select(d => new JObject { ["ID"] = "Dish" + d, ["LEVEL"] = 2, ["DAMAGE"] = 0 }));
                rows.Add(new JObject
                {
                    ["PLAYER_ID"] = idsAndNames[i], ["PLAYER_NAME"] = idsAndNames[i + 1], ["PLAYER_AVATAR_URL"] = "ProfileImage1",
                    ["RANK"] = i / 2 + 1, ["PLAYER_LEVEL"] = 1, ["UPGRADES"] = 3 + i, ["STARS"] = 10 * i, ["COINS"] = 1000 + i, ["DISH_LEVELS"] = dishes,
                });
            }
            // Board() with no arguments gives an answer whose list is empty.
            return new JObject { ["scriptData"] = new JObject { ["LB_PLAYER_LIST"] = rows } };
        }

        [Fact]
        public void LeagueScreenListsTheLeagueWithTheOwnRank()
        {
            using (HostRun host = new HostRun())
            {
                // The player is second of three, so its row shows Progress 5/15 (UPGRADES 3 + 2)
                // and rank 2.
                host.Answer("gamesparks/LeaderboardDataRequest.json", Board("p1", "Ann", Me, "Me", "p3", "Bob").ToString());

                string output = host.Run("swipe right", "state");

                string state = HostRun.Section(output, "state");
                Assert.Contains("[GS] LeaderboardDataRequest -> ok", output);
                Assert.Contains("[Screen] LeaderboardMain", output);
                Assert.Contains("screen LeaderboardMain", state);
                // The "\n" pins the first row's name to exactly Ann, with no "(ME)" after it.
                Assert.Contains("LeagueRow(Clone)/Name: Ann\n", state);
                Assert.Contains("LeagueRow(Clone)/Name: Me (ME)", state);
                Assert.Contains("LeagueRow(Clone)/Progress: 5/15", state);
                // 40k is the reward shown for rank 2.
                Assert.Contains("LeagueRow(Clone)/Reward: 40k", state);
                Assert.Contains("UiTopBar/_TextRank: 2", state);
                Assert.Contains("RankMarker/Rank: 2", state);
            }
        }

        [Fact]
        public void PositionsSinceTheLastViewShowAsMoves()
        {
            using (HostRun host = new HostRun())
            {
                // First view: the player is second; second view: the player is first.
                host.Answer("gamesparks/LeaderboardDataRequest.json", new JArray(Board("p1", "Ann", Me, "Me"), Board(Me, "Me", "p1", "Ann")).ToString());

                string output = host.Run("swipe right", "state", "swipe left", "swipe right", "state");

                string first = HostRun.Section(output, "state");
                // The section of the second state dump, searched from the last swipe right.
                string second = HostRun.Section(output, "state", output.LastIndexOf("> swipe right"));
                // A first view has nothing to compare with, so no row shows a move.
                Assert.DoesNotContain("Move: <color=green>", first);
                Assert.DoesNotContain("Move: <color=red>", first);
                // The player's row, now first with UPGRADES 3, shows 3/15, the 50k reward and a
                // green +1 for rising one place; the other row fell one place and shows red -1.
                Assert.Contains("Name: Me (ME)\n  UiLeaderboardMain/LeagueCanvas/Rows/LeagueRow(Clone)/Progress: 3/15\n  UiLeaderboardMain/LeagueCanvas/Rows/LeagueRow(Clone)/Reward: 50k\n  UiLeaderboardMain/LeagueCanvas/Rows/LeagueRow(Clone)/Move: <color=green>+1</color>", second);
                Assert.Contains("Move: <color=red>-1</color>", second);
                Assert.Contains("RankMarker/Rank: 1", second);
            }
        }

        [Fact]
        public void VisitsFromTheLeagueAndTheGlobalTabShowThatPlayerAndGoBack()
        {
            using (HostRun host = new HostRun())
            {
                // Served in order: the league board for the league popup, then the country and
                // global tabs.
                host.Answer("gamesparks/LeaderboardDataRequest.json", new JArray(Board("l1", "Ivy"), Board("c1", "Cara", "c2", "Dan"), Board("g1", "Eve", "g2", "Gus")).ToString());
                host.Answer("gamesparks/SocialLeaderboardDataRequest.json", Board("f1", "Hal").ToString());

                string output = host.Run("swipe left", "tap LeagueButton", "tap VisitButton", "state", "tap RestoCloseButton", "state",
                    "tap GlobalTab", "tap VisitButton", "state", "tap RestoCloseButton", "tap FriendsTab", "state");

                string league = HostRun.Section(output, "state");
                // Searching from the first RestoCloseButton and the first GlobalTab tap picks the
                // second and third state dumps.
                string country = HostRun.Section(output, "state", output.IndexOf("> tap RestoCloseButton"));
                string global = HostRun.Section(output, "state", output.IndexOf("> tap GlobalTab"));
                Assert.Contains("[Popup] PfLeagueLeaderBoardPopup", output);
                Assert.Contains("screen LeaderBoardRestaurant", league);
                Assert.Contains("LeaderBoardResto/Name: Ivy", league);
                Assert.Contains("[Popup] PfLeaderBoardPopup", HostRun.Section(output, "tap RestoCloseButton"));
                Assert.Contains("screen UserRestaurant", country);
                Assert.Contains("LeaderboardRow(Clone)/Name: Dan", country);
                // After closing the visit, the country tab shows its rows and no visited
                // restaurant.
                Assert.DoesNotContain("LeaderBoardResto", country);
                // The visit from the global tab opens the second row, number 2.
                Assert.Contains("LeaderBoardResto/Number: 2", global);
                Assert.Contains("LeaderBoardResto/Name: Gus", global);
                // No error line from the league button on.
                Assert.DoesNotContain("[Error]", output.Substring(output.IndexOf("> tap LeagueButton")));
                Assert.Contains("[GS] SocialLeaderboardDataRequest -> ok", HostRun.Section(output, "tap FriendsTab"));
                // The friends tab loads its board and, without a Facebook session, opens the
                // connect popup.
                Assert.Contains("[Popup] PfConnectFBPopup", HostRun.Section(output, "tap FriendsTab"));
            }
        }
    }
}
