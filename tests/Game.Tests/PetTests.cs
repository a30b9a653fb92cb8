/*
 * Drives the pet screens through scripted runs and checks the printed output, plus two direct
 * checks of the slot pet view and of selection in the pet data. Each run test sets canned server
 * answers with host.Answer before host.Run. Login addresses the pets by their index in the login's
 * pet array, and Feed builds feed answers whose awake time is a fixed span after the server time.
 * Output is cut at command echoes such as "> state", so an assertion sees only what followed a
 * given step.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class PetTests
    {
        const long ServerTime = 1797264000;

        // The shipped login with its pets (ATTACK, RAID, SHIELD) changed: LOCK, SELECTED, ACTIVE, ...
        static string Login(int food, int xp, Action<JArray> pets)
        {
            return Answers.Login(edit: data =>
            {
                data["PLAYER_FOOD"] = food;
                data["PLAYER_XP"] = xp;
                pets((JArray)data["PET_DATA"]);
            });
        }

        static string Feed(string type, int seconds)
        {
            // DEACTIVE_TIME minus CURRENT_TIME is exactly the seconds argument, so Feed("SHIELD",
            // 6) ends 6 s after the server time, which the first test waits out with "wait 6".
            // PLAYER_FOOD 2 is the food left afterwards, which the later "Count: 2" check expects.
            // The type is pasted into the JSON unescaped, so it must be a plain pet name.
            return "{\"scriptData\":{\"ACTIVATE_PET_RETURN\":[{\"TYPE\":\"" + type + "\",\"ACTIVE\":1,\"DEACTIVE_TIME\":" + (ServerTime + seconds)
                + ",\"CURRENT_TIME\":" + ServerTime + ",\"PLAYER_FOOD\":2}]}}";
        }

        [Fact]
        public void UnlockSelectFeedAndUpgradeAPetThenTheFeedExpires()
        {
            using (HostRun host = new HostRun())
            {
                // Food 3 covers one feed. The first pet is unlocked and selected, the second
                // unlocked, and the third stays locked so that the run can unlock it after one
                // swipe right.
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Login(3, 150, pets =>
                {
                    pets[0]["LOCK"] = 0;
                    pets[0]["SELECTED"] = 1;
                    pets[1]["LOCK"] = 0;
                }));
                host.Answer("gamesparks/LogEventRequest.UNLOCK_PET.json", "{\"scriptData\":{\"PET_DATA\":{\"TYPE\":\"SHIELD\",\"LOCK\":0},\"PET_UNLOCK_RETURN\":[{\"PLAYER_FOOD\":3}]}}");
                host.Answer("gamesparks/LogEventRequest.SELECT_PET.json", "{\"scriptData\":{\"PET_DATA\":{\"TYPE\":\"SHIELD\",\"SELECTED\":1}}}");
                host.Answer("gamesparks/LogEventRequest.ACTIVATE_PET.json", Feed("SHIELD", 6));
                // PLAYER_XP 50 is the 150 given at login minus the 100 moved into PET_XP.
                host.Answer("gamesparks/LogEventRequest.UPGRADE_XP.json", "{\"scriptData\":{\"UPGRADE_XP_RETURN\":[{\"TYPE\":\"SHIELD\",\"PET_XP\":100,\"PLAYER_XP\":50}]}}");
                // The level-2 answer resets PET_XP to 0 with NEXT_XP 200, which the last state
                // shows as 0/200; the star total of 10 comes from StarsDetails.
                host.Answer("gamesparks/LogEventRequest.UPGRADE_PET.json", "{\"scriptData\":{\"PET_DATA\":{\"TYPE\":\"SHIELD\",\"LEVEL\":2,\"PET_XP\":0,\"NEXT_XP\":200,\"NEXT_STAR\":15},\"StarsDetails\":[{\"STARS\":10}]}}");

                string output = host.Run("tap PetButton", "swipe right", "tap UnlockPetButton", "state", "tap CollectPetButton", "tap SelectPetButton",
                    "tap PetFoodButton", "state", "tap PetXPButton", "tap UpgradePetButton", "wait 6", "state");

                Assert.Contains("[Screen] PetScreen", output);
                Assert.Contains("CollectPetPanel/Message: Bruno is now your pet!", output);
                // Cutting from the feed tap leaves out the pages printed before selecting, so the
                // Select/Selected pattern sees only the state print after the selection.
                string fed = output.Substring(output.IndexOf("> tap PetFoodButton", StringComparison.Ordinal));
                // The pages in their order (Tiger, Momo, Bruno): only the last one is selected.
                Assert.Matches("Label: Select\\r?\\n.*Label: Select\\r?\\n.*Label: Selected\\r?\\n", fed);
                Assert.Contains("PetFoodButton/Timer: <color=green>00:0", fed);
                Assert.Contains("PetTimer_ValueChanged : Shield - END", output);
                Assert.Contains("[MasterAudio] PlaySound Upgrade Cat", output);
                // The last state print comes after "wait 6", when the 6-s feed has run out, so the
                // timer reads 00:00:00 and the food count is the 2 from the feed answer.
                string after = output.Substring(output.LastIndexOf("> state", StringComparison.Ordinal));
                Assert.Contains("shields 0, stars 10", after);
                Assert.Contains("LevelBar/PetLevel: 2", after);
                Assert.Contains("LevelBar/PetXP: 0/200", after);
                Assert.Contains("PetFoodButton/Count: 2", after);
                Assert.Contains("PetFoodButton/Timer: 00:00:00", after);
            }
        }

        // Upgrade only once PET_XP reaches NEXT_XP; with no XP or food the store opens instead.
        [Fact]
        public void APetShortOfItsXPIsNotUpgradedAndNoFoodOrXPOpensTheStore()
        {
            using (HostRun host = new HostRun())
            {
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Login(0, 0, pets =>
                {
                    pets[0]["LOCK"] = 0;
                    pets[0]["SELECTED"] = 1;
                    pets[0]["PET_XP"] = 99;
                }));

                // Close dismisses the store opened by the XP tap so that the food tap can open it
                // a second time; the count of 2 below depends on that.
                string output = host.Run("tap PetButton", "tap UpgradePetButton", "tap PetXPButton", "tap Close", "tap PetFoodButton");

                Assert.Contains("no such button: UpgradePetButton", output);
                Assert.DoesNotContain("UPGRADE_PET", output);
                Assert.Equal(2, Regex.Matches(output, "\\[Popup\\] PfStorePopup \\| Store").Count);
            }
        }

        // Feeding an awake pet again runs one timer to the new end: the one started on opening is
        // not left to put the pet to sleep at the old end.
        [Fact]
        public void FeedingAnAwakePetAgainKeepsItAwakeUntilTheNewEnd()
        {
            using (HostRun host = new HostRun())
            {
                // The login end time is taken from the real clock, not ServerTime, so the timer
                // started on opening the screen reaches it exactly during "wait 20".
                long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Login(3, 0, pets =>
                {
                    pets[0]["LOCK"] = 0;
                    pets[0]["SELECTED"] = 1;
                    pets[0]["ACTIVE"] = 1;
                    pets[0]["DEACTIVE_TIME"] = now + 20;
                }));
                // This feed moves the end to 120 s after its server time; after the 20-s wait
                // about 100 s remain, shown as 01:40 or just under, which the "01:" prefix
                // accepts.
                host.Answer("gamesparks/LogEventRequest.ACTIVATE_PET.json", Feed("ATTACK", 120));

                string output = host.Run("tap PetButton", "tap PetFoodButton", "wait 20", "state");

                Assert.DoesNotContain("- END", output);
                Assert.Contains("PetFoodButton/Timer: <color=green>01:", output);
            }
        }

        // On a device set to Turkish the pet types still go to the server as RAID and SHIELD.
        [Fact]
        public void PetRequestsNameThePetTheSameWayOnATurkishDevice()
        {
            using (HostRun host = new HostRun())
            {
                host.Settings["LC_ALL"] = "tr_TR.UTF-8";
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Login(1, 10, pets =>
                {
                    pets[0]["LOCK"] = 0;
                    pets[0]["SELECTED"] = 1;
                    // The third pet is unlocked with 100 XP and the second stays locked; one swipe
                    // left from the first page reaches the second for unlocking, and a second
                    // swipe reaches the third.
                    pets[2]["LOCK"] = 0;
                    pets[2]["PET_XP"] = 100;
                }));

                string output = host.Run("tap PetButton", "swipe left", "tap UnlockPetButton", "swipe left", "tap SelectPetButton", "tap PetFoodButton",
                    "tap PetXPButton", "tap UpgradePetButton", "tap MyPetsButton", "tap MyPetSelectButton", "sent");

                Assert.Contains("UNLOCK_PET {\"TYPE\":\"RAID\"}", output);
                Assert.Equal(2, Regex.Matches(output, "SELECT_PET \\{\"TYPE\":\"SHIELD\"}").Count);
                Assert.Contains("ACTIVATE_PET {\"TYPE\":\"SHIELD\"}", output);
                Assert.Contains("UPGRADE_XP {\"TYPE\":\"SHIELD\"}", output);
                Assert.Contains("UPGRADE_PET {\"TYPE\":\"SHIELD\"}", output);
            }
        }

        // The slot screen shows the selected pet (awake, here the raid pet, on a Turkish device too),
        // and the gift box again on a later enable that finds no pet selected.
        [Fact]
        public void TheSlotScreenShowsTheSelectedPetOrElseTheGiftBoxOnEachEnable()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = new CultureInfo("tr-TR");
                ProfileManager profile = new GameObject("ProfileManager").AddComponent<ProfileManager>();
                profile._UserProfile._UserScriptData = new Mango.UserScriptData();
                profile._UserProfile._UserScriptData._PetData = new[]
                {
                    new PetDetails { TYPE = "ATTACK" },
                    new PetDetails { TYPE = "RAID", SELECTED = 1, ACTIVE = 1 },
                    new PetDetails { TYPE = "SHIELD" },
                };
                GameObject slot = new GameObject("PetOnSlot");
                // The object is made inactive before AddComponent so that Unity holds back the
                // component's OnEnable until the prefab fields below are set; each SetActive(true)
                // is what triggers it.
                slot.SetActive(false);
                UiPetOnSlot onSlot = slot.AddComponent<UiPetOnSlot>();
                onSlot._PfPetAttack = new GameObject("PetAttack", typeof(Animator));
                onSlot._PfPetRaid = new GameObject("PetRaid", typeof(Animator));
                onSlot._PfPetShield = new GameObject("PetShield", typeof(Animator));
                onSlot._PfPetGiftbox = new GameObject("Giftbox");
                onSlot._ParentBasket = new GameObject("Basket").transform;

                slot.SetActive(true);
                Assert.True(onSlot._PfPetRaid.activeSelf);
                Assert.True(onSlot._PfPetRaid.GetComponent<Animator>().GetBool("Activate"));
                Assert.Equal(0, onSlot._ParentBasket.childCount);

                // Disabling, clearing the selection and enabling again checks that the choice is
                // made anew on each enable, not only on the first.
                slot.SetActive(false);
                profile._UserProfile._UserScriptData._PetData[1].SELECTED = 0;
                slot.SetActive(true);
                Assert.False(onSlot._PfPetRaid.activeSelf);
                Assert.True(onSlot._ParentBasket.GetChild(0).gameObject.activeSelf);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
                StubRuntime.Reset();
            }
        }

        [Fact]
        public void SelectingAPetClearsTheOtherSelection()
        {
            Mango.UserScriptData data = new Mango.UserScriptData();
            data._PetData = new[]
            {
                new PetDetails { TYPE = "ATTACK", SELECTED = 1 },
                new PetDetails { TYPE = "RAID" },
                new PetDetails { TYPE = "SHIELD", SELECTED = 1 },
            };

            // The flags go from 1, 0, 1 to 0, 1, 0: naming RAID as selected clears both earlier
            // selections, even though two pets were selected at once.
            data.UpdatePetData("{\"TYPE\":\"RAID\",\"SELECTED\":1}");

            Assert.Equal(new[] { 0, 1, 0 }, Array.ConvertAll(data._PetData, pet => pet.SELECTED));
        }
    }
}
