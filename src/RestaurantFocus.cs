/*
 * Entering this state disables the restaurant's touch collider.
 */
using UnityEngine;

public class RestaurantFocus : RestaurantState
{

	public override void OnEnter()
	{
		base.OnEnter();

		mRestaurant._TouchCollider.enabled = false;
	}
}
