/*
 * Runs a one-dish cooking cycle. SetDishForCooking copies a dish's sprite and cooking time and
 * switches to Cooking. Update then calls UpdateTimer every frame in both states: it counts down
 * and shows the remaining time, and once time runs out it moves the dish onto the first empty slot
 * of the parent Restaurant's ready table. If no slot is free, the dish is kept and the hand-off is
 * retried each frame. Start must run before a dish is set, because SetState uses the Animator it
 * fetches.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CookingTable : MonoBehaviour
{
    public Image _DishImage;
    public RectTransform mDishOffsetImageRect;
    public Text _Timer;

    private ReadyTableSlot mReadySlot;
    private Restaurant mRestaurant;
    private float mTimeRemaining;
    private Animator mAnimator;
    private CookingTableState mState;
    private MenuDish mDish;

    private enum CookingTableState
    {
        Idle,
        Cooking
    }

    private void SetState(CookingTableState state)
    {

        switch(mState)
        {
            case CookingTableState.Cooking:
            {
                break;
            }
            case CookingTableState.Idle:
            default:
            {
                break;
            }
        }

        switch(state)
        {
            case CookingTableState.Cooking:
            {
                // Returning here leaves mState unchanged, so the table stays in its previous
                // state.
                if(mDish == null)
                {
                    Debug.LogError(name + " cooking table needs mDish needs to be set before setting cooking state.");
                    return;
                }

                
                mAnimator.SetBool("Cooking",true);
                break;
            }
            case CookingTableState.Idle:
            default:
            {
                mAnimator.SetBool("Cooking",false);
                break;
            }
        }

        mState = state;
    }

    private void UpdateTimer()
    {
        // While counting down, the timer text also fades in at 3 alpha per second, so it goes from
        // transparent to opaque in about a third of a second.
        if(mTimeRemaining > 0.0f)
        {
            mTimeRemaining -= Time.deltaTime;

            Color col = _Timer.color;

            col.a += Time.deltaTime * 3.0f;
            col.a = Mathf.Clamp01(col.a);

            _Timer.color = col;

            TimeSpan timeSpan = TimeSpan.FromSeconds(mTimeRemaining);

            // The largest unit over its threshold picks the format; for example 3725 seconds is
            // above 3600, so it shows "1h 2m 5s".
            if(mTimeRemaining > (60 * 60 * 24))
            {
                _Timer.text = timeSpan.Days +"d "+timeSpan.Hours +"h "+ timeSpan.Minutes +"m";
            }
            else
            {
                if(mTimeRemaining > 60 * 60 )
                {
                    _Timer.text = timeSpan.Hours +"h "+ timeSpan.Minutes +"m "+ timeSpan.Seconds + "s";
                }
                else
                {
                    if(mTimeRemaining > 60)
                    {
                        _Timer.text = timeSpan.Minutes +"m "+ timeSpan.Seconds + "s";
                    }
                    else
                    {
                        // Under a minute only whole seconds show; 59.7 seconds displays as "59s".
                        _Timer.text = timeSpan.Seconds + "s";
                    }
                }
                    
            }
            
        }
        else
        {
            // With no dish held, the finished timer fades out and reads "0s".
            if(mDish == null)
            {
                Color col = _Timer.color;

                col.a -= Time.deltaTime * 3.0f;
                col.a = Mathf.Clamp01(col.a);

                _Timer.color = col;
                _Timer.text = "0s";
                return;
            }

            mReadySlot = mRestaurant._ReadyTable.GetEmptySlot();

            if(mReadySlot == null)
            {
                // mDish is kept, so the next frame tries again until a slot frees up.
                _Timer.text = "No slots available";
                return;
            }


            mReadySlot.SetDish(mDish);
            // Clearing mDish before going Idle stops the same dish from being handed to a second
            // slot on the next frame.
            mDish = null;

            SetState(CookingTableState.Idle);
        }
    }

    public bool IsIdle()
    {
        return mState == CookingTableState.Idle;
    }

    public void SetDishForCooking(MenuDish dish)
    {

        mDish = dish;

        if(mDish == null)
        {
            Debug.LogError(name + " null dish passed for cooking on animated cooking table.");
            // mDish has already been set to null, and the state is left unchanged.
            return;
        }

        _DishImage.sprite = dish._DishImage.sprite;

        // A cooking time of zero or less skips the countdown, and the next Update hands the dish
        // straight to a ready slot.
        mTimeRemaining = mDish._CookingTime;
        SetState(CookingTableState.Cooking);
    }

    // Use this for initialization
    void Start()
    {
        mRestaurant = GetComponentInParent<Restaurant>();
        mAnimator = GetComponent<Animator>();
    }


    // Update is called once per frame
    void Update()
    {
        switch(mState)
        {
            case CookingTableState.Cooking:
            {

                UpdateTimer();
                // While cooking, the dish image eases toward opaque white at a rate of 3 per
                // second.
                _DishImage.color = Color.Lerp(_DishImage.color,Color.white,Time.deltaTime * 3.0f);

                break;
            }
            case CookingTableState.Idle:
            default:
            {
                UpdateTimer();
                Color col = new Color(1.0f,1.0f,1.0f,0.0f);

                // While idle, the dish image eases toward fully transparent at the same rate.
                _DishImage.color = Color.Lerp(_DishImage.color,col,Time.deltaTime * 3.0f);
                break;
            }
        }
    }
}
