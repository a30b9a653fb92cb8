/*
 * Shows the player's selected pet in a slot. On each enable it walks the profile's pet data, shows
 * the object of the pet whose SELECTED is 1 and hides the others. It also sets that pet's animator
 * state and subscribes to that type's idle-loop event; with no selected pet, a gift box is shown
 * instead. When the idle loop ends and the profile no longer reports the pet as active, the pet is
 * sent to its inactive pose. OnDisable unsubscribes using the stored mSelectedPet.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


public class UiPetOnSlot : MonoBehaviour
{
    public Transform _ParentPet;
    public Transform _ParentBasket;

    public GameObject _PfPetGiftbox;
    public GameObject _PfPetRaid;
    public GameObject _PfPetAttack;
    public GameObject _PfPetShield;

    public Sprite _petActiveBG;
    public Sprite _petInactiveBG;


    /// <summary>
    /// Each animator is looked up once, on the first enable that sees its pet type, and then
    /// cached.
    /// </summary>
    Animator mAnimatorPetRaid;
    Animator mAnimatorPetAttack;
    Animator mAnimatorPetShield;


    GameObject mPetGiftbox;

    /// <summary>
    /// Set again on every enable, and cleared when a selected pet is found.
    /// </summary>
    bool IsPetgift = true;

    public PetType mSelectedPet = PetType.None;

    /// <summary>
    /// Animator of the selected pet; both trigger helpers do nothing while it is null.
    /// </summary>
    Animator mActivePetAnimator;

    RaidPetAnimEventHandler mRaidPetAnimEventHandler;

    void OnEnable()
    {
        PetDetails[] PetData = ProfileManager.Instance._UserProfile._UserScriptData._PetData;
        IsPetgift = true;
        for(int x = 0; x < PetData.Length; x++)
        {
            // TYPE holds the upper-cased enum name, for example "ATTACK", and entries matching no
            // type are skipped.
            if(PetData[x].TYPE == PetType.Attack.ToString().ToUpperInvariant())
            {
                if(null == mAnimatorPetAttack)
                {
                    mAnimatorPetAttack = _PfPetAttack.GetComponentInChildren<Animator>();
                }
                // Attack and Shield wake through the PetSleep bool and the PetIsActive trigger; an
                // inactive one gets no trigger here.
                if(PetData[x].SELECTED == 1)
                {
                    IsPetgift = false;
                    _PfPetAttack.SetActive(true);
                    if(PetData[x].IsActivate)
                    {
                        mAnimatorPetAttack.SetBool("PetSleep", false);
                        mAnimatorPetAttack.SetTrigger("PetIsActive");
                    }
                    mSelectedPet = PetType.Attack;
                    AttackPetAnimatorEvent._ExitIdleLoopEvent += ExitIdleLoopEvent;
                    mActivePetAnimator  = mAnimatorPetAttack;
                }
                else
                {
                    _PfPetAttack.SetActive(false);
                }
            }
            else if(PetData[x].TYPE == PetType.Raid.ToString().ToUpperInvariant())
            {
                if(null == mAnimatorPetRaid)
                {
                    mAnimatorPetRaid = _PfPetRaid.GetComponentInChildren<Animator>();
                    mRaidPetAnimEventHandler = _PfPetRaid.GetComponentInChildren<RaidPetAnimEventHandler>();
                }
                if(PetData[x].SELECTED == 1)
                {
                    IsPetgift = false;
                    _PfPetRaid.SetActive(true);
                    // Assigned before the trigger calls below because those helpers act on
                    // mActivePetAnimator.
                    mActivePetAnimator  = mAnimatorPetRaid;
                    if(PetData[x].IsActivate)
                    {
                        TriggerPetActiveAnimation();
                    }
                    else
                    {
                        TriggerPetInactiveAnimation();
                    }
                    mSelectedPet = PetType.Raid;

                    RaidPetAnimatorEvent._ExitIdleLoopEvent += ExitIdleLoopEvent;
                }
                else
                {
                    _PfPetRaid.SetActive(false);
                }
            }
            else if(PetData[x].TYPE == PetType.Shield.ToString().ToUpperInvariant())
            {
                if(null == mAnimatorPetShield)
                {
                    mAnimatorPetShield = _PfPetShield.GetComponentInChildren<Animator>();
                }
                if(PetData[x].SELECTED == 1)
                {
                    IsPetgift = false;
                    _PfPetShield.SetActive(true);
                    if(PetData[x].IsActivate)
                    {
                        mAnimatorPetShield.SetBool("PetSleep", false);
                        mAnimatorPetShield.SetTrigger("PetIsActive");
                    }
                    mSelectedPet = PetType.Shield;
                    ShieldPetAnimatorEvent._ExitIdleLoopEvent += ExitIdleLoopEvent;
                    mActivePetAnimator  = mAnimatorPetShield;
                }
                else
                {
                    _PfPetShield.SetActive(false);
                }
            }
        }

        if(IsPetgift)
        {
            // The gift box is instantiated once under _ParentBasket and after that only toggled.
            if(null == mPetGiftbox)
            {
                mPetGiftbox = Instantiate(_PfPetGiftbox, _ParentBasket);
            }
            mPetGiftbox.SetActive(IsPetgift);
        }
        else
        {
            if(null != mPetGiftbox)
            {
                mPetGiftbox.SetActive(IsPetgift);
            }
        }
    }

    void OnDisable()
    {
        if(mSelectedPet == PetType.Raid)
        {
            RaidPetAnimatorEvent._ExitIdleLoopEvent -= ExitIdleLoopEvent;
        }
        else if(mSelectedPet == PetType.Attack)
        {
            AttackPetAnimatorEvent._ExitIdleLoopEvent -= ExitIdleLoopEvent;
        }
        else if(mSelectedPet == PetType.Shield)
        {
            ShieldPetAnimatorEvent._ExitIdleLoopEvent -= ExitIdleLoopEvent;
        }
    }

    public void OnPetScreen()
    {
    }

    void ExitIdleLoopEvent()
    {
        // For example, a selected Raid that the profile reports as inactive when the loop ends
        // gets the Deactivate trigger, while an active one keeps looping.
        if(!ProfileManager.Instance.IsActivePet(mSelectedPet))
        {
            if(null != mActivePetAnimator)
            {
                TriggerPetInactiveAnimation();
            }
        }
    }

    public void TriggerPetActiveAnimation()
    {
        if(null == mActivePetAnimator)
        {
            return;
        }
        mActivePetAnimator.SetTrigger("Activate");
    }

    public void TriggerPetInactiveAnimation()
    {
        if(null == mActivePetAnimator)
        {
            return;
        }
        mActivePetAnimator.SetTrigger("Deactivate");
    }
}
