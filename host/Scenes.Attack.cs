// The attack part of the Gameplay scene (job J9): the rat that the enemy restaurant shows, with its
// clips and their events, and the league button of the target popup.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void SetupAttack()
        {
            RestaurantManager manager = SceneKit.Shared<RestaurantManager>();

            // The rat's clips: "Attack" jumps, takes the dish out of the screen and throws the
            // spoiled one back; "Shield" runs into the trap.
            GameObject rat = SceneKit.Prefab("PfRatBackJump");
            Animator animator = rat.AddComponent<Animator>();
            animator.AddClip("Attack", 2.5f, false);
            animator.AddClipEvent("Attack", 1f, "DishIsOutOfScreen");
            animator.AddClipEvent("Attack", 2f, "OnThrowComplete");
            animator.AddClip("Shield", 3f, false);
            animator.AddClipEvent("Shield", 2.5f, "OnTrapped");
            rat.AddComponent<RatThrowAnimEventHandler>();
            manager._PfRatBackJump = rat.AddComponent<RatBackJump>();
            manager._PfRatBackJump._AnimatorRatBackJump = animator;
            SceneKit.Fill(rat);

            // The target popup's third button (result 3) lists the league rivals; added once.
            GenericPopup target = LaunchPopup("PfAttackSelectionPopup");
            if (target._ButtonList.Length < 3)
            {
                UnityEngine.UI.Button league = SceneKit.Button(target.gameObject, "Button3", target, "OnButtonTapped", 3);
                SceneKit.Child<UnityEngine.UI.Text>(league, "Label");
                target._ButtonList = new[] { target._ButtonList[0], target._ButtonList[1], league };
            }
        }
    }
}
