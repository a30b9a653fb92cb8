/*
 * On entry, checks that the food camera is set. DishSelected stores the chosen dish on the
 * restaurant and requests the DishPicked state.
 */
using UnityEngine;

public class RestaurantFocused : RestaurantState
{
	public Camera _FoodCamera;

	public override void OnEnter()
	{
		base.OnEnter();

		if(_FoodCamera == null)
		{
			Debug.LogError(name + " restaurant focused state camera not set. Dishes wont be picked");
            return;
		}
	}

	public override void OnExit()
	{
		base.OnExit();
	}

	public void DishSelected(MenuDish dish)
	{
		print(dish.name);
		mRestaurant.mDishPicked = dish;
		mRestaurant.RequestState("DishPicked");
	}
}
