// The "Gameplay" scene: the camera, the managers and the screens. Each job's part of the scene is
// set up in its own file (Scenes.<Part>.cs).
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds the gameplay scene in a fixed order. First comes an orthographic main camera,
        /// handed to the CameraController. Then the gameplay managers and the screens are created
        /// as root objects, with UiGameplay the only screen flagged active on awake. Last, the
        /// per-part Setup calls run, only once every root above exists. The MainCamera tag lets
        /// Camera.main find this camera, and an orthographic size of 10 shows 10 world units from
        /// the screen's centre to its top and to its bottom edge.
        /// </summary>
        static void BuildGameplay()
        {
            Camera camera = SceneKit.Root<Camera>("Main Camera");
            camera.gameObject.tag = "MainCamera";
            camera.orthographic = true;
            camera.orthographicSize = 10f;
            CameraController cameraController = SceneKit.Root<CameraController>();
            cameraController._CameraTransform = camera.transform;

            SceneKit.Root<SpinController>();
            SceneKit.Root<SlotSpinningHandler>();
            SceneKit.Root<RestaurantManager>();
            SceneKit.Root<UpgradeManager>();
            SceneKit.Root<DailySpinController>();
            SceneKit.Root<FreeSpinRotator>();
            SceneKit.Root<Raider>();
            SceneKit.Root<FTUEManager>();

            SceneKit.Root<UiGameplay>()._ActiveOnAwake = true;
            SceneKit.Root<UiTopBar>();
            SceneKit.Root<UiSlot>();
            SceneKit.Root<UiResaurant>();
            SceneKit.Root<UiLeaderboardMain>();
            SceneKit.Root<UiDailyBonus>();
            SceneKit.Root<UiMenu>();
            SceneKit.Root<UiPetScreen>();
            SceneKit.Root<UiCardScreen>();
            SceneKit.Root<UiEnemyRaid>();
            SceneKit.Root<UiEnemyAttack>();
            SceneKit.Root<UiMapScreen>();
            SceneKit.Root<PfGlobalNav>();
            SceneKit.Root<UiUpgradeScreens>();
            SceneKit.Root<UiPetOnSlot>();

            SetupSlot();
            SetupRestaurant();
            SetupAttack();
            SetupRaid();
            SetupDailyBonus();
            SetupPets();
            SetupCards();
            SetupLeaderboards();
            SetupNavigation();
            SetupTutorial();
            SetupAds();
            SetupFacebook();
        }
    }
}
