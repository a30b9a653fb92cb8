// The game's scenes, built in code as Unity would load them (DESIGN.md, "The host").
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Builds a scene by name in code: Build runs the matching builder, then finishes the scene
        /// through SceneKit and logs it. The launch builder creates the persistent managers in an
        /// order some of them rely on. It generates every popup and effect prefab from the two
        /// tables into the PopupManager and FxManager lists, and wires the login and home buttons.
        /// LaunchPopup later looks popups up by id in the list built here.
        /// </summary>
        public const string Launch = "Launch";
        public const string Gameplay = "Gameplay";

        // Popup prefabs by id, each with its GenericPopup kind.
        static readonly (string id, System.Type type)[] sPopups =
        {
            ("GenericPopup", typeof(GenericPopup)),
            ("PfConnectFBPopup", typeof(GenericPopup)),
            ("PfStorePopup", typeof(StorePopup)),
            ("PfFTUEPopup", typeof(FTUEPopup)),
            ("PfRewardDropPopup", typeof(RewardDropPopup)),
            ("PfAttackSelectionPopup", typeof(AttackSelectionPopup)),
            ("PfAttackEnemyListPopup", typeof(AttackEnemyListPopup)),
            ("PfAttackRaidDonePopup", typeof(AttackRaidDonePopup)),
            ("PfLeaderBoardPopup", typeof(LeaderBoardPopup)),
            ("PfLeagueLeaderBoardPopup", typeof(LeaderBoardPopup)),
            ("PfMyPetInfoPopup", typeof(MyPetInfoPopup)),
            ("PfSetCardsPopup", typeof(SetCardsPopup)),
            ("PfSetCardsInfoPopup", typeof(SetCardsInfoPopup)),
            ("PfCardSendAskPopup", typeof(CardSendAskPopup)),
            ("PfGachaDropPopup", typeof(GachaDropPopup)),
            ("PfPetFoodPurchaseSuccessfulPopup", typeof(PetFoodPurchaseSuccessfulPopup)),
            ("PfPetXPPurchaseSuccessfulPopup", typeof(PetXPPurchaseSuccessfulPopup)),
            ("pfSettingsPopup", typeof(SettingsPopup)),
            ("pfSystemUnderMaintenance", typeof(SystemUnderMaintenancePopup)),
        };

        // Effect prefabs by key, each with its effect kind.
        static readonly (string key, System.Type type)[] sEffects =
        {
            ("FxCoin", typeof(Fx_Coin)), ("FxCard", typeof(Fx_CardCollection)), ("FxAttack", typeof(Fx_Attack)),
            ("FxRaid", typeof(Fx_Raid)), ("FxSheild", typeof(Fx_Sheild)), ("FxEnergySlot", typeof(Fx_Energy)),
            ("FxFoodDrop", typeof(Fx_FoodDrop)), ("FxEnergy", typeof(Fx_EnergyCollection)), ("FxPetUnlock", typeof(Fx_PetUnlock)),
            ("FxPetUpgrade", typeof(Fx_PetUpgrade)), ("FxStar", typeof(Fx_Star)), ("FxDishUpgrade1", typeof(Fx_DishUpgrade)),
            ("XP_Food_FX", typeof(Generic_Fx)), ("XP_Milk_FX", typeof(Generic_Fx)),
        };

        /// <summary>
        /// An unknown name returns false with no SceneKit.Finish and no log, so the caller can tell
        /// no scene was built. Every known name ends with Finish after its builder.
        /// </summary>
        public static bool Build(string name)
        {
            switch (name)
            {
                case Launch:
                    BuildLaunch();
                    break;
                case Gameplay:
                    BuildGameplay();
                    break;
                case SlotTest:
                    BuildSlotTest();
                    break;
                case Carnival:
                    BuildCarnival();
                    break;
                default:
                    return false;
            }
            SceneKit.Finish();
            Debug.Log("[Host] scene " + name + " loaded");
            return true;
        }

        // The launch scene: the managers that persist, the first-launch prompt, the loading
        // slideshow and the home screen.
        static void BuildLaunch()
        {
            // The event system lets the UI buttons created in this scene receive input.
            SceneKit.Root<EventSystem>();
            // Before the FileManager, whose Awake asks for the DownloadManager (found only once it is active).
            CMSUtility.DownloadManager download = SceneKit.Root<CMSUtility.DownloadManager>();
            // The force-update check sits on the download manager's own object and is handed to
            // it.
            download._ForceUpdate = download.gameObject.AddComponent<ForceUpdateCheck>();
            SceneKit.Root<FileManager>();
            StaticGameData staticData = SceneKit.Root<StaticGameData>();
            // Static data is flagged unencrypted and pointed at GlobalData.
            staticData._Encrypted = false;
            staticData._GlobalDBURL = "GlobalData";
            SceneKit.Root<ProfileManager>();
            ImportCSVFile csv = SceneKit.Root<ImportCSVFile>();
            csv.WebServiceURL.Add("Txt_CommonKey.csv");
            I2Utility i2 = SceneKit.Root<I2Utility>();
            i2.gameObject.AddComponent<I2.Loc.LanguageSource>();
            SceneKit.Root<FireBaseAnalytics>();

            FirebaseRemoteConfigHandler remoteConfig = SceneKit.Root<FirebaseRemoteConfigHandler>();
            GameObject gsObj = SceneKit.Prefab("GameSparks");
            gsObj.AddComponent<GSHelper>()._MsgHandler = gsObj.AddComponent<GSMsgHandler>();
            // The remote config handler keeps a reference to this object, which holds the helper
            // and the helper's message handler.
            remoteConfig.gsObj = gsObj;

            FBHandler fb = SceneKit.Root<FBHandler>();
            fb.fbWrapper = fb.gameObject.AddComponent<FBWrapper>();
            SceneKit.Root<FillAdsRelatedData>()._Encrypted = false;
            SceneKit.Root<AdsManager>();
            SceneKit.Root<SoundManager>();
            SceneKit.Root<MasterAudioHelper>();

            PopupManager popups = SceneKit.Root<PopupManager>();
            popups.gameObject.AddComponent<Canvas>();
            // Every table row becomes its own prefab entry under its id. Ids that share a kind,
            // such as the two leaderboard popups, still get separate prefabs.
            foreach (var popup in sPopups)
            {
                popups._ListPopupPrefabs.Add(new PopupManager.PopupPrefab { _Id = popup.id, _Prefab = PopupPrefab(popup.id, popup.type) });
            }
            FxManager fx = SceneKit.Root<FxManager>();
            foreach (var effect in sEffects)
            {
                GameObject prefab = SceneKit.Prefab(effect.key);
                // The cast needs every effect kind in sEffects to derive from Generic_Fx, or it
                // throws InvalidCastException. The two XP effects use Generic_Fx itself.
                fx._ListFxPrefabs.Add(new FxManager.FxPrefab { _Key = effect.key, _Prefab = (Generic_Fx)prefab.AddComponent(effect.type) });
                SceneKit.Fill(prefab);
            }

            SceneKit.Root<ResourceManager>();
            SceneKit.Root<InteruptionHandler>();
            SceneKit.Root<IAPManager>();
            SceneKit.Root<LoggedNewUser>();
            SceneKit.Root<PersistantData>();
            SceneKit.Root<SceneMainController>();

            CSLoginHandler login = SceneKit.Root<CSLoginHandler>();
            // Both buttons call OnButtonClick on the login handler, with 0 for the login button
            // and 1 for the OK button.
            SceneKit.Button(login.gameObject, "LoginButton", login, "OnButtonClick", 0);
            SceneKit.Button(login.gameObject, "OkButton", login, "OnButtonClick", 1);

            UiHomeScreen home = SceneKit.Root<UiHomeScreen>();
            // The home screen starts active. Its three buttons call LoadGame, LoadEnemyAttack and
            // LoadEnemyRaid.
            home._ActiveOnAwake = true;
            SceneKit.Button(home.gameObject, "PlayButton", home, "LoadGame");
            SceneKit.Button(home.gameObject, "AttackButton", home, "LoadEnemyAttack");
            SceneKit.Button(home.gameObject, "RaidButton", home, "LoadEnemyRaid");

            SwitchImages slideshow = SceneKit.Root<SwitchImages>();
            // Two blank loading sprites, with a change duration of 1.
            slideshow._BgSprites = new[] { Sprite.CreateBlank("Loading1"), Sprite.CreateBlank("Loading2") };
            slideshow._ChangeDuration = 1;

            // Runs after every launch root above has been created.
            SetupContent();
        }

        /// <summary>
        /// Creates the prefab object and adds the popup component of the given kind; the cast needs
        /// that kind to derive from GenericPopup. It wires three buttons to OnButtonTapped: Close
        /// passes 0, Button1 passes 1 and Button2 passes 2. That number is how the popup tells a
        /// close from either choice.
        /// </summary>
        static GenericPopup PopupPrefab(string id, System.Type type)
        {
            GameObject prefab = SceneKit.Prefab(id);
            GenericPopup popup = (GenericPopup)prefab.AddComponent(type);
            popup._ButtonClose = SceneKit.Button(prefab, "Close", popup, "OnButtonTapped", 0);
            popup._ButtonList = new Button[2];
            for (int i = 0; i < popup._ButtonList.Length; i++)
            {
                popup._ButtonList[i] = SceneKit.Button(prefab, "Button" + (i + 1), popup, "OnButtonTapped", i + 1);
                // Each choice button gets a Label text child.
                SceneKit.Child<Text>(popup._ButtonList[i], "Label");
            }
            SceneKit.Fill(prefab);
            return popup;
        }

        // The launch scene's popup prefab of that id; the prefabs persist across Gameplay loads.
        static GenericPopup LaunchPopup(string id)
        {
            // Returns the prefab of the first entry whose id matches exactly, case included. The
            // ids come from sPopups, so a differently cased id, such as PfSettingsPopup for
            // pfSettingsPopup, matches no entry.
            return PopupManager.Instance._ListPopupPrefabs.Find(popup => popup._Id == id)._Prefab;
        }
    }
}
