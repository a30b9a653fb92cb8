// The raid part of the Gameplay scene (job J10): the four raid cards (counter, counter 2, jar, bill
// book) with their tap points, the card prefab with its clips and events, the raid pet monkey and
// the chance icons.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void SetupRaid()
        {
            UiEnemyRaid raid = SceneKit.Shared<UiEnemyRaid>();
            Raider raider = SceneKit.Shared<Raider>();

            // The card: "Rise" turns it (midway event), RaidDetails then triggers "Raiding", which
            // shows the amount and ends with the exit event. Child 0 holds the card parts, the
            // sixth of them is the chip icon.
            GameObject card = SceneKit.Prefab("PfJar");
            Animator cardAnimator = card.AddComponent<Animator>();
            cardAnimator.AddClip("Idle", 1f, true);
            cardAnimator.AddClip("Rise", 0.5f, false);
            cardAnimator.AddClipEvent("Rise", 0.5f, "RaidingAnimationMidway");
            cardAnimator.AddClip("Raiding", 1f, false);
            cardAnimator.AddClipEvent("Raiding", 1f, "RaidingAnimationExit");
            GameObject parts = SceneKit.Child(card, "Card");
            foreach (string part in new[] { "Base", "Shadow", "Lid", "Glow", "Coins", "ChipIcon" })
            {
                SceneKit.Child(parts, part);
            }
            raid._PfJar = card.AddComponent<RaidCardAnimation>();
            raid._PfJar._AnimatorRaidCard = cardAnimator;
            SceneKit.Fill(card);

            // The raid pet: its "Raid" clip touches the card.
            GameObject monkey = SceneKit.Prefab("PfRaidMonkey");
            Animator monkeyAnimator = monkey.AddComponent<Animator>();
            monkeyAnimator.AddClip("Raid", 1.5f, false);
            monkeyAnimator.AddClipEvent("Raid", 1f, "FingerTouchedCard");
            raid._PfRaidMonkey = monkey.AddComponent<RaidMonkeyAnimator>();
            raid._PfRaidMonkey._Animator = monkeyAnimator;
            SceneKit.Fill(monkey);

            // Two cards left of the centre, two right; each RaidDetails taps through its child 0.
            string[] names = { "Counter", "Counter2", "Jar", "BillBook" };
            Vector3[] positions = { new Vector3(-3f, 1f, 0f), new Vector3(3f, 1f, 0f), new Vector3(-3f, -3f, 0f), new Vector3(3f, -3f, 0f) };
            Transform[] parents = new Transform[names.Length];
            raid._ArrayRaidDetails = new RaidDetails[names.Length];
            for (int i = 0; i < names.Length; i++)
            {
                parents[i] = SceneKit.Child(raid.gameObject, "Parent" + names[i]).transform;
                parents[i].localPosition = positions[i];
                RaidDetails details = SceneKit.Child<RaidDetails>(raid, names[i]);
                details.transform.localPosition = positions[i];
                details._Index = i;
                details._ScaleMonkey = Vector3.one;
                details._RaidPoint = SceneKit.Child(details.gameObject, "RaidPoint");
                details._RaidPoint.AddComponent<BoxCollider2D>();
                details._RaidPoint.AddComponent<ButtonSprite>();
                raid._ArrayRaidDetails[i] = details;
            }
            raid._ParentCounter = parents[0];
            raid._ParentCounter2 = parents[1];
            raid._ParentJar = parents[2];
            raid._ParentBillBook = parents[3];

            // Background 0 is the "No Dish" card; 1 to 4 go with the raided theme's dishes 1 to 4.
            raid.sCard_DishBG = new Sprite[5];
            for (int i = 0; i < raid.sCard_DishBG.Length; i++)
            {
                raid.sCard_DishBG[i] = Sprite.CreateBlank("CardBG" + i);
            }

            raider._ChanceImages = new GameObject[3];
            for (int i = 0; i < raider._ChanceImages.Length; i++)
            {
                raider._ChanceImages[i] = SceneKit.Child(raid.gameObject, "Chance" + (i + 1));
            }
        }
    }
}
