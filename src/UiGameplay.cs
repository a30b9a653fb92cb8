/*
 * Root gameplay screen: it registers itself, hides the cloud transition at start, and lets other
 * screens show or hide its top bar through a static action.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using GameSparks.Core;

public class UiGameplay : UIScreen {

	public UiTopBar _TopBar;
	public CameraController _CameraController;
	public GameObject _CurrentCanvas;
	public UiMenu _RefMenu;
	public static UnityAction<bool> _ShowTopBar;
	public AnimationClouds _RefAnimationClouds;
	
	#region MONOBEHAVIOUR_METHODS
	protected override void Awake() {
		Init("Gameplay", true, false);
		AddScreen(this);
		base.Awake();
		_RefAnimationClouds.gameObject.SetActive(false);
	}

	private void Start() {
		
	}

	void OnEnable()
	{
		// Subscribed only while enabled and removed in OnDisable, so the static action never calls
		// a disabled screen's handler.
		_ShowTopBar += ShowTopBar;
	}
	
	private void OnDisable()
	{
		_ShowTopBar -= ShowTopBar;
	}
	
	void ShowTopBar(bool aShow)
	{
		_TopBar.gameObject.SetActive(aShow);	
	}
	#endregion
}
