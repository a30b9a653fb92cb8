/*
 * A restaurant state that adds nothing to RestaurantState.
 */
using UnityEngine;

public class RestaurantIdle : RestaurantState
{

}
