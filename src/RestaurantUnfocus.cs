/*
 * Leaving this state re-enables the restaurant's touch collider.
 */
using UnityEngine;

public class RestaurantUnfocus : RestaurantState
{
	public override void OnExit()
	{
		base.OnExit();

		mRestaurant._TouchCollider.enabled = true;
	}


}
