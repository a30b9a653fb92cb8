/*
 * Moves one camera between world-space game screens and switches each screen's UI canvas in
 * response to swipes and navigation taps. The public entry points (LeftMoveCamera,
 * RightMoveCamera, UpMoveCamera, DownMoveCamera, OnGlobalNavClick) first check IsBlockSwiping and
 * whether a panel is open. They then hide the outgoing canvas and call MoveCamera, which records
 * _PrevScreenType, updates ProfileManager.Instance.pScreenType and starts a SetCamera coroutine.
 * That coroutine tweens the camera with LeanTween, or jumps it in SetCameraRandom, then activates
 * and remembers the target canvas, re-enables swiping, clears _IsCameraMoving and raises the
 * static callbacks. GameKeys.SwipeFunctionality is the shared lock: MoveCamera clears it and the
 * arrival code sets it again, so swipes are refused while a move runs.
 */
using System.Collections;
using UnityEngine;

public class CameraController : MonoBehaviour {
  /// <summary>
  /// Set in Awake; the Instance getter falls back to FindObjectOfType only while this is still
  /// null.
  /// </summary>
  private static CameraController sInstance;
  public Transform _CameraTransform;
  public UiSlot _RefUiSlot;
  public UiResaurant _RefUiRestaurant;
  public UiLeaderboardMain _RefUiLeaderboardMain;
  public UiDailyBonus _RefUiDailyBonus;
  public UiMenu _RefUiMenu;
  public UiGameplay _RefUiGamePlay;
  public UiPetScreen _RefUiPetScreen;
  public UiCardScreen _RefUiCardScreen;
  public UiEnemyRaid _RefUiEnemyRaid;
  public UiMapScreen _RefUiMapScreen;
  public PfGlobalNav _RefGlobalNav;

  /// <summary>
  /// Canvas of the screen the camera last arrived at. It starts as the slot canvas. MoveCamera
  /// hides it when going to DailyBonus, SetCameraMenu slides it aside, and BackFromCardScreen shows
  /// it again.
  /// </summary>
  public GameObject _CurrentUiCanvas;
  /// <summary>
  /// Screen type captured at the start of every MoveCamera call. It decides the tween direction, is
  /// passed to _OnSuccessFullCameraMoved, and is the screen returned to when the menu or card
  /// screen closes.
  /// </summary>
  public ProfileManager.ScreenType _PrevScreenType;
  /// <summary>
  /// Raised half of mMoveSpeed after a move starts, with the destination type, and only when the
  /// coroutine gets a non-null screen name. _OnSuccessFullCameraMoved is raised on arrival with the
  /// previous type instead.
  /// </summary>
  public static UnityEngine.Events.UnityAction<ProfileManager.ScreenType> _AfterCameraSuccessfullyMoved;
  public static UnityEngine.Events.UnityAction<ProfileManager.ScreenType> _OnSuccessFullCameraMoved;
  /// <summary>
  /// Raised after the menu-hide tween finishes and MoveCamera has been called for the return
  /// screen.
  /// </summary>
  public static UnityEngine.Events.UnityAction _OnSuccessFullMenuHide;
  /// <summary>
  /// Set true at the start of MoveCamera and cleared by the arrival code of the chosen coroutine,
  /// or directly in the MapScreen case.
  /// </summary>
  public bool _IsCameraMoving = false;
  /// <summary>
  /// Stays true until the first _AfterCameraSuccessfullyMoved; MoveRight waits on it before showing
  /// the returning-bonus popup.
  /// </summary>
  bool bDoOnce = true;
  /// <summary>
  /// LeanTween durations in seconds. Screen UI is shown after half of mMoveSpeed (0.2 s), and the
  /// side panel slides also take half of it.
  /// </summary>
  float mMoveSpeed = 0.4f;
  float mMenuMoveSpeed = 0.2f;
  float mMenuPosX = 0f;
  public Camera slideMenuCamera;
  public GameObject slidePanel;
  public Transform restaurantManagerTranspform;
  public Transform leaderboardMainTranspform;
  /// <summary>
  /// World-unit widths filled in by CalulationForMenuScreen; SetCameraMenu uses mSideMargin to
  /// place the camera beside the menu.
  /// </summary>
  float mScreenWidth, mSideMargin;
  void Awake() {
    sInstance = this;
    // Starts out on the slot canvas, so the first MoveCamera has a canvas to hide or slide.
    _CurrentUiCanvas = _RefUiSlot._UiCanvasObject;
  }

  public static CameraController Instance {
    get {
      if(sInstance == null) {
        sInstance = FindObjectOfType<CameraController>();
      }

      return sInstance;
    }
  }

  /// <summary>
  /// Sizes the menu first and ties the popup canvas to this camera, so popups use the camera that
  /// moves. Players who have finished FTUE go right; others go left.
  /// </summary>
  void Start() {
    CalulationForMenuScreen();
    PopupManager.Instance.GetComponent<Canvas>().worldCamera = _CameraTransform.GetComponent<Camera>();

    if(ProfileManager.Instance._IsFTUEComplete) {
      StartCoroutine(MoveRight());
    }
    else {
      StartCoroutine(MoveLeft());
    }
  }

  /// <summary>
  /// The action is static, so removing the handler on disable keeps a disabled or destroyed
  /// controller from still being called.
  /// </summary>
  void OnEnable() {
    _AfterCameraSuccessfullyMoved += AfterCameraMovedSuccessfully;
  }

  void OnDisable() {
    _AfterCameraSuccessfullyMoved -= AfterCameraMovedSuccessfully;
  }

  /// <summary>
  /// Only the first arrival changes anything: it releases the WaitUntil in MoveRight, and later
  /// calls do nothing.
  /// </summary>
  void AfterCameraMovedSuccessfully(ProfileManager.ScreenType screenType) {
    if(bDoOnce) {
      bDoOnce = false;
    }
  }

  /// <summary>
  /// Orthographic size is half the visible height, so the width is 2 × size × aspect. For example,
  /// size 5 on 1080×1920 gives 5.625. A menu background 3.375 wide then leaves a margin of 1.125 on
  /// each side, and mMenuPosX becomes 4.5. The multiplication happens before the division, so
  /// Screen.width / Screen.height is not an integer division.
  /// </summary>
  private void CalulationForMenuScreen() {
    Camera lRuntimeCamera = GameObject.FindObjectOfType<Camera>();
    mScreenWidth = lRuntimeCamera.orthographicSize * Screen.width / Screen.height * 2;
    mSideMargin = ((mScreenWidth) - _RefUiMenu._BgSR.size.x) / 2;
    mMenuPosX = mScreenWidth - mSideMargin;
  }

  /// <summary>
  /// Shared gate for every navigation entry point and for ShowSideMenu. Any one of these blocks
  /// navigation: an active spin, an upgrade, swiping turned off (as during any camera move), a
  /// locked screen type, an open popup, an unfinished daily spin, an unreceived spin reward, or the
  /// end state on the main leaderboard.
  /// </summary>
  public bool IsBlockSwiping() {
    if(
        SlotSpinningHandler.Instance._IsSpining ||
        GameKeys.Upgrading || !GameKeys.SwipeFunctionality ||
        ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.PetScreen ||
        ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.LeaderBoardRestaurant ||
        ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.EnemyAttack ||
        ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.EnemyRaid ||
        PopupManager.Instance.IsPopup() || DailySpinController.Instance._FreeSpinRotator._IsSpinning ||
        !SpinController.Instance.isRewardRecieved ||
        (ProfileManager.Instance.HasReachedEndState() && ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.LeaderboardMain)
      ) {
      return true;
    }
    else {
      return false;
    }
  }

  /// <summary>
  /// Returns the handled index, or -1 when navigation is blocked, a menu or card panel is open, or
  /// i is unknown. Index 0 moves nothing. If the player is already on the target screen, i is
  /// returned without a move. For example, i = 2 on the slot screen hides the daily bonus and slot
  /// canvases, moves to UserRestaurant and returns 2.
  /// </summary>
  public int OnGlobalNavClick(int i) {
    if(IsBlockSwiping()) {
      return -1;
    }

    if(_RefUiMenu.gameObject.activeSelf || _RefUiCardScreen._MainPanel.activeSelf) {
      return -1;
    }

    switch(i) {
      case 0:
        return i;

      case 1:
        if(ProfileManager.Instance.pScreenType != ProfileManager.ScreenType.SlotMachine) {
          // Only outgoing canvases are hidden here; the destination canvas is switched on by the
          // coroutine when the camera arrives.
          _RefUiDailyBonus._UiCanvasObject.SetActive(false);
          _RefUiRestaurant._UiCanvasObject.SetActive(false);
          MoveCamera(ProfileManager.ScreenType.SlotMachine);
        }
        return i;

      case 2:
        if(ProfileManager.Instance.pScreenType != ProfileManager.ScreenType.UserRestaurant) {
          _RefUiDailyBonus._UiCanvasObject.SetActive(false);
          _RefUiSlot._UiCanvasObject.SetActive(false);
          MoveCamera(ProfileManager.ScreenType.UserRestaurant);
        }
        return i;
    }
    return -1;
  }

  /// <summary>
  /// Acts only on DailyBonus: clouds play first, and the return to the slot machine happens after
  /// the cloud animation time.
  /// </summary>
  public void UpMoveCamera() {
    Debug.LogError("UpMoveCamera");
    if(IsBlockSwiping() || _RefUiMenu.gameObject.activeSelf || _RefUiCardScreen._MainPanel.activeSelf) {
      return;
    }
    if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.DailyBonus) {
      _RefUiGamePlay._RefAnimationClouds.gameObject.SetActive(true);
      StartCoroutine(ShowSlotScreenAfterDailyBonus());
      return;
    }
  }

  IEnumerator ShowSlotScreenAfterDailyBonus() {
    yield return new WaitForSeconds(_RefUiGamePlay._RefAnimationClouds._TimeForAnimation);
    _RefUiDailyBonus._UiCanvasObject.SetActive(false);
    MoveCamera(ProfileManager.ScreenType.SlotMachine);
  }

  /// <summary>
  /// Acts only on SlotMachine. Swiping is cleared at once so no other move can start during the
  /// cloud wait, before MoveCamera clears it again.
  /// </summary>
  public void DownMoveCamera() {
    Debug.LogError("DownMoveCamera:" + GameKeys.SwipeFunctionality);
    if(IsBlockSwiping() || _RefUiMenu.gameObject.activeSelf || _RefUiCardScreen._MainPanel.activeSelf) {
      return;
    }
    if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.SlotMachine) {
      GameKeys.SwipeFunctionality = false;
      _RefUiGamePlay._RefAnimationClouds.gameObject.SetActive(true);
      StartCoroutine(ShowDailyBonusScreen());
      return;
    }
  }

  IEnumerator ShowDailyBonusScreen() {
    yield return new WaitForSeconds(_RefUiGamePlay._RefAnimationClouds._TimeForAnimation);
    _RefUiSlot._UiCanvasObject.SetActive(false);
    MoveCamera(ProfileManager.ScreenType.DailyBonus);
  }

  /// <summary>
  /// Waits until the end of the current frame before trying the first move.
  /// </summary>
  IEnumerator MoveLeft() {
    //move left to restaurant only if its the 1st time player logs in with FTUE incomplete.
    yield return new WaitForEndOfFrame();
    LeftMoveCamera();

  }

  /// <summary>
  /// If RightMoveCamera is blocked, no arrival event fires and the WaitUntil keeps waiting until
  /// some later move completes. The popup replaces "##" in the localized text with the coin count.
  /// </summary>
  IEnumerator MoveRight() {
    yield return new WaitForEndOfFrame();
    RightMoveCamera();

    yield return new WaitUntil(() => !bDoOnce);

    ReturningBonus retBonus = ProfileManager.Instance._UserProfile._UserLoginData._ReturningBonus;
    if(retBonus.REWARDED_COINS > 0) {
      string desc = I2Utility.Instance.GetTermValue("DES_REWARD_COINS");
      GenericPopup lPopup = PopupManager.Instance.ShowPopup("GenericPopup", I2Utility.Instance.GetTermValue("TITLE_COINS"), desc.Replace("##", retBonus.REWARDED_COINS.ToString()),
        (int res) => {
          var lEventParams = FireBaseAnalytics.Instance.DefaultParams();
          lEventParams.Add("currency_name", "Coins");
          lEventParams.Add("quantity", retBonus.REWARDED_COINS.ToString());
          lEventParams.Add("source_name", "Returning Bonus");
          FireBaseAnalytics.Instance.SendEvent("earn_virtual_currency", lEventParams);
          PopupManager.Instance.Hide(false);
          ProfileManager.Instance._UserProfile._UserLoginData._ReturningBonus.REWARDED_COINS = 0;
          ProfileManager._CoinUpdate?.Invoke();
        }) as GenericPopup;

      lPopup.SetButtonText("Collect");
      // With the close button hidden, the collect button is the only way to dismiss the popup.
      lPopup._ButtonClose.gameObject.SetActive(false);
    }
  }

  /// <summary>
  /// The screens form a row: restaurant, slot, main leaderboard. Left moves one step toward the
  /// restaurant. On any other screen it opens the side menu, but only once FTUE is complete.
  /// </summary>
  public void LeftMoveCamera() {
    if(IsBlockSwiping()) {
      return;
    }
    if(_RefUiMenu.gameObject.activeSelf) {
      return;
    }
    if(_RefUiCardScreen._MainPanel.activeSelf) {
      return;
    }

    if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.SlotMachine) {
      _RefUiSlot._UiCanvasObject.SetActive(false);
      MoveCamera(ProfileManager.ScreenType.UserRestaurant);
      return;
    }
    if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.LeaderboardMain) {
      MoveCamera(ProfileManager.ScreenType.SlotMachine);
      return;
    }
    if(ProfileManager.Instance._IsFTUEComplete) {
      ShowSideMenu();
      return;
    }
  }

  /// <summary>
  /// Starts the slide of slidePanel to local x 0 and activates the menu object in the same frame.
  /// </summary>
  public void ShowSideMenu() {
    if(IsBlockSwiping()) {
      return;
    }

    StartCoroutine(SlideInStartMenu());
    _RefUiMenu.gameObject.SetActive(true);
  }

  IEnumerator SlideInStartMenu() {
    LeanTween.moveLocalX(slidePanel, 0f, mMoveSpeed / 2).setOnComplete(() => {

    });

    yield return null;
  }

  public void RemoveSideMenu() {
    StartCoroutine(SlideOutStartMenu());
  }

  /// <summary>
  /// The menu object stays active until the slide to x 850 finishes, so the activeSelf checks keep
  /// navigation blocked during the slide.
  /// </summary>
  IEnumerator SlideOutStartMenu() {
    LeanTween.moveLocalX(slidePanel, 850f, mMoveSpeed / 2).setOnComplete(() => {
      _RefUiMenu.gameObject.SetActive(false);
    });

    yield return null;
  }

  /// <summary>
  /// An open menu is closed instead of moving. Otherwise right goes from restaurant to slot, and
  /// from slot to the main leaderboard when no card panel is open.
  /// </summary>
  public void RightMoveCamera() {
    if(IsBlockSwiping()) {
      return;
    }

    if(_RefUiMenu.gameObject.activeSelf) {
      RemoveSideMenu();
      return;
    }
    if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.UserRestaurant) {
      _RefUiRestaurant._UiCanvasObject.SetActive(false);
      MoveCamera(ProfileManager.ScreenType.SlotMachine);
      return;
    }
    if(!_RefUiMenu.gameObject.activeSelf && !_RefUiCardScreen._MainPanel.activeSelf &&
     ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.SlotMachine) {
      _RefUiSlot._UiCanvasObject.SetActive(false);
      MoveCamera(ProfileManager.ScreenType.LeaderboardMain);
      return;
    }
  }

  /// <summary>
  /// Picks the tween from where the camera is coming from. Slot, restaurant and leaderboard move
  /// horizontally, while daily bonus, pet and raid move vertically. Crossing between daily bonus
  /// and restaurant or leaderboard jumps with SetCameraRandom. Menu, CardScreen and MapScreen leave
  /// pScreenType unchanged.
  /// </summary>
  public void MoveCamera(ProfileManager.ScreenType aScreenType) {
    _IsCameraMoving = true;
    GameKeys.SwipeFunctionality = false;
    _PrevScreenType = ProfileManager.Instance.pScreenType;
    switch(aScreenType) {
      case ProfileManager.ScreenType.DailyBonus:
        _CurrentUiCanvas.SetActive(false);
        ProfileManager.Instance.pScreenType = aScreenType;
        if(_PrevScreenType == ProfileManager.ScreenType.UserRestaurant || _PrevScreenType == ProfileManager.ScreenType.LeaderboardMain) {
          StartCoroutine(SetCameraRandom(_RefUiDailyBonus.transform, aScreenType, _RefUiDailyBonus._UiCanvasObject, "DAILYBONUS"));
        }
        else {
          StartCoroutine(SetCamera(_RefUiDailyBonus.transform, aScreenType, _RefUiDailyBonus._UiCanvasObject, "DAILYBONUS"));
        }
        break;
      case ProfileManager.ScreenType.SlotMachine:
        // IS_BGM_PLAYING is 0 after the attack or raid music starts, so returning to the slot
        // machine switches the music back to "BM" once and sets the flag to 1.
        if(PlayerPrefs.GetInt("IS_BGM_PLAYING", 0) == 0){
            MasterAudioHelper.ChangeBGSound("BM");
            PlayerPrefs.SetInt("IS_BGM_PLAYING",1);
        }
       
        // Coming from the restaurant or an attack uses SetCameraLeft, and coming from the
        // leaderboard uses SetCameraRight; these only differ in their FTUE handling. Any other
        // origin moves vertically.
        if(_PrevScreenType == ProfileManager.ScreenType.UserRestaurant) {
          StartCoroutine(SetCameraLeft(_RefUiSlot.transform, aScreenType, _RefUiSlot._UiCanvasObject, "SLOTMACHINE"));
        }
        else if(_PrevScreenType == ProfileManager.ScreenType.LeaderboardMain) {
          StartCoroutine(SetCameraRight(_RefUiSlot.transform, aScreenType, _RefUiSlot._UiCanvasObject, "SLOTMACHINE"));
        }
        else if(_PrevScreenType == ProfileManager.ScreenType.EnemyAttack) {
          StartCoroutine(SetCameraLeft(_RefUiSlot.transform, aScreenType, _RefUiSlot._UiCanvasObject, "SLOTMACHINE"));
        }
        else {
          StartCoroutine(SetCamera(_RefUiSlot.transform, aScreenType, _RefUiSlot._UiCanvasObject, "SLOTMACHINE"));
        }
        // Setting this after StartCoroutine still works, because the tween completion reads
        // pScreenType later.
        ProfileManager.Instance.pScreenType = aScreenType;
        break;
      case ProfileManager.ScreenType.Menu:
        StartCoroutine(SetCameraMenu(_RefUiMenu.transform, true, ProfileManager.ScreenType.Menu));
        _CurrentUiCanvas.SetActive(true);
        break;
      case ProfileManager.ScreenType.UserRestaurant:
        if(_PrevScreenType == ProfileManager.ScreenType.DailyBonus) {
          // The restaurant object hosts several canvases; whichever is stored here is activated on
          // arrival and hidden when the player leaves.
          _RefUiRestaurant._UiCanvasObject = (_RefUiRestaurant._UiRestaurant);
          // Set before StartCoroutine because SetCameraRandom runs its arrival code synchronously
          // up to its first yield, including the PetScreen check.
          ProfileManager.Instance.pScreenType = aScreenType;
          StartCoroutine(SetCameraRandom(restaurantManagerTranspform, aScreenType, _RefUiRestaurant._UiCanvasObject, "RESTAURANT"));
        }
        else {
          _RefUiRestaurant._UiCanvasObject = (_RefUiRestaurant._UiRestaurant);
          StartCoroutine(SetCameraRight(_RefUiRestaurant.transform, aScreenType, _RefUiRestaurant._UiCanvasObject, "RESTAURANT"));
          ProfileManager.Instance.pScreenType = aScreenType;
        }
        break;
      case ProfileManager.ScreenType.LeaderboardMain:
        ProfileManager.Instance.pScreenType = aScreenType;
        if(_PrevScreenType == ProfileManager.ScreenType.DailyBonus) {
          StartCoroutine(SetCameraRandom(leaderboardMainTranspform, aScreenType, _RefUiLeaderboardMain._UiCanvasObject, "LEADERBOARDMAIN"));
        }
        else {
          StartCoroutine(SetCameraLeft(_RefUiLeaderboardMain.transform, aScreenType, _RefUiLeaderboardMain._UiCanvasObject, "LEADERBOARDMAIN"));
        }
        break;
      case ProfileManager.ScreenType.EnemyAttack:
        MasterAudioHelper.ChangeBGSound("Attack&RaidBG");
        PlayerPrefs.SetInt("IS_BGM_PLAYING",0);
        _RefUiRestaurant._UiCanvasObject = (_RefUiRestaurant._UiAttack);
        StartCoroutine(SetCameraRight(_RefUiRestaurant.transform, aScreenType, _RefUiRestaurant._UiCanvasObject, "RESTAURANT"));
        ProfileManager.Instance.pScreenType = aScreenType;
        break;
      case ProfileManager.ScreenType.LeaderBoardRestaurant:
        _RefUiRestaurant._UiCanvasObject = (_RefUiRestaurant._UiLeaderBoard);
        StartCoroutine(SetCameraRight(_RefUiRestaurant.transform, aScreenType, _RefUiRestaurant._UiCanvasObject, "RESTAURANT"));
        ProfileManager.Instance.pScreenType = aScreenType;
        break;
      case ProfileManager.ScreenType.EnemyRaid:
        MasterAudioHelper.ChangeBGSound("Attack&RaidBG");
        PlayerPrefs.SetInt("IS_BGM_PLAYING",0);
        // The raid canvas is stored in the restaurant's canvas field, so code that hides
        // _RefUiRestaurant._UiCanvasObject hides the raid canvas.
        _RefUiRestaurant._UiCanvasObject = (_RefUiEnemyRaid._UiCanvasObject);
        StartCoroutine(SetCamera(_RefUiEnemyRaid.transform, aScreenType, _RefUiRestaurant._UiCanvasObject, "ENEMYRAID"));
        ProfileManager.Instance.pScreenType = aScreenType;
        break;
      case ProfileManager.ScreenType.PetScreen:
        StartCoroutine(SetCamera(_RefUiPetScreen.transform, aScreenType, _RefUiPetScreen._UiCanvasObject, "PET"));
        ProfileManager.Instance.pScreenType = aScreenType;
        break;
      case ProfileManager.ScreenType.CardScreen:
        // No camera move here. Swiping is enabled again right after being cleared, and
        // IsBlockSwiping still blocks navigation while the card panel is active.
        GameKeys.SwipeFunctionality = true;
        _RefUiGamePlay._RefAnimationClouds.gameObject.SetActive(true);
        _RefUiCardScreen.ShowUiCardScreen(0f, _RefUiGamePlay._RefAnimationClouds._TimeForAnimation);
        break;
      case ProfileManager.ScreenType.MapScreen:
        _RefUiMapScreen.gameObject.SetActive(true);
        _IsCameraMoving = false;
        break;

    }
  }

  /// <summary>
  /// Tweens local x over mMoveSpeed; with isMoveX false the camera stays in place but the
  /// completion still waits the full duration. Separately, after half the duration the named screen
  /// is shown and the arrival event is raised, so that may happen before the tween ends.
  /// </summary>
  IEnumerator SetCameraLeft(Transform aToTrans, ProfileManager.ScreenType aScreenType, GameObject aUiCanvas = null, string aScreen = null, bool isMoveX = true) {
    float targetX = _CameraTransform.localPosition.x;
    if(isMoveX) {
      targetX = aToTrans.localPosition.x;
    }

    LeanTween.moveLocalX(_CameraTransform.gameObject, targetX, mMoveSpeed).setOnComplete(() => {
      if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.PetScreen) {
        GameKeys.SwipeFunctionality = false;
      }
      else {
        GameKeys.SwipeFunctionality = true;
      }

      if(aUiCanvas != null) {
        aUiCanvas.SetActive(true);
        _CurrentUiCanvas = aUiCanvas;
      }
      if(_OnSuccessFullCameraMoved != null) {
        _OnSuccessFullCameraMoved.Invoke(_PrevScreenType);
      }
      _IsCameraMoving = false;
      // During FTUE, a forced step is completed; otherwise a hint animation is chosen for the
      // screen arrived at.
      if(!ProfileManager.Instance._IsFTUEComplete) {
        if(FTUEManager.Instance.IsForcedFTUE()) {
          FTUEManager.Instance.FTUEStepComplete();
        }
        else if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.SlotMachine) {
          FTUEManager.Instance.PlaySpinTapAnimation();
        }
        else if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.UserRestaurant) {
          FTUEManager.Instance.PlayBuildTapAnimation();
        }
        else if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.LeaderboardMain) {
          FTUEManager.Instance.StopGestureAnimation();
        }
      }
    });
    if(aScreen != null) {
      yield return new WaitForSeconds(mMoveSpeed / 2);
      _RefUiGamePlay.ShowScreen(aScreen);
      if(_AfterCameraSuccessfullyMoved != null) {
        _AfterCameraSuccessfullyMoved.Invoke(aScreenType);
      }
    }
  }
  /// <summary>
  /// Teleports the camera to the target's world x and y, keeping z. All arrival handling runs
  /// immediately, and only ShowScreen and the event wait half of mMoveSpeed.
  /// </summary>
  IEnumerator SetCameraRandom(Transform aToTrans, ProfileManager.ScreenType aScreenType, GameObject aUiCanvas = null, string aScreen = null, bool isMoveY = true) {
    Debug.LogError("SetCameraRandom:" + aToTrans.position);
    _CameraTransform.position = new Vector3(aToTrans.position.x, aToTrans.position.y, _CameraTransform.position.z);

    if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.PetScreen) {
      GameKeys.SwipeFunctionality = false;
    }
    else {
      GameKeys.SwipeFunctionality = true;
    }

    if(aUiCanvas != null) {
      aUiCanvas.SetActive(true);
      _CurrentUiCanvas = aUiCanvas;
    }
    if(_OnSuccessFullCameraMoved != null) {
      _OnSuccessFullCameraMoved.Invoke(_PrevScreenType);
    }
    _IsCameraMoving = false;
    if(aScreen != null) {
      yield return new WaitForSeconds(mMoveSpeed / 2);
      _RefUiGamePlay.ShowScreen(aScreen);
      if(_AfterCameraSuccessfullyMoved != null) {
        _AfterCameraSuccessfullyMoved.Invoke(aScreenType);
      }
    }
  }
  IEnumerator SetCameraRight(Transform aToTrans, ProfileManager.ScreenType aScreenType, GameObject aUiCanvas = null, string aScreen = null, bool isMoveX = true) {
    float targetX = _CameraTransform.localPosition.x;
    if(isMoveX) {
      targetX = aToTrans.localPosition.x;
    }
    LeanTween.moveLocalX(_CameraTransform.gameObject, targetX, mMoveSpeed).setOnComplete(() => {
      if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.PetScreen) {
        GameKeys.SwipeFunctionality = false;
      }
      else {
        GameKeys.SwipeFunctionality = true;
      }

      if(aUiCanvas != null) {
        aUiCanvas.SetActive(true);
        _CurrentUiCanvas = aUiCanvas;
      }

      if(_OnSuccessFullCameraMoved != null) {
        _OnSuccessFullCameraMoved.Invoke(_PrevScreenType);
      }
      _IsCameraMoving = false;
      if(!ProfileManager.Instance._IsFTUEComplete) {
        if(FTUEManager.Instance.IsForcedFTUE()) {
          // Unlike SetCameraLeft, a forced step at index 0 is not completed by a rightward
          // arrival.
          if(FTUEManager.Instance._CurrentStepIndex != 0) {
            FTUEManager.Instance.FTUEStepComplete();
          }
        }
        else if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.SlotMachine) {
          FTUEManager.Instance.PlaySpinTapAnimation();
        }
        else if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.UserRestaurant) {
          FTUEManager.Instance.PlayBuildTapAnimation();
        }
      }
    });
    if(aScreen != null) {
      yield return new WaitForSeconds(mMoveSpeed / 2);
      _RefUiGamePlay.ShowScreen(aScreen);
      if(_AfterCameraSuccessfullyMoved != null) {
        _AfterCameraSuccessfullyMoved.Invoke(aScreenType);
      }
    }
  }
  /// <summary>
  /// Vertical counterpart of the horizontal moves, tweening local y, with no FTUE handling.
  /// </summary>
  IEnumerator SetCamera(Transform aToTrans, ProfileManager.ScreenType aScreenType, GameObject aUiCanvas = null, string aScreen = null, bool isMoveY = true) {
    float targetY = _CameraTransform.localPosition.y;
    if(isMoveY) {
      targetY = aToTrans.localPosition.y;
    }
    LeanTween.moveLocalY(_CameraTransform.gameObject, targetY, mMoveSpeed).setOnComplete(() => {
      if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.PetScreen) {
        GameKeys.SwipeFunctionality = false;
      }
      else {
        GameKeys.SwipeFunctionality = true;
      }

      if(aUiCanvas != null) {
        aUiCanvas.SetActive(true);
        _CurrentUiCanvas = aUiCanvas;
      }
      if(_OnSuccessFullCameraMoved != null) {
        _OnSuccessFullCameraMoved.Invoke(_PrevScreenType);
      }
      _IsCameraMoving = false;
    });
    if(aScreen != null) {
      yield return new WaitForSeconds(mMoveSpeed / 2);
      _RefUiGamePlay.ShowScreen(aScreen);
      if(_AfterCameraSuccessfullyMoved != null) {
        _AfterCameraSuccessfullyMoved.Invoke(aScreenType);
      }
    }
  }

  /// <summary>
  /// The offset factor comes from the height/width ratio: 2.17 is used as is, 1.78 doubles to 3.56,
  /// and 1.33 quadruples to 5.33. Showing moves the camera beside the menu and slides the current
  /// canvas and global nav off to the left. Hiding returns the camera to local x 0, then moves it
  /// on to the screen to return to.
  /// </summary>
  public IEnumerator SetCameraMenu(Transform aToTrans, bool aShowMenu, ProfileManager.ScreenType aScreenType = ProfileManager.ScreenType.Menu) {
    GameKeys.SwipeFunctionality = false;

    float x = 0f;
    float deviceFactor = 0f;
    // The cast keeps the ratio from being an integer division, which would give 1 for 1080×1920.
    float h = (float)Screen.height / Screen.width;
    if(h >= 2f) {
      deviceFactor = h;
    }
    else if(h >= 1.5) {
      deviceFactor = h * 2f;
    }
    else if(h < 1.5) {
      deviceFactor = h * 4f;
    }
    if(aShowMenu) {
      _RefUiMenu.gameObject.SetActive(aShowMenu);

      // The camera stops short of the menu transform by the side margin plus the device factor.
      // For example, menu x 20, mSideMargin 1.125 and factor 3.56 give 15.32.
      x = aToTrans.localPosition.x - mSideMargin - deviceFactor;
      LeanTween.moveLocalX(_CameraTransform.gameObject, x, mMenuMoveSpeed).setEaseOutBack().setOnComplete(() => {
        _RefUiMenu.gameObject.SetActive(aShowMenu);
        GameKeys.SwipeFunctionality = true;
        _IsCameraMoving = false;
      });

      // Canvas and nav panel move to -(Screen.width + 200) local units, fully off the left edge,
      // while the menu panel slides to 0.
      LeanTween.moveLocalX(_CurrentUiCanvas.gameObject, -Screen.width - 200, mMenuMoveSpeed).setEaseOutBack();
      LeanTween.moveLocalX(_RefGlobalNav._PanelRef.gameObject, -Screen.width - 200, mMenuMoveSpeed).setEaseOutBack();
      LeanTween.moveLocalX(_RefUiMenu._MenuPanel, 0f, mMenuMoveSpeed).setEaseOutBack().setOnComplete(() => {
      });
    }
    else {
      LeanTween.moveLocalX(_CameraTransform.gameObject, x, mMenuMoveSpeed).setEaseInBack().setOnComplete(() => {
        _RefUiMenu.gameObject.SetActive(aShowMenu);
        // MoveCamera(Menu) leaves pScreenType unchanged, so _PrevScreenType holds the screen that
        // was showing before the menu opened.
        if(aScreenType == ProfileManager.ScreenType.Menu) {
          MoveCamera(_PrevScreenType);
        }
        else {
          MoveCamera(aScreenType);
        }

        _IsCameraMoving = false;
        if(_OnSuccessFullMenuHide != null) {
          _OnSuccessFullMenuHide.Invoke();
        }
      });
      LeanTween.moveLocalX(_CurrentUiCanvas.gameObject, 0, mMenuMoveSpeed).setEaseInBack();
      LeanTween.moveLocalX(_RefGlobalNav._PanelRef.gameObject, 0, mMenuMoveSpeed).setEaseInBack();

      if(h < 1.5) {
        // On wider screens (ratio below 1.5) the menu panel slide-out takes 0.05 s longer.
        LeanTween.moveLocalX(_RefUiMenu._MenuPanel, Screen.width, mMenuMoveSpeed + 0.05f).setEaseInBack();
      }
      else {
        LeanTween.moveLocalX(_RefUiMenu._MenuPanel, Screen.width, mMenuMoveSpeed).setEaseInBack();
      }
    }
    yield return new WaitForEndOfFrame();
  }

  /// <summary>
  /// CardScreen leaves pScreenType unchanged, so this restores the type saved when the card screen
  /// opened; it also shows the saved canvas and unlocks swiping.
  /// </summary>
  public void BackFromCardScreen() {
    ProfileManager.Instance.pScreenType = _PrevScreenType;
    _CurrentUiCanvas.SetActive(true);
    GameKeys.SwipeFunctionality = true;
  }

  public void ShowLeaderBoardPopup() {
    // Unsubscribes first, so when attached to _OnSuccessFullMenuHide it runs once per
    // subscription. List 0 is shown when FBHandler reports a login, list 1 otherwise.
    _OnSuccessFullMenuHide -= ShowLeaderBoardPopup;
    LeaderBoardPopup lRuntimePopup = PopupManager.Instance.ShowPopup("PfLeaderBoardPopup",
        I2Utility.Instance.GetTermValue(LocalizeKey.K_LEADERBOARD_POPUP_TITLE.ToString())
      , string.Empty
      , ResultLeaderBoardPopup) as LeaderBoardPopup;

    if(FBHandler.Instance._IsLoggedIn) {
      lRuntimePopup.ShowList(0);
    }
    else {
      lRuntimePopup.ShowList(1);
    }
  }

  void ResultLeaderBoardPopup(int aResult) {
    // Only result 0 closes the popup; other results leave it open.
    if(aResult == 0) {
      PopupManager.Instance.Hide(true);
    }
  }
}
