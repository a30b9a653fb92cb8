// The pets part of the Gameplay scene (J12): the pet screen and its bars, the carousel with its pet
// page template (lock, unlock and select panels, the crew animator whose door clip raises the basket
// events), the pet models, the pets on the slot screen and the "my pets" popup's card.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        static void SetupPets()
        {
            UiPetScreen screen = SceneKit.Shared<UiPetScreen>();
            GameObject canvas = SceneKit.Child(screen.gameObject, "_UiCanvasObject");
            screen._UiCanvasObject = canvas;
            screen._PfPetAttack = PetModel(SceneKit.Prefab("PfPetAttack"));
            screen._PfPetRaid = PetModel(SceneKit.Prefab("PfPetRaid"));
            screen._PfPetShield = PetModel(SceneKit.Prefab("PfPetShield"));

            screen._LevelBar = SceneKit.Child(canvas, "LevelBar");
            screen._PetLevelText = SceneKit.Child<Text>(screen._LevelBar.transform, "PetLevel");
            screen._PetLevelProgressText = SceneKit.Child<Text>(screen._LevelBar.transform, "PetXP");
            screen._PetLevelProgressBar = SceneKit.Child<Slider>(screen._LevelBar.transform, "PetXPBar");
            Button upgrade = SceneKit.Button(screen._LevelBar, "UpgradePetButton", screen, "OnPetUpgradeClicked");
            screen._LbtnUpgrade = SceneKit.Child<Text>(upgrade, "Label");

            screen._BottomBar = SceneKit.Child(canvas, "BottomBar");
            screen._PetName = SceneKit.Child<Text>(screen._BottomBar.transform, "PetName");
            screen._RewardText = SceneKit.Child<Text>(screen._BottomBar.transform, "Reward");
            screen._NextLevelText = SceneKit.Child<Text>(screen._BottomBar.transform, "NextLevel");
            Button food = SceneKit.Button(screen._BottomBar, "PetFoodButton", screen, "OnPetFoodClicked");
            screen._PetFoodText = SceneKit.Child<Text>(food, "Count");
            screen._PetTimerText = SceneKit.Child<Text>(food, "Timer");
            Button xp = SceneKit.Button(screen._BottomBar, "PetXPButton", screen, "OnPetXPClicked");
            screen._PetXpText = SceneKit.Child<Text>(xp, "Count");

            screen._BackButton = SceneKit.Button(canvas, "PetBackButton", screen, "CloseScreen");
            SceneKit.Button(canvas, "MyPetsButton", screen, "OpenMyPetInfoPopup");
            SceneKit.Button(canvas, "PetInfoButton", screen, "OnPetInfoPanelOpen");
            screen._PetInfoMainPanel = SceneKit.Child(canvas, "PetInfoMainPanel");
            screen._PetInfoPanel = SceneKit.Child(screen._PetInfoMainPanel, "PetInfoPanel");
            SceneKit.Button(screen._PetInfoPanel, "PetInfoCloseButton", screen, "OnPetInfoPanelClose");

            // The carousel is on the pet screen's place in the world, awake from the start.
            UiPetSwipeScroll scroll = SceneKit.Root<UiPetSwipeScroll>("PetSwipeScroll");
            scroll.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(360f, 640f);
            screen._RefUiPetSwipeScroll = scroll;
            scroll._RefUiPetScreen = screen;
            scroll._ParentUipet = SceneKit.Child(scroll.gameObject, "Pets").transform;
            scroll._PfUipet = PetPage();
            scroll._CollectPetPenal = SceneKit.Child(canvas, "CollectPetPanel");
            scroll._TextCollectPet = SceneKit.Child<Text>(scroll._CollectPetPenal.transform, "Message");
            Button collect = SceneKit.Button(scroll._CollectPetPenal, "CollectPetButton", scroll, "OncollectPet");
            scroll._LbtnCollect = SceneKit.Child<Text>(collect, "Label");
            scroll._BtnLeft = SceneKit.Button(canvas, "PetLeftButton", scroll, "OnSwipeRight").gameObject;
            scroll._BtnRight = SceneKit.Button(canvas, "PetRightButton", scroll, "OnSwipeLeft").gameObject;
            // The carousel's swipe, as the scene's Lean Touch swipe component calls it while the pet
            // screen's canvas is on.
            HostSwipe swipe = canvas.AddComponent<HostSwipe>();
            SceneKit.Wire(swipe._Left, canvas, scroll, "OnSwipeLeft");
            SceneKit.Wire(swipe._Right, canvas, scroll, "OnSwipeRight");

            // The selected pet on the slot screen: scene objects that are shown or hidden.
            UiPetOnSlot onSlot = SceneKit.Shared<UiPetOnSlot>();
            UiSlot slot = SceneKit.Shared<UiSlot>();
            onSlot.transform.SetParent(slot._UiCanvasObject.transform, false);
            onSlot._PfPetAttack = PetModel(SceneKit.Child(onSlot.gameObject, "PetAttack"));
            onSlot._PfPetRaid = PetModel(SceneKit.Child(onSlot.gameObject, "PetRaid"));
            onSlot._PfPetShield = PetModel(SceneKit.Child(onSlot.gameObject, "PetShield"));
            scroll._RefUiPetOnSlot = onSlot;
            SceneKit.Button(slot._UiCanvasObject, "PetButton", slot, "OnPetScreen");
            ((MyPetInfoPopup)LaunchPopup("PfMyPetInfoPopup"))._PfMyPet = MyPetCard();
        }

        // A pet model (a prefab of the pet screen or an object of the slot screen): its animator
        // takes the Activate / Deactivate triggers.
        static GameObject PetModel(GameObject pet)
        {
            SceneKit.Child<Animator>(pet.transform, "Model");
            return pet;
        }

        // One page of the carousel.
        static UiPet PetPage()
        {
            GameObject prefab = SceneKit.Prefab("PfUiPet");
            UiPet page = prefab.AddComponent<UiPet>();
            page._LockPanel = SceneKit.Child(prefab, "LockPanel");
            page._TextLockMsg = SceneKit.Child<Text>(page._LockPanel.transform, "LockMessage");
            page._ImageCardSet = SceneKit.Child<Image>(page._LockPanel.transform, "CardSet");
            page._TextCardSetName = SceneKit.Child<Text>(page._LockPanel.transform, "CardSetName");
            SceneKit.Button(page._LockPanel, "UnlockPetButton", page, "OnUnLockPet");
            page._UnlockPanel = SceneKit.Child(prefab, "UnlockPanel");
            page._BtnSelect = SceneKit.Button(page._UnlockPanel, "SelectPetButton", page, "OnSelectPet").gameObject;
            page._TextSelect = SceneKit.Child<Text>(page._BtnSelect.transform, "Label");
            SceneKit.Button(page._UnlockPanel, "PetTapButton", page, "OnPetTap");

            // The door opens on unlock; the basket comes in, then leaves.
            Animator crew = SceneKit.Child<Animator>(prefab.transform, "Crew");
            crew.gameObject.AddComponent<BasketUnlockExit>();
            crew.AddClip("OpenDoor", 2f, false);
            crew.AddClipEvent("OpenDoor", 0.5f, "BasketUnlockInEvent");
            crew.AddClipEvent("OpenDoor", 1.5f, "BasketUnlockExitEvent");
            page._CrewAnimator = crew;
            SceneKit.Fill(prefab);
            return page;
        }

        static Mypet MyPetCard()
        {
            GameObject prefab = SceneKit.Prefab("PfMyPet");
            Mypet card = prefab.AddComponent<Mypet>();
            card._PanelUnlock = SceneKit.Child(prefab, "UnlockPanel");
            card._TextName = SceneKit.Child<Text>(card._PanelUnlock.transform, "Name");
            card._TextLevel = SceneKit.Child<Text>(card._PanelUnlock.transform, "Level");
            Button select = SceneKit.Button(card._PanelUnlock, "MyPetSelectButton", card, "OnSelectPet");
            card._TextBtnSelect = SceneKit.Child<Text>(select, "Label");
            card._PanelLock = SceneKit.Child(prefab, "LockPanel");
            card._LockText = SceneKit.Child<Text>(card._PanelLock.transform, "LockMessage");
            SceneKit.Fill(prefab);
            return card;
        }
    }
}
