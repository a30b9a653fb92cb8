/*
 * Home screen that registers itself each time it is enabled and hides the restaurant theme when a
 * RestaurantManager exists. Its loaders switch to the Gameplay scene additively in restaurant,
 * attack or raid mode.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UiHomeScreen : UIScreen 
{
	#region MONOBEHAVIOUR_METHODS
	void OnEnable ()
	{
		Init("HomeScreen", true, false);		
		AddScreen(this);
		// This is a plain assignment, so LoadGame replaces any handler set earlier.
		SwitchImages.LoadingFinished = LoadGame;
		
		if (RestaurantManager.Instance != null)
		{
			RestaurantManager.Instance._2DUiTheme.SetActive(false);
		}
		
	}
	#endregion
	#region BUTTON_CLICK_EVENT_CALLBACKS
	public void LoadGame()
	{
		// Each loader sets the screen type before the scene switch, so the mode is already in
		// place when the switch starts.
		ProfileManager.Instance.pScreenType = ProfileManager.ScreenType.UserRestaurant;
		SceneMainController.pInstance.SwitchScene("Gameplay",true,LoadSceneMode.Additive);		
	}

	public void LoadEnemyAttack()
	{
		ProfileManager.Instance.pScreenType = ProfileManager.ScreenType.EnemyAttack;
		SceneMainController.pInstance.SwitchScene("Gameplay",true,LoadSceneMode.Additive);
	}
	
	public void LoadEnemyRaid()
	{
		ProfileManager.Instance.pScreenType = ProfileManager.ScreenType.EnemyRaid;
		SceneMainController.pInstance.SwitchScene("Gameplay",true,LoadSceneMode.Additive);	
	}
	#endregion
}
