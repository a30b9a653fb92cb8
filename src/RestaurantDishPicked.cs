using UnityEngine;

public class RestaurantDishPicked : RestaurantState
{
	public override void OnEnter()
	{
		base.OnEnter();

		// Entering without a picked dish sends the machine straight to the exit state.
		if(mRestaurant.mDishPicked == null)
		{
			Debug.LogError(name + " going to dish picked state without any dish assigned");
			mRestaurant.RequestState(_ExitTo);
			return;
		}

		// The picked dish goes on the first empty slot of the belt, which feeds the cooking table.
		ConveyorBeltSlot lSlot = mRestaurant._ConveyorBelt.GetEmptySlot();
		if(lSlot != null)
		{
			lSlot.SetDish(mRestaurant.mDishPicked, true);
		}
		mRestaurant.RequestState(_ExitTo);
	}
}
