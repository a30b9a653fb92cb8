/*
 * Covers the Facebook flow through HostRun, plus one in-process check on FBWrapper. The Facebook
 * helper registers the login, graph and picture answers of a player with two friends and returns
 * the host, so each test chains its own server answers on. A request with no registered answer
 * fails or is cancelled, which the failure tests rely on. Output is checked through request echoes
 * ("[Sent]"), result lines ("[GS] ... -> ok/error"), popups and text fields, often only in the
 * Section after one command.
 */
using System.Text.RegularExpressions;
using Facebook.Unity;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // J18 Facebook: login (FBWrapper -> FacebookConnectRequest), profile and friends, share, invites,
    // gift, logout, and the next start of a signed-in player.
    public class FacebookTests
    {
        // The Facebook answers of a player with two friends.
        static HostRun Facebook(HostRun host)
        {
            // Answer returns the host, which is what lets this chain and the tests' further Answer
            // calls work; graph answers are keyed by path and query, so each file matches only the
            // exact fields and picture sizes requested.
            return host.Answer("facebook/login.json", "{\"user_id\":\"1001\",\"token\":\"tok-1001\"}")
                .Answer("facebook/graph/me_fields=id,name,first_name,last_name,gender,email,age_range.json", "{\"id\":\"1001\",\"name\":\"Ann Lee\",\"first_name\":\"Ann\",\"last_name\":\"Lee\"}")
                .Answer("facebook/graph/me_picture_type=square&height=64&width=64.json", "{}")
                .Answer("facebook/graph/me_friends.json", "{\"data\":[{\"id\":\"2002\",\"name\":\"Bob Ray\"},{\"id\":\"3003\",\"name\":\"Cy Dee\"}]}")
                .Answer("facebook/graph/2002_picture.json", "{}")
                .Answer("facebook/graph/3003_picture.json", "{}")
                .Answer("gamesparks/LogEventRequest.SET_FB_IMAGE.json", "{\"scriptData\":{}}")
                .Answer("gamesparks/LogEventRequest.GET_FB_IMAGE.json", "{\"scriptData\":{\"FB_IMG\":\"iVBORw0KGgo=\"}}");
        }

        [Fact]
        public void LoginSyncsTheProfileAndFriendsThenLogoutDisconnects()
        {
            using (HostRun host = new HostRun())
            {
                // FB_FIRST_LOGIN "1" makes the login grant the Facebook bonus, whose FB_REWARD
                // answer carries the coins.
                Facebook(host).Answer("gamesparks/FacebookConnectRequest.json", Answers.Login(coins: 5000, edit: data => data["FB_FIRST_LOGIN"] = "1"))
                    .Answer("gamesparks/LogEventRequest.FB_REWARD.json", "{\"scriptData\":{\"FB_REWARDS\":[{\"COINS\":7000}]}}")
                    .Answer("gamesparks/SocialDisconnectRequest.json", "{}")
                    .Answer("facebook/share.json", "{\"postId\":\"1001_55\"}")
                    .Answer("facebook/appinvite.json", "{\"didComplete\":true}")
                    .Answer("facebook/apprequest.json", "{\"request\":\"r1\"}");

                // key G sends the gift app request; sent prints the requests sent so far, which
                // the [Sent] asserts below read.
                string output = host.Run("tap LoginButton", "tap Button1", "tap ShareButton", "tap InviteAllButton", "tap InviteAppFriendsButton", "key G",
                    "sent", "tap MenuButton", "tap K_SETTING", "state", "tap FacebookButton");

                // The connect request carries the token from the Facebook login answer.
                Assert.Contains("[Sent] FacebookConnectRequest {\"accessToken\":\"tok-1001\"", output);
                Assert.Contains("FB User NAME : Ann Lee", output);
                // Single: each friend is logged exactly once.
                Assert.Single(Regex.Matches(output, "FB Friend Name - Bob Ray \\| ID - 2002"));
                // One GET_FB_IMAGE request goes out per friend id.
                Assert.Contains("[Sent] LogEventRequest.GET_FB_IMAGE {\"FB_ID\":\"2002\"}", output);
                Assert.Contains("[Sent] LogEventRequest.GET_FB_IMAGE {\"FB_ID\":\"3003\"}", output);
                Assert.Contains("[Popup] GenericPopup | FACEBOOK BONUS |", output);
                Assert.Contains("[GS] LogEventRequest.FB_REWARD -> ok", output);
                // The top bar shows the FB_REWARD answer's 7,000, not the login's 5,000 plus
                // 7,000.
                Assert.Contains("UiTopBar/_TextCoins: 7,000", output);
                Assert.Contains("FB Share Success", output);
                Assert.Contains("FB Invite All Success", output);
                Assert.Contains("FB Invite App Friends Success", output);
                // The gift request's answer is printed in the output of the key G command.
                Assert.Contains("{\"request\":\"r1\"}", HostRun.Section(output, "key G"));
                // With a Facebook session the settings button reads LOGOUT, and tapping it sends
                // SocialDisconnectRequest.
                Assert.Contains("pfSettingsPopup/_TextFacebook: LOGOUT", output);
                Assert.Contains("[GS] SocialDisconnectRequest -> ok", output);
                Assert.Contains("FB LogoutSuccess", output);
            }
        }

        [Fact]
        public void LoginFromTheFriendsTabPopupConnects()
        {
            using (HostRun host = new HostRun())
            {
                // These answers let the league visit and close steps reach the leaderboard popup;
                // Board() with no arguments gives the friends board no rows.
                Facebook(host).Answer("gamesparks/FacebookConnectRequest.json", Answers.Login())
                    .Answer("gamesparks/LeaderboardDataRequest.json", LeaderboardTests.Board("l1", "Ivy").ToString())
                    .Answer("gamesparks/SocialLeaderboardDataRequest.json", LeaderboardTests.Board().ToString());

                // Button1 is the connect button of the popup that the friends tab opens.
                string output = host.Run("swipe left", "tap LeagueButton", "tap VisitButton", "tap RestoCloseButton", "tap FriendsTab", "tap Button1", "sent", "state");

                Assert.Contains("[Popup] PfConnectFBPopup | Play with Friends |", HostRun.Section(output, "tap FriendsTab"));
                Assert.Contains("[Sent] FacebookConnectRequest {\"accessToken\":\"tok-1001\"", output);
                // Once connected, the final state no longer shows the connect popup.
                Assert.DoesNotContain("PfConnectFBPopup", HostRun.Section(output, "state"));
            }
        }

        // The token stays on the device: the next start signs in with Facebook, and after a logout
        // by device. Without their answers the share, invite and gift dialogs are cancelled.
        [Fact]
        public void NextStartSignsInWithTheKeptTokenUntilLogout()
        {
            using (HostRun host = new HostRun())
            {
                Facebook(host).Answer("gamesparks/FacebookConnectRequest.json", Answers.Login())
                    .Answer("gamesparks/SocialDisconnectRequest.json", "{}");

                // Each Run is a separate start on the same host, so what the first keeps on the
                // device is read by the second and third.
                host.Run("tap LoginButton");
                // share, appinvite and apprequest have no answers here, so those dialogs end as
                // failed or cancelled.
                string second = host.Run("sent", "tap ShareButton", "tap InviteAllButton", "tap InviteAppFriendsButton", "key G",
                    "tap MenuButton", "tap K_SETTING", "tap FacebookButton");
                string third = host.Run("sent");

                Assert.Contains("[Sent] FacebookConnectRequest {\"accessToken\":\"tok-1001\"", HostRun.Section(second, "sent"));
                // The kept token replaces the device login on this start.
                Assert.DoesNotContain("DeviceAuthenticationRequest", second);
                Assert.Contains("FB Share Fail", second);
                Assert.Contains("FB Invite All Fail", second);
                Assert.Contains("FB Invite App Friends Fail", second);
                Assert.Contains("{\"cancelled\":true}", HostRun.Section(second, "key G"));
                Assert.Contains("FB LogoutSuccess", second);
                // After the logout in the second start, the third signs in by device again.
                Assert.Contains("[Sent] DeviceAuthenticationRequest", third);
                Assert.DoesNotContain("FacebookConnectRequest", third);
            }
        }

        // In-process: the friends answer of a second login in the same session replaces the first
        // one's friends (no picture answers: each friend gets the default picture).
        [Fact]
        public void ASecondLoginsFriendsReplaceTheFirstOnes()
        {
            try
            {
                FBWrapper wrapper = new GameObject("FBWrapper").AddComponent<FBWrapper>();
                FBResult friends = FBResult.FromAnswer(JToken.Parse("{\"data\":[{\"id\":\"2002\",\"name\":\"Bob Ray\"},{\"id\":\"3003\",\"name\":\"Cy Dee\"}]}"));

                // StubRuntime.Step advances the stub runtime after each callback, so the first
                // callback's work is done before the second arrives.
                wrapper.UserFriendsCallback(friends);
                StubRuntime.Step();
                wrapper.UserFriendsCallback(friends);
                StubRuntime.Step();

                // Two callbacks with the same two friends must leave two entries, not four, in
                // answer order.
                Assert.Equal(new[] { "2002", "3003" }, wrapper.UserFriendsList.ConvertAll(f => f.id));
            }
            finally
            {
                // Reset runs even when an assert fails, so nothing built here carries into the
                // next test.
                StubRuntime.Reset();
            }
        }

        [Fact]
        public void CancelledLoginSendsNoConnect()
        {
            using (HostRun host = new HostRun())
            {
                // No Facebook login answer is registered, so the dialog reports a cancel and no
                // connect request is built.
                string output = host.Run("tap LoginButton");

                Assert.Contains("FB Login Cancelled", output);
                Assert.Contains("FB Login Fail", output);
                Assert.DoesNotContain("FacebookConnectRequest", output);
            }
        }

        [Fact]
        public void FailedConnectFromTheMenuPopupFallsBackToTheDeviceLogin()
        {
            using (HostRun host = new HostRun())
            {
                // The menu's K_FB_LOGIN entry opens the connect popup; FacebookConnectRequest has
                // no answer here, so it errors.
                string output = Facebook(host).Run("tap MenuButton", "tap K_FB_LOGIN", "tap Button1", "state");

                Assert.Contains("[Popup] PfConnectFBPopup | GET MORE SPINS! |", output);
                Assert.Contains("[GS] FacebookConnectRequest -> error", output);
                // Two device logins: the one at start and the fallback after the failed connect.
                Assert.Equal(2, Regex.Matches(output, "\\[GS\\] DeviceAuthenticationRequest -> ok").Count);
                // The fallback lands on the default wallet of 5000 coins and 50 spins.
                Assert.Contains("coins 5000, spins 50,", output);
            }
        }
    }
}
