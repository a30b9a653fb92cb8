/*
 * Lays out one restaurant dish slot and shows its level sprite and damage state, using the
 * ThemeData dish entry at _Index. SetInfo and UpdateInfo first store _Index and the theme data,
 * then scale and place the object from that entry. SetSprite then loads the current and next level
 * sprites through ResourceManager coroutines. SetDamageAnimation reads the damage state and level
 * from the source for the current screen type and stores the level in dishLevel. It then toggles
 * the damage marker, emoji renderers, fix button, attack point and dish effect. OnSpriteClick
 * relies on the dishLevel set by that pass to decide whether a tap does anything.
 */
using System.Collections;
using Lean.Touch;
using UnityEngine;

public class DishDetails : MonoBehaviour {
    /// <summary>
    /// Indexes _RestaurantDishDetail in the theme data and the per-dish damage and level arrays
    /// read in SetDamageAnimation.
    /// </summary>
    public int _Index;
    public ThemeData _CurrThemeData;
    public SpriteRenderer _DishSpriteRendere;
    public GameObject _AttackPoint;
    public LeanSelectable _Buttonprite;
    public Animator _Animator;

    public GameObject _PfDamageAnimation;
    /// <summary>
    /// Null until the first SetDamageAnimation call, which instantiates it from _PfDamageAnimation;
    /// later calls reuse it.
    /// </summary>
    public GameObject _DamageAnimation;
    [HideInInspector]
    public Sprite _SpriteCurrentDish;
    [HideInInspector]
    public Sprite _SpriteNextDish;

    public BoxCollider2D _BoxCollider;

    public GameObject _FixButton;

    public GameObject mDishFx;

    /// <summary>
    /// Found by child path on the damage marker when it is created, so SetDamageEmoji, EnableEmoji
    /// and the getters need SetDamageAnimation to have run first.
    /// </summary>
    SpriteRenderer sRen_Emoji;
    SpriteRenderer sRen_Emoji_BG;
    SpriteRenderer sRen_Emoji_Base;

    int mEnemySelectedIndex;
    /// <summary>
    /// Written only by SetDamageAnimation; OnSpriteClick ignores taps while it is 0 or less.
    /// </summary>
    private int dishLevel;

    private void Awake() {
   
    }

    private void OnEnable() {
    }

    public void SetFixbuttonPos() {
        // Puts the fix button 2.05 units below the dish sprite's world position and 0.5 lower in
        // z.
        _FixButton.transform.position = _DishSpriteRendere.transform.position + new Vector3(0, -2.05f, -0.5f);
    }

    public void SetInfo(int aIndex, ThemeData aThemeData, int aCurrentLevel) {

        _Index = aIndex;
        _CurrThemeData = aThemeData;


        _DishSpriteRendere.gameObject.SetActive(true);
        // The attack point sits 3 units above the dish's configured local position; for example,
        // DishPos (1, 2, 0) gives (1, 5, 0).
        _AttackPoint.transform.localPosition = new Vector3(_CurrThemeData._RestaurantDishDetail[_Index]._DishPos.x, _CurrThemeData._RestaurantDishDetail[_Index]._DishPos.y + 3, _CurrThemeData._RestaurantDishDetail[_Index]._DishPos.z);

        transform.localScale = new Vector3(_CurrThemeData._RestaurantDishDetail[_Index]._DishScale.x, _CurrThemeData._RestaurantDishDetail[_Index]._DishScale.y, _CurrThemeData._RestaurantDishDetail[_Index]._DishScale.z);
        transform.localPosition = new Vector3(_CurrThemeData._RestaurantDishDetail[_Index]._DishPos.x, _CurrThemeData._RestaurantDishDetail[_Index]._DishPos.y, _CurrThemeData._RestaurantDishDetail[_Index]._DishPos.z);

        // Runs after the transform is placed because it reads the dish sprite's world position.
        SetFixbuttonPos();

        SetSprite(aCurrentLevel);

        _DishSpriteRendere.enabled = true;

         // Passing false keeps the attack point on the enemy screen, unless the dish level turns
         // out to be 0.
         SetDamageAnimation (false);


        // Turns the collider off now and back on after about two frames plus 0.1 s.
        StartCoroutine(SetCollider());
    }

    /// <summary>
    /// Level 0 means no dish: only entry 0 is loaded, as the next sprite, and the shown sprite is
    /// left alone. Level n loads entry n-1 as current and entry n as next. With 3 entries, level 2
    /// loads entries 1 and 2, and level 3 loads entry 2 with no next entry.
    /// </summary>
    void SetSprite(int aCurrentLevel, bool aIsAnimation = false) {
        if (aCurrentLevel == 0) {
            ///When Dish Not Available

            _DishSpriteRendere.gameObject.SetActive(true);

            StartCoroutine(ResourceManager.Instance.GetSprite(_CurrThemeData._FolderPath,
                _CurrThemeData._RestaurantDishDetail[_Index]._DishDetailList[aCurrentLevel]._ImageUrl,
                (s) => {
                    _SpriteNextDish = s;
                }));

            aCurrentLevel = 1;

        }
        else if (aCurrentLevel > 0) {
            ///When Dish Available
            StartCoroutine(ResourceManager.Instance.GetSprite(_CurrThemeData._FolderPath,
                _CurrThemeData._RestaurantDishDetail[_Index]._DishDetailList[aCurrentLevel-1]._ImageUrl,
                (s) => {
                    _SpriteCurrentDish = s;
                    // The sprite is applied in the callback, so it appears only once the load
                    // finishes, not when SetSprite returns.
                    _DishSpriteRendere.sprite = s;
                    if (aIsAnimation) {
                        // The PoppingOut trigger fires only after the new sprite is in place.
                        _Animator.SetTrigger("PoppingOut");
                    }
                    if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.UserRestaurant) {
                    }
                }));

            // Stops the next-level lookup from indexing past the last entry of _DishDetailList.
            if (aCurrentLevel <_CurrThemeData._RestaurantDishDetail[_Index]._DishDetailList.Count) {
                StartCoroutine (ResourceManager.Instance.GetSprite (_CurrThemeData._FolderPath,
                    _CurrThemeData._RestaurantDishDetail[_Index]._DishDetailList[aCurrentLevel]._ImageUrl,
                    (s) => {
                        _SpriteNextDish = s;
                    }));
            } 
            else {
                _SpriteNextDish = _SpriteCurrentDish;
            }

        }
    }


    /// <summary>
    /// Builds the damage marker once, on the first call, and reuses it after that. The damage state
    /// and level are taken from the data source of the current screen: an enemy being attacked, a
    /// leaderboard entry, or the user's own restaurant. aIsUpdate hides the attack point on the
    /// enemy screen.
    /// </summary>
    void SetDamageAnimation(bool aIsUpdate) {
        if(_DamageAnimation == null){
	        // Parented under RestaurantManager's _AttackItems rather than the dish, so its place
	        // is set later from the dish's local position by SetPositionOfAnimation.
	        _DamageAnimation = Instantiate(_PfDamageAnimation, RestaurantManager.Instance._AttackItems.transform);
	        _DamageAnimation.transform.localPosition = Vector3.zero;

	        // The prefab's first child must keep the emoji, background and base renderers as its
	        // children 1, 2 and 3.
	        sRen_Emoji = _DamageAnimation.transform.GetChild(0).GetChild(1).GetComponent<SpriteRenderer>();
	        sRen_Emoji_BG = _DamageAnimation.transform.GetChild(0).GetChild(2).GetComponent<SpriteRenderer>();
	        sRen_Emoji_Base = _DamageAnimation.transform.GetChild(0).GetChild(3).GetComponent<SpriteRenderer>();
	        // The random emoji is picked once, when the marker is created, not on each refresh.
	        SetDamageEmoji();
        }
	
        bool damageBool;
        if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.EnemyAttack)
        {
            _FixButton.SetActive(false);
            if (!ProfileManager.Instance._IsFTUEComplete)
            {
                // Before the first-time flow is done, the first enemy entry is used and damage is
                // always off.
                damageBool = false;
                dishLevel = ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[0].DISH_DEITAILS[_Index].LEVEL;
            }
            else
            {
                // Any nonzero DAMAGE counts as damaged.
                damageBool = (ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[mEnemySelectedIndex].DISH_DEITAILS[_Index].DAMAGE == 0) ? false : true;
                dishLevel = ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[mEnemySelectedIndex].DISH_DEITAILS[_Index].LEVEL;
            }
           
            _AttackPoint.SetActive(!aIsUpdate);
        }
        else if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.LeaderBoardRestaurant)
        {
            Mango.Leaderboard.LBData lBdata = new Mango.Leaderboard.LBData();
            if(Mango.Leaderboard.Instance._CurrentSelectedLBType == Mango.Leaderboard.LBType.Country)
            { 
                lBdata = Mango.Leaderboard.Instance._LBDataCountry[Mango.Leaderboard.Instance._CurrentSelectedRestoIndex];
            }
            else if(Mango.Leaderboard.Instance._CurrentSelectedLBType == Mango.Leaderboard.LBType.Global)
            {
                lBdata = Mango.Leaderboard.Instance._LBDataGlobal[Mango.Leaderboard.Instance._CurrentSelectedRestoIndex];
            }
            else
            {
                // Leaderboard types other than Country and Global are read through GetList.
                lBdata = Mango.Leaderboard.Instance.GetList(Mango.Leaderboard.Instance._CurrentSelectedLBType)[Mango.Leaderboard.Instance._CurrentSelectedRestoIndex];
            }           
            damageBool = (lBdata.DISH_LEVELS[_Index].DAMAGE == 0) ? false : true;
            dishLevel = lBdata.DISH_LEVELS[_Index].LEVEL;
            _AttackPoint.SetActive(false);
            
        }
        else
        {
            damageBool = ProfileManager.Instance._UserProfile._UserScriptData.DishDammaged(_Index);
            dishLevel = ProfileManager.Instance._UserProfile._UserScriptData.DishLevel(_Index);
            // The fix button shows only on the user's own restaurant, and only when the dish is
            // damaged.
            _FixButton.SetActive(damageBool);
            _AttackPoint.SetActive(false);
        }

        _DamageAnimation.SetActive(damageBool);
		EnableEmoji(damageBool);

        // A level-0 dish is hidden when undamaged; when damaged, it shows the theme's zero-level
        // image instead.
        if (dishLevel == 0)
        {
            _AttackPoint.SetActive(false);
            if (!damageBool)
            {
                _DishSpriteRendere.gameObject.SetActive(false);
            }
            else
            {
                StartCoroutine(ResourceManager.Instance.GetSprite(_CurrThemeData._FolderPath,
                     _CurrThemeData._ZeroLevelDishDetail._ImageUrl ,
                    (s) => {
                        _DishSpriteRendere.sprite = s;
                    }));
            }
            ShowHideFxOnDish(false);
        }
        else
        {
            _DishSpriteRendere.gameObject.SetActive(true);
            // The dish effect is shown only on an undamaged dish that has a level.
            ShowHideFxOnDish(!damageBool);
        }

        if (damageBool)
        {
            SetDamgeDishColor();
            int levelDish = 0;
            // The offset level is the shown restaurant's own dish level, read above with the damage
            // state: the enemy's, the leaderboard player's or the user's.
            if(ProfileManager.Instance.pScreenType != ProfileManager.ScreenType.EnemyAttack)
            {
                levelDish = dishLevel;

            }
            else
            {
                levelDish = dishLevel;
            }

                if (levelDish > 0)
                {
                    // Moves the damage marker held by RestaurantManager's _DishDetails entry at
                    // this _Index, offset by the attack effect position of level entry
                    // levelDish-1.
                    SetPositionOfAnimation(RestaurantManager.Instance._DishDetails[_Index]._DamageAnimation.transform,
                    _CurrThemeData._RestaurantDishDetail[_Index]._DishDetailList[levelDish - 1]._AttackEffectPos);
                }
                else
                {
                // At level 0 there is no level entry to read, so the marker goes to the dish's own
                // x and y with no offset.
                SetPositionOfAnimation(RestaurantManager.Instance._DishDetails[_Index]._DamageAnimation.transform,0,0);
            }

        }
        else
        {
            SetNoramlDishColor();
        }

    }



    public void SetDamageEmoji()
    {
        // Random.Range with ints excludes the upper bound, so a list of 4 gives indices 0 to 3; an
        // empty list makes the index out of range.
        sRen_Emoji.sprite = RestaurantManager.Instance.sprites_Emojis[UnityEngine.Random.Range(0, RestaurantManager.Instance.sprites_Emojis.Count)];
        sRen_Emoji_BG.sprite = RestaurantManager.Instance.sprites_Emoji_BGs[UnityEngine.Random.Range(0, RestaurantManager.Instance.sprites_Emoji_BGs.Count)];
    }

    public void SetDamageEmoji(Sprite emoji, Sprite emoji_BG)
    {
        // Lets a caller set given sprites instead of random ones, for instance values read through
        // GetDamageEmoji and GetDamageEmojiBG.
        sRen_Emoji.sprite = emoji;
        sRen_Emoji_BG.sprite = emoji_BG;
    }

    public SpriteRenderer GetDamageEmoji()
    {
        return sRen_Emoji;
    }

    public SpriteRenderer GetDamageEmojiBG()
    {
        return sRen_Emoji_BG;
    }

    public void EnableEmoji(bool enabled)
    {
        sRen_Emoji.enabled = enabled;
        sRen_Emoji_BG.enabled = enabled;
        // The base renderer is switched together with the emoji and its background.
        sRen_Emoji_Base.enabled = enabled;
    }

    /// <summary>
    /// The damage state is refreshed once _Index, the theme data and the dish's place are set, so
    /// the damage pass uses the new values.
    /// </summary>
    public void UpdateInfo(int aIndex, ThemeData aThemeData, int aCurrentLevel, bool bSetDamageAnimation = true) {
        _Index = aIndex;
        _CurrThemeData = aThemeData;

        // Activates the object in case it was hidden, for example by a level-0 undamaged pass.
        gameObject.SetActive(true);
        transform.localScale = new Vector3(_CurrThemeData._RestaurantDishDetail[_Index]._DishScale.x, _CurrThemeData._RestaurantDishDetail[_Index]._DishScale.y, _CurrThemeData._RestaurantDishDetail[_Index]._DishScale.z);
        transform.localPosition = new Vector3(_CurrThemeData._RestaurantDishDetail[_Index]._DishPos.x, _CurrThemeData._RestaurantDishDetail[_Index]._DishPos.y, _CurrThemeData._RestaurantDishDetail[_Index]._DishPos.z);

        if(bSetDamageAnimation)
            SetDamageAnimation(true);

        SetSprite(aCurrentLevel);
    }

    /// <summary>
    /// Tap handler for the dish sprite; it does nothing on other screens, during a forced
    /// first-time flow on the user's restaurant, while sprite touch is off, or when the dish has no
    /// level.
    /// </summary>
    public void OnSpriteClick(LeanFinger finger) {

        if (!ProfileManager.Instance._IsFTUEComplete &&
            FTUEManager.Instance.IsForcedFTUE() &&
            ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.UserRestaurant) {
            return;
        }

        if (!GameKeys.SpriteTouchable || dishLevel <= 0) {
            return;
        }
        // Deselects and turns sprite touch off before the attack or upgrade work starts.
        _Buttonprite.Deselect ();
        RestaurantManager.Instance.SetSpriteTouch(false);

        if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.EnemyAttack) {
            // An enemy ID longer than 3 characters is first checked through
            // GSHelper.GetFriendsToAttack against the stored DISH_STATUS. A changed status shows a
            // popup and rebuilds the restaurant instead of attacking. Shorter IDs attack at once.
            if (ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[0].ID.Length > 3) {
                GSHelper.Instance.GetFriendsToAttack (ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[0].ID,
                    ProfileManager.Instance._UserProfile._UserScriptData._EnemiesAttackData[0].DISH_STATUS, (isStatusChange) => {
                    if (isStatusChange) {
                        Debug.Log ("Status Change");
                        PopupManager.Instance.ShowPopup ("GenericPopup", I2Utility.Instance.GetTermValue ("TITLE_DISH_STATUS_INFO"), I2Utility.Instance.GetTermValue ("DES_DISH_STATUS"), (int aResult) => {
                            RestaurantManager.Instance.BuildRestaurent ();
                            PopupManager.Instance.Hide (true);

                        }, true);

                    } else {
                        // Unchanged status: records the tapped dish, hides the dish points and
                        // buttons, and runs the attack coroutine for this _Index.
                        UpgradeManager._DamageTapped (_Index);
                        RestaurantManager.Instance._DishPoints.SetActive(false);
                        RestaurantManager.Instance.ToggleDishButtons(false);
                        StartCoroutine(RestaurantManager.Instance._UpgradeManager.Attack(_Index));
                    }
                });
            }
            else {
                RestaurantManager.Instance.SetSpriteTouch(false);
                UpgradeManager._DamageTapped (_Index);
                RestaurantManager.Instance._DishPoints.SetActive(false);
                RestaurantManager.Instance.ToggleDishButtons(false);
                StartCoroutine(RestaurantManager.Instance._UpgradeManager.Attack(_Index));

            }
        }
        else if(ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.UserRestaurant)
        {
            UiResaurant aUiResaurant = FindObjectOfType<UiResaurant>();
            // On the user's own restaurant, a tap opens the Upgrade screen.
            aUiResaurant.ShowScreen("Upgrade");
        }
    }

    IEnumerator SetCollider() {
        _BoxCollider.enabled = false;

        // Waits for the end of the frame, then 0.1 s, then another end of frame, before the
        // collider takes taps again.
        yield return new WaitForEndOfFrame();

        yield return new WaitForSeconds(0.1f);
        yield return new WaitForEndOfFrame();

        _BoxCollider.enabled = true;
    }

    public void SetPositionOfAnimation(Transform aTransform, Vector3 aOffset) {
        // Adds the offset to this dish's local position and writes it as the target's local
        // position; for example, dish (1, 2, 0) with offset (0.5, 1, 0) gives (1.5, 3, 0). The
        // target is also activated.
        aTransform.localPosition = new Vector3(transform.localPosition.x + aOffset.x, transform.localPosition.y + aOffset.y, transform.localPosition.z + aOffset.z);
        aTransform.gameObject.SetActive(true);
    }

    public void SetPositionOfAnimation(Transform aTransform, float aPosX = 0, float aPosY = 0) {
        // Same as the Vector3 overload, but keeps the dish's z unchanged.
        aTransform.localPosition = new Vector3(transform.localPosition.x + aPosX, transform.localPosition.y + aPosY, transform.localPosition.z);
        aTransform.gameObject.SetActive(true);
    }

    public void SetDamgeDishColor() {
        // SetDamageAnimation picks this or SetNoramlDishColor according to the damage state.
        _DishSpriteRendere.color = GetDamgeDishColor();
    }

    public void SetNoramlDishColor() {
        _DishSpriteRendere.color = new Color(255, 255, 255, 1);
    }





    public Color GetDamgeDishColor() {
        return new Color(255, 255, 255, 1);
    }

    public Color GetNoramlDishColor() {
        return new Color(255, 255, 255, 1);
    }

    public void SetFxOnDish(GameObject go)
    {
        // Only the first prefab passed is instantiated, parented to the dish at zero local offset.
        // Later calls ignore go and just show the existing effect.
        if(mDishFx == null)
        {
            mDishFx = Instantiate(go);
            mDishFx.transform.SetParent(this.transform);
            mDishFx.transform.localPosition = Vector3.zero;
            mDishFx.SetActive(true);
        }
        else
        {
            ShowHideFxOnDish(true);
        }
        
    }

    public void ShowHideFxOnDish(bool aShow)
    {
        // Does nothing until SetFxOnDish has created the effect.
        if(mDishFx != null)
        {
            if (aShow)
            {
                mDishFx.SetActive(true);
            }
            else
            {
                mDishFx.SetActive(false);
            }
        }
    }
}
