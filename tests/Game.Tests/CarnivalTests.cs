using System;
using Xunit;

namespace Game.Tests
{
    public class CarnivalTests
    {
        static HostRun Carnival()
        {
            return new HostRun { Scene = "Carnival" };
        }

        // The carnival starts after the launch scene's login: each restaurant shows the player's
        // dishes at their levels, a level-0 dish hidden, a damaged one with its fix button.
        [Fact]
        public void SwipeFocusCookAndUnfocus()
        {
            using (HostRun host = Carnival())
            {
                host.Answer("gamesparks/DeviceAuthenticationRequest.json", Answers.Login(edit: data =>
                {
                    data["DISH_LEVELS"][1]["LEVEL"] = 0;
                    data["DISH_LEVELS"][2]["DAMAGE"] = 1;
                }));
                string output = host.Run("tap Restaurant3/Dish1/DishSprite", "tap Restaurant3/Dish2/FixButton",
                    "swipe left", "tap Restaurant2/ConveyorBelt", "tap Restaurant2/MenuPanel/Dish2", "state", "tap Restaurant2/Quit", "swipe right");

                Assert.DoesNotContain("Exception", output);
                Assert.Matches("(?s)\\[Host\\] scene Carnival loaded\\s+(1\\s+0\\s+1\\s+1\\s+1\\s+){3}SwipeMove", output);
                Assert.Contains("no such button: Restaurant3/Dish1/DishSprite", output);
                Assert.Contains("not a button: Restaurant3/Dish2/FixButton", output);
                Assert.Matches("(?s)\\[View\\] Restaurant1.*> swipe left\\s+\\[View\\] Restaurant2", output);
                Assert.Matches("(?s)> tap Restaurant2/ConveyorBelt\\s+SwipeMove OnExit Called.*Focused OnEnter Called", output);
                Assert.Matches("(?s)> tap Restaurant2/MenuPanel/Dish2\\s+Dish2\\s+Focused OnExit Called\\.\\s+DishPicked OnEnter Called\\.\\s+DishPicked OnExit Called\\.\\s+Focused OnEnter Called\\.", output);
                Assert.Contains("Restaurant2/CookingTable/_Timer: 2s", output.Substring(output.IndexOf("> state", StringComparison.Ordinal)));
                Assert.Matches("(?s)> tap Restaurant2/Quit\\s+.*Unfocus OnEnter Called.*Idle OnEnter Called.*SwipeMove OnEnter Called.*> swipe right\\s+\\[View\\] Restaurant1", output);
            }
        }

        // Swipes stop at the first and last restaurant, and do nothing while a restaurant is focused.
        [Fact]
        public void SwipesStopAtTheEndsAndWhileFocused()
        {
            using (HostRun host = Carnival())
            {
                string output = host.Run("swipe right", "tap Restaurant1/ConveyorBelt", "swipe left", "tap Restaurant1/Quit",
                    "swipe left", "swipe left", "swipe left");

                Assert.Matches("(?s)> swipe right\\s+> tap Restaurant1/ConveyorBelt.*> swipe left\\s+> tap Restaurant1/Quit", output);
                Assert.Matches("(?s)Quit.*> swipe left\\s+\\[View\\] Restaurant2\\s+> swipe left\\s+\\[View\\] Restaurant3\\s+> swipe left\\s*$", output);
            }
        }

        // A dish cooks for its own time, then waits on the cooking table while the ready table is full.
        [Fact]
        public void TheCookingTimerCountsTheDishsTimeAndWaitsForAFreeReadySlot()
        {
            using (HostRun host = Carnival())
            {
                string output = host.Run("tap Restaurant1/ConveyorBelt", "tap Restaurant1/MenuPanel/Dish3", "state", "wait 3", "state",
                    "tap Restaurant1/MenuPanel/Dish1", "tap Restaurant1/MenuPanel/Dish1", "tap Restaurant1/MenuPanel/Dish1", "wait 3", "state");

                string[] states = output.Split("> state");
                Assert.Contains("Restaurant1/CookingTable/_Timer: 4s", states[1]);
                Assert.Contains("Restaurant1/CookingTable/_Timer: 1s", states[2]);
                Assert.Contains("Restaurant1/CookingTable/_Timer: No slots available", states[3]);
            }
        }
    }
}
