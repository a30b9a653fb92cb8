/*
 * Base for restaurant states: Awake casts the owning machine to Restaurant for subclasses.
 */
using UnityEngine;

public class RestaurantState : State
{

    protected Restaurant mRestaurant;

    public override void Awake()
    {
        base.Awake();

        mRestaurant = (Restaurant)mMachine;
    }
}
