using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    public class CardTests
    {
        // The login answer of a player at that level owning these cards: set id, then card id and count pairs.
        static string LoginWithCards(int level, params int[][] sets)
        {
            JArray cardData = new JArray();
            foreach (int[] set in sets)
            {
                JArray collected = new JArray();
                for (int i = 1; i < set.Length; i += 2)
                {
                    collected.Add(new JObject { ["CardId"] = set[i], ["Count"] = set[i + 1] });
                }
                cardData.Add(new JObject { ["SetId"] = set[0], ["SetCompleted"] = 0, ["UniqueCards"] = collected.Count, ["CardsCollected"] = collected });
            }
            return Answers.Login(level: level, edit: data => data["CARD_DATA"] = cardData);
        }

        [Fact]
        public void CardScreenShowsTheSetsAndASetsCardsThenGoesBackToTheSlot()
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", LoginWithCards(9, new[] { 4, 1, 3, 8, 1, 9, 2 }, new[] { 2, 9, 2 }));

                string output = host.Run("tap CardButton", "tap UiCardset(Clone)", "tap UiCard(Clone)", "state", "tap Close", "tap Close", "tap BackButton", "state");

                string open = HostRun.Section(output, "state");
                string back = HostRun.Section(output, "state", output.IndexOf("> tap BackButton"));
                Assert.Contains("Sets/UiCardset(Clone)/Progress/Count: 3/9", open);
                Assert.Contains("Sets/UiCardset(Clone)/Progress/Count: 1/9", open);
                Assert.Contains("[Popup] PfSetCardsPopup", output);
                Assert.Contains("PfSetCardsPopup/_TextTitle: Desserts", open);
                Assert.Contains("PfSetCardsPopup/_ParentUiCard/UiCard(Clone)/Batch/Count: 3", open);
                Assert.Contains("[Popup] PfCardSendAskPopup", output);
                Assert.Contains("PfCardSendAskPopup/_TextTitle: Wedding Cake", open);
                Assert.Contains("PfCardSendAskPopup/_TextCount: You have 2", open);
                Assert.Contains("screen SlotMachine", back);
                Assert.DoesNotContain("UiCardset", back);
            }
        }

        [Fact]
        public void SetsAboveThePlayerLevelAreLockedAndSetsWithNoCardsShowNone()
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", LoginWithCards(5, new[] { 1, 1, 3, 2, 1, 4, 2, 9, 1 }, new[] { 3, 1, 1 }));

                string output = host.Run("tap CardButton", "state", "tap UiCardset(Clone)");

                string state = HostRun.Section(output, "state");
                Assert.Contains("Progress/Count: 4/9", state);
                Assert.Contains("Progress/Count: 0/9", state);
                Assert.Contains("Lock/Text: Unlocks at restaurant 7", state);
                Assert.Contains("Lock/Text: Unlocks at restaurant 9", state);
                Assert.DoesNotContain("1/9", state);
                Assert.DoesNotContain("[Popup] PfSetCardsPopup", output);
            }
        }
    }
}
