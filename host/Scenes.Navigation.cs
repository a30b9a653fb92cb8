// The navigation part of the Gameplay scene (J17): where the screens sit for the camera, the swipe
// detector that moves the camera, the cloud transition, the side menu with one entry an item, the
// top bar's buttons and shield icons, and the bottom nav's tabs.
using Lean.Touch;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        const float ScreenSpacing = 20f;
        const int ShieldIcons = 3;
        const int NavTabs = 3;

        static void SetupNavigation()
        {
            UiGameplay gameplay = SceneKit.Shared<UiGameplay>();
            CameraController camera = SceneKit.Shared<CameraController>();

            // The leaderboard sits left of the slot, the restaurant and then the menu right of it,
            // the daily bonus above it, the pets and the raid below it.
            SceneKit.Shared<UiLeaderboardMain>().transform.localPosition = new Vector3(-ScreenSpacing, 0f, 0f);
            SceneKit.Shared<UiResaurant>().transform.localPosition = new Vector3(ScreenSpacing, 0f, 0f);
            SceneKit.Shared<RestaurantManager>().transform.localPosition = new Vector3(ScreenSpacing, 0f, 0f);
            SceneKit.Shared<UiMenu>().transform.localPosition = new Vector3(2f * ScreenSpacing, 0f, 0f);
            SceneKit.Shared<UiDailyBonus>().transform.localPosition = new Vector3(0f, ScreenSpacing, 0f);
            SceneKit.Shared<UiPetScreen>().transform.localPosition = new Vector3(0f, -ScreenSpacing, 0f);
            SceneKit.Shared<UiEnemyRaid>().transform.localPosition = new Vector3(0f, -2f * ScreenSpacing, 0f);
            camera.restaurantManagerTranspform = SceneKit.Shared<RestaurantManager>().transform;
            camera.leaderboardMainTranspform = SceneKit.Shared<UiLeaderboardMain>().transform;

            HostSwipe swipe = SceneKit.Root<HostSwipe>();
            SceneKit.Wire(swipe._Left, swipe.gameObject, camera, "LeftMoveCamera");
            SceneKit.Wire(swipe._Right, swipe.gameObject, camera, "RightMoveCamera");
            SceneKit.Wire(swipe._Up, swipe.gameObject, camera, "UpMoveCamera");
            SceneKit.Wire(swipe._Down, swipe.gameObject, camera, "DownMoveCamera");

            AnimationClouds clouds = SceneKit.Child<AnimationClouds>(gameplay, "AnimationClouds");
            clouds.leftDoor = SceneKit.Child(clouds.gameObject, "LeftDoor");
            clouds.rightDoor = SceneKit.Child(clouds.gameObject, "RightDoor");
            clouds.leftDoor.GetComponent<RectTransform>().sizeDelta = new Vector2(700f, 2000f);
            clouds.rightDoor.GetComponent<RectTransform>().sizeDelta = new Vector2(700f, 2000f);
            gameplay._RefAnimationClouds = clouds;

            SetupMenu(SceneKit.Shared<UiMenu>());
            SetupTopBar(SceneKit.Shared<UiTopBar>());

            // The bottom nav is a part of the gameplay screen, which it looks for in its parents.
            PfGlobalNav nav = SceneKit.Shared<PfGlobalNav>();
            nav.transform.SetParent(gameplay.transform, false);
            nav._PanelRef = SceneKit.Child(nav.gameObject, "_PanelRef");
            GameObject[] bases = new GameObject[NavTabs];
            GameObject[] pivots = new GameObject[NavTabs];
            Shadow[] shadows = new Shadow[NavTabs];
            string[] tabs = { "NavTab0", "NavSlot", "NavRestaurant" };
            for (int i = 0; i < NavTabs; i++)
            {
                bases[i] = SceneKit.Child(nav._PanelRef, tabs[i]);
                pivots[i] = SceneKit.Child(bases[i], "Pivot");
                shadows[i] = pivots[i].AddComponent<Shadow>();
                SceneKit.Wire(bases[i].AddComponent<Button>().onClick, bases[i], nav, "OnButtonClick", i);
            }
            SceneKit.Set(nav, "_Base", bases);
            SceneKit.Set(nav, "_Pivot", pivots);
            SceneKit.Set(nav, "_Shadow", shadows);
        }

        // The side menu: its panel with one entry an item, named after it, the Facebook entry's icon
        // and the back buttons.
        static void SetupMenu(UiMenu menu)
        {
            menu._MenuPanel = SceneKit.Child(menu.gameObject, "_MenuPanel");
            menu._BgSR = SceneKit.Child<SpriteRenderer>(menu, "_BgSR");
            menu._BgSR.size = new Vector2(9f, 16f);
            foreach (UiMenu.MenuItem type in System.Enum.GetValues(typeof(UiMenu.MenuItem)))
            {
                GameObject go = SceneKit.Child(menu._MenuPanel, type.ToString());
                UiMenuItem entry = go.AddComponent<UiMenuItem>();
                entry._RefUiMenu = menu;
                entry._TypeMenuItem = type;
                SceneKit.Wire(go.AddComponent<Button>().onClick, go, entry, "OnItemClick");
                menu.menuItems.Add(entry);
                if (type == UiMenu.MenuItem.K_FB_LOGIN)
                {
                    menu._FBButton = SceneKit.Child<CanvasGroup>(entry, "Icon");
                }
            }
            SceneKit.Button(menu._MenuPanel, "MenuBackButton", menu, "BackMenuFromSideMenu");
            SceneKit.Button(menu._MenuPanel, "MenuRestaurantButton", menu, "BackMenuToRestaurant");
        }

        // The top bar: menu, store, league and slot buttons, the debug wallet buttons and the shield
        // icons. The slot button shows only on the daily bonus screen.
        static void SetupTopBar(UiTopBar topBar)
        {
            topBar._ButtonShowMenu = SceneKit.Button(topBar.gameObject, "MenuButton", topBar, "ShowMenu");
            SceneKit.Button(topBar.gameObject, "StoreButton", topBar, "ShowStorePopUp");
            topBar._ButtonLeague = SceneKit.Button(topBar.gameObject, "LeagueButton", topBar, "ShowLeagueLB", true).gameObject;
            topBar._ButtonSlotMachine = SceneKit.Button(topBar.gameObject, "SlotMachineButton", topBar, "ShowSlotScreen").gameObject;
            topBar._ButtonSlotMachine.SetActive(false);
            SceneKit.Button(topBar.gameObject, "AddCoinsButton", topBar, "AddCoins");
            SceneKit.Button(topBar.gameObject, "RemoveCoinsButton", topBar, "RemoveCoins");
            SceneKit.Button(topBar.gameObject, "AddShieldButton", topBar, "AddShield");
            topBar._ShieldList = new GameObject[ShieldIcons];
            for (int i = 0; i < ShieldIcons; i++)
            {
                topBar._ShieldList[i] = SceneKit.Child(topBar.gameObject, "Shield" + i);
                SceneKit.Child<Text>(topBar._ShieldList[i].transform, "Label").text = "shield";
            }
        }
    }

    // The scene's swipe detector: a Lean Touch swipe raises the event of its main direction, which
    // the scene wires to the camera's moves and to the pet carousel's turns.
    public class HostSwipe : MonoBehaviour
    {
        public UnityEvent _Left = new UnityEvent();
        public UnityEvent _Right = new UnityEvent();
        public UnityEvent _Up = new UnityEvent();
        public UnityEvent _Down = new UnityEvent();

        void OnEnable()
        {
            LeanTouch.OnFingerSwipe += OnSwipe;
        }

        void OnDisable()
        {
            LeanTouch.OnFingerSwipe -= OnSwipe;
        }

        void OnSwipe(LeanFinger finger)
        {
            Vector2 delta = finger.SwipeScreenDelta;
            if (Mathf.Abs(delta.x) >= Mathf.Abs(delta.y))
            {
                (delta.x < 0f ? _Left : _Right).Invoke();
            }
            else
            {
                (delta.y < 0f ? _Down : _Up).Invoke();
            }
        }
    }
}
