/*
 * Runs the enemy raid screen inside the gameplay screen. Each time it is enabled, it fills a raid
 * top bar from the first bot raid entry, hides the main top bar, asks Raider for a new raid with
 * three chances, and creates the four raid card objects and the monkey once. LoadBG then clears
 * the raid theme data, waits for fresh data and loads the background. After that it calls
 * SetupRaidCards, which gives each card a dish whose sprite arrives later through a load callback.
 * Card buttons are switched off on a click and back on when a raid animation finishes, and closing
 * hides the return to the slot machine behind the cloud animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using GameSparks.Core;

public class UiEnemyRaid : UIScreen
{
	private UiGameplay mRefGame;
	public SpriteRenderer _BG;
	private ThemeData mTempThemeData;
	public GameObject _2DRaidItems;
	
	public Transform _ParentCounter;
	public Transform _ParentCounter2;
	public Transform _ParentJar;
	public Transform _ParentBillBook;
	
	public Transform _ParentRaidMonkey;
	
	public RaidMonkeyAnimator _PfRaidMonkey;
	public RaidCardAnimation _PfJar;
	
	public RaidMonkeyAnimator mRaidMonkeyAnimator;
	private RaidCardAnimation mRaidJarAnimator;
	private RaidCardAnimation mRaidBillBookAnimator;
	private RaidCardAnimation mRaidCounterAnimator;
	private RaidCardAnimation mRaidCounter2Animator;
	
	public RaidDetails[] _ArrayRaidDetails;
	public Sprite[] sCard_DishBG;
	
	
	private List<SpriteRenderer> mListCustomImg = new List<SpriteRenderer>();
	bool IsRaidItemsCreated;
	
	public static UnityAction _RaidingAnimationExitEvent;
	public static UnityAction _RaidingAnimationMidwayEvent;
	public static UnityAction _RaidingMonkeyAnimationExitEvent;
	
	public GameObject _PfCoinEffect;
	
	public EnemyRaidTopBar _RaidTopBar;
	
	public GameObject _PfMonkeyPopUp;
	
	
	#region MONOBEHAVIOUR_METHODS
	protected override void Awake()
	{
		// Falls back to the nearest UiGameplay above this object when no parent was assigned; the
		// cast at the end of Awake needs the parent to be a UiGameplay.
		if (_Parent == null) 
		{
			_Parent = GetComponentInParent<UiGameplay>();
		}
		
		Init("ENEMYRAID", false, true, _Parent);
		_Parent.AddScreen(this);
		base.Awake();

		mRefGame = (UiGameplay)_Parent;
	}
	
	private void Start() 
	{
		// Replaces the prefab reference with a hidden instance under the raid items, so later
		// calls act on that instance.
		_PfCoinEffect = GameObject.Instantiate(_PfCoinEffect, _2DRaidItems.transform);
		_PfCoinEffect.SetActive(false);
	}
	
	
	void ResultAttackSelectionPopup(int aResult)
	{
		
	}
	
	private void OnEnable()
	{
		LeanTween.moveLocal(_RaidTopBar.gameObject, new Vector3(0, 0, 0), 0.4f);
		_RaidTopBar.gameObject.SetActive(true);
		// The bar shows the raid's total coins scaled by its multiplier: for example, 500 coins
		// with multiplier 3 shows 1500.
		int multiplier = ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].MULTIPLIER;
		_RaidTopBar.SetInfo(ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].NAME, ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].TOTAL_RAID_COIN_COUNT * multiplier, ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].DP);
		// Goes through the static action that UiGameplay subscribes while it is enabled.
		UiGameplay._ShowTopBar(false);
		
		if (_PfCoinEffect != null)
		{
			_PfCoinEffect.SetActive(false);
		}
		
		Raider.Instance.GenerateRaid();
		// Chances are reset after the raid is generated and before the chance images are drawn, so
		// the images show the full three.
		Raider.Instance._ChancesRemaining = 3;
		Raider.Instance.ShowChanceImages(Raider.Instance._ChancesRemaining);
		// The flag stops the card and monkey objects from being created again on later enables.
		// The four details are tied to the counter, second counter, jar and bill book animators,
		// in that order.
		if (!IsRaidItemsCreated)
		{
			mRaidJarAnimator = GameObject.Instantiate(_PfJar, _ParentJar);
			mRaidBillBookAnimator = GameObject.Instantiate(_PfJar, _ParentBillBook);
			mRaidCounterAnimator = GameObject.Instantiate(_PfJar, _ParentCounter);
			mRaidCounter2Animator = GameObject.Instantiate(_PfJar, _ParentCounter2);
			
			mRaidMonkeyAnimator = GameObject.Instantiate(_PfRaidMonkey, _ParentRaidMonkey);
			mRaidMonkeyAnimator.gameObject.SetActive(false);
			IsRaidItemsCreated = true;
			
			_ArrayRaidDetails[0]._Animator = mRaidCounterAnimator._AnimatorRaidCard;
			_ArrayRaidDetails[1]._Animator = mRaidCounter2Animator._AnimatorRaidCard;
			_ArrayRaidDetails[2]._Animator = mRaidJarAnimator._AnimatorRaidCard;
			_ArrayRaidDetails[3]._Animator = mRaidBillBookAnimator._AnimatorRaidCard;
		}
		// Started only after the animators are assigned, because LoadBG triggers Idle on every
		// card.
		StartCoroutine(LoadBG());
	}
	
	private void SetupRaidCards()
	{
		// Random.Range with ints excludes the upper bound, so the start index runs from 1 to
		// sCard_DishBG.Length - 1 and index 0 is never picked.
		int dishDetailIndex = UnityEngine.Random.Range(1, sCard_DishBG.Length);
		string dishName = string.Empty;
		Sprite dishSprite = null;
		for (int i = 0; i < _ArrayRaidDetails.Length; i++)
		{
			dishSprite = GetDishDetails(dishDetailIndex, i, out dishName);
			_ArrayRaidDetails[i].Init(sCard_DishBG[dishDetailIndex], dishName, dishSprite);
			
			// Indices wrap from the card count back to 1. With four cards and a start of 3, the
			// cards get 3, 4, 1 and 2. Because the index can reach the card count, sCard_DishBG
			// and the theme's dish list need more entries than there are cards.
			dishDetailIndex++;
			if (dishDetailIndex > _ArrayRaidDetails.Length) 
			{
				dishDetailIndex = 1;
			}	
		}
	}
	
	/// <summary>
	/// Uses the last entry of the dish's detail list, so that list must not be empty. The sprite is
	/// set inside the load callback, on card aCardIndex too, so a sprite that loads after this
	/// returns still reaches the card.
	/// </summary>
	private Sprite GetDishDetails(int aIndex, int aCardIndex, out string sDishName)
	{
		Sprite sDishSprite = null;
		int detailCount = ProfileManager.Instance._RaidThemeData._RestaurantDishDetail[aIndex]._DishDetailList.Count;
		sDishName = ProfileManager.Instance._RaidThemeData._RestaurantDishDetail[aIndex]._DishName;
		string imgUrlToFetch = ProfileManager.Instance._RaidThemeData._RestaurantDishDetail[aIndex]._DishDetailList[detailCount - 1]._ImageUrl;
		StartCoroutine(ResourceManager.Instance.GetSprite(mTempThemeData._FolderPath, imgUrlToFetch, delegate(Sprite s)
		{
			sDishSprite = s;
			_ArrayRaidDetails[aCardIndex]._Animator.GetComponent<RaidCardAnimation>().sren_RaidCard_Dish.sprite = s;
		}
		));
		return sDishSprite;
	}
	
	private void OnDisable()
	{
		
	}
	
	public override void CloseScreen()
	{
		// Closing is deferred to ShowSlotScreen so that the camera move happens behind the clouds.
		StartCoroutine(ShowSlotScreen());
	}
	
	IEnumerator ShowSlotScreen()
	{
		mRefGame._RefAnimationClouds.gameObject.SetActive(true);
		// Waits out the cloud animation before hiding the monkey and moving the camera, so the
		// change stays covered.
		yield return new WaitForSeconds(mRefGame._RefAnimationClouds._TimeForAnimation);
		mRaidMonkeyAnimator.gameObject.SetActive(false);
		yield return new WaitForEndOfFrame();
		mRefGame._CameraController.MoveCamera(ProfileManager.ScreenType.SlotMachine);
		// The base close runs last, after the camera has been sent to the slot machine.
		base.CloseScreen();
	}
	#endregion
	
	#region CUTSOME_IMAGES_LOGIC
	private IEnumerator LoadBG()
	{
		for (int i = 0; i < _ArrayRaidDetails.Length; i++)
		{
			_ArrayRaidDetails[i]._Animator.SetTrigger("Idle");
		}
		// Clearing the theme data first makes the wait below hold until AssignEnemyThemeData
		// supplies data for the current bot level, instead of passing at once on the previous
		// raid's data.
		ProfileManager.Instance._RaidThemeData = null;
		ProfileManager.Instance.AssignEnemyThemeData(ProfileManager.ScreenType.EnemyRaid, ProfileManager.Instance._UserProfile._UserScriptData._BotRaidDetails[0].LEVEL);
		yield return new WaitUntil( () => ProfileManager.Instance._RaidThemeData != null );
		// Kept so that the card sprite loads use this theme's folder path.
		mTempThemeData = ProfileManager.Instance._RaidThemeData;
		StartCoroutine(ResourceManager.Instance.GetSprite(mTempThemeData._FolderPath, mTempThemeData._BgImageUrl, delegate(Sprite t)
		{
			_BG.sprite = t;
		}
		));
		
		// Runs only once the theme data exists, because card setup reads the dish list from it.
		SetupRaidCards();
	}
	
	/// <summary>
	/// Grows the renderer pool to the number of custom images in the current theme and hides any
	/// surplus. Existing renderers are reused and never destroyed.
	/// </summary>
	private void InstantiateCustomImages()
	{
		int imgListCount = ProfileManager.Instance._CurrThemeData._ListRestoCustomImgaes.Count;
		for (int i = mListCustomImg.Count; i < imgListCount; i++)
		{
			GameObject customImgObject = new GameObject();
			SpriteRenderer customImg = customImgObject.GetOrAddComponent<SpriteRenderer>();
			customImg.transform.SetParent(_2DRaidItems.transform);
			mListCustomImg.Add(customImg);
		}
		
		if (mListCustomImg.Count > imgListCount)
		{
			for (int i = imgListCount; i < mListCustomImg.Count; i++)
			{
				mListCustomImg[i].gameObject.SetActive(false);
			}
		}
		
		StartCoroutine(SetInfoCustomImages());
	}
	
	IEnumerator SetInfoCustomImages()
	{
		// Images load one at a time, because each branch waits for its sprite before the loop
		// moves on. This also matters because the callbacks capture the loop variable i, which is
		// one shared variable in a for loop; the wait keeps i pointing at the image its callback
		// belongs to.
		for (int i = 0; i < ProfileManager.Instance._CurrThemeData._ListRestoCustomImgaes.Count; i++)
		{
			// An image is shown only if it is marked for the current screen type, restaurant or
			// raid; any other image is hidden.
			if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.UserRestaurant && ProfileManager.Instance._CurrThemeData._ListRestoCustomImgaes[i]._RestoCustomImgExistInResto) 
			{
				bool isSpritLoad = false;
				StartCoroutine(ResourceManager.Instance.GetSprite(ProfileManager.Instance._CurrThemeData._FolderPath
				, ProfileManager.Instance._CurrThemeData._ListRestoCustomImgaes[i]._RestoCustomImgURL, delegate(Sprite s)
				{
					mListCustomImg[i].sprite = s;
					mListCustomImg[i].transform.localPosition = ProfileManager.Instance._CurrThemeData._ListRestoCustomImgaes[i]._RestoCustomImgPosition;
					mListCustomImg[i].transform.localScale = ProfileManager.Instance._CurrThemeData._ListRestoCustomImgaes[i]._RestoCustomImgScale;
					mListCustomImg[i].sortingLayerName = ProfileManager.Instance._CurrThemeData._ListRestoCustomImgaes[i]._RestoCustomImgLayerName;
					mListCustomImg[i].sortingOrder = ProfileManager.Instance._CurrThemeData._ListRestoCustomImgaes[i]._RestoCustomImgLayerOrder;
					mListCustomImg[i].transform.gameObject.SetActive(true);
					isSpritLoad = true;
				}
				));
				
				yield return new WaitUntil(() => isSpritLoad == true);
			}
			else if (ProfileManager.Instance.pScreenType == ProfileManager.ScreenType.EnemyRaid && ProfileManager.Instance._CurrThemeData._ListRestoCustomImgaes[i]._RestoCustomImgExistInRaid) 
			{
				bool isSpritLoad = false;
				StartCoroutine(ResourceManager.Instance.GetSprite(ProfileManager.Instance._CurrThemeData._FolderPath
				, ProfileManager.Instance._CurrThemeData._ListRestoCustomImgaes[i]._RestoCustomImgURL, delegate(Sprite s)
				{
					mListCustomImg[i].sprite = s;
					mListCustomImg[i].transform.localPosition = ProfileManager.Instance._CurrThemeData._ListRestoCustomImgaes[i]._RestoCustomImgPosition;
					mListCustomImg[i].transform.localScale = ProfileManager.Instance._CurrThemeData._ListRestoCustomImgaes[i]._RestoCustomImgScale;
					mListCustomImg[i].sortingLayerName = ProfileManager.Instance._CurrThemeData._ListRestoCustomImgaes[i]._RestoCustomImgLayerName;
					mListCustomImg[i].sortingOrder = ProfileManager.Instance._CurrThemeData._ListRestoCustomImgaes[i]._RestoCustomImgLayerOrder;
					mListCustomImg[i].gameObject.SetActive(true);
					isSpritLoad = true;
				}
				));
				
				yield return new WaitUntil(() => isSpritLoad == true);
			}
			else 
			{
				mListCustomImg[i].gameObject.SetActive(false);
			}

		}
	}
	#endregion
	
	#region RAID_CARDS_LOGIC
	/// <summary>
	/// Locks every card's raid button while a card is being raided.
	/// </summary>
	public void OnSpriteClicked()
	{
		for (int i = 0; i < _ArrayRaidDetails.Length; i++)
		{
			_ArrayRaidDetails[i].ToggleRaidButton(false);
		}
	}
	
	public void OnRaidAnimationComplete()
	{
		for (int i = 0; i < _ArrayRaidDetails.Length; i++)
		{
			// A button comes back only for a card not yet raided, and only when no pet chance is
			// pending and more than one chance is left.
			if (!_ArrayRaidDetails[i]._IsRaided && !Raider.Instance.IsRaidPetChance() && Raider.Instance._ChancesRemaining > 1)
			{
				_ArrayRaidDetails[i].ToggleRaidButton(true);
			}
		}
	}
	
	public IEnumerator PlayRaidPetAnimation(int iCardIndex)
	{
		// Moves the monkey to the card and waits until it reports touching the card before running
		// the card's click, so the raid starts on contact.
		mRaidMonkeyAnimator.PlayMonkeyAnimation(_ArrayRaidDetails[iCardIndex].transform.position, _ArrayRaidDetails[iCardIndex]._ScaleMonkey);
		yield return new WaitUntil(() => mRaidMonkeyAnimator.bFingerTouchedCard == true);
		_ArrayRaidDetails[iCardIndex].OnSpriteClick();
	}
	
	#endregion
}
