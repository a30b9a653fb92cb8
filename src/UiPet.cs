/*
 * Controls one pet card on the pet screen. SetUiPetScreen must run before SetInfo or
 * SetSelectText, because both read the screen and swipe-scroll references it stores. SetInfo sets
 * the lock or unlock panel from the profile, spawns the pet model from the screen's prefabs and
 * takes over its Animator for later triggers. While enabled, the card listens for selection
 * updates and for its pet type's idle-loop event. Selecting or unlocking sends a request through
 * GSHelper and, on success, writes the returned PET_DATA into the profile; an unlock then waits on
 * the basket events to finish the card and show the collect panel.
 */
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using System;
using GameSparks.Api.Responses;
using System.Collections.Generic;
using GameSparks.Core;
using System.Text;
using Mango;

public class UiPet : MonoBehaviour
{
    public PetType  _PetType;

    public Text     _TextSelect;
    public GameObject _LockPanel;
    public GameObject _UnlockPanel;
    public GameObject _BtnSelect;
    public Text     _TextLockMsg;
    public Text     _TextCardSetName;
    public Image    _ImageCardSet;

    public Sprite   _SpriteAttackCardSet;
    public Sprite   _SpriteShieldCardSet;

    /// <summary>
    /// Set only through SetUiPetScreen and null until then.
    /// </summary>
    UiPetScreen     mRefUiPetScreen;
    UiPetSwipeScroll mUiPetSwipeScroll;
    public Animator _PetAnimator;
    public Animator _CrewAnimator;
    public Transform _ParentPet;
    public Animator _BasketAnimator;
    public GameObject _PfBasket;
    public Transform _ParentBasket;
    public GameObject FxIdle;
    private GameObject m_FxIdle;
    public GameObject _HungryPopUp ;

    /// <summary>
    /// Localization term for the pet's display name, used in the unlock message.
    /// </summary>
    string  mName;
    /// <summary>
    /// Position of this card in the swipe scroll, compared with the scroll's current _Index.
    /// </summary>
    int mIndex;
    UiGameplay _uiGamePlay;

    public void SetUiPetScreen(UiPetScreen aRefUiPetScreen, UiPetSwipeScroll aUiPetSwipeScroll)
    {
        mRefUiPetScreen     = aRefUiPetScreen;
        mUiPetSwipeScroll   = aUiPetSwipeScroll;
    }

    void OnEnable()
    {
        // Each += here is paired with a -= in OnDisable, so enabling and disabling the card does
        // not stack handlers.
        UserScriptData._PetSelectionUpdate += SetSelectText;
        if (_PetType == PetType.Raid)
        {
            RaidPetAnimatorEvent._ExitIdleLoopEvent += ExitIdleLoopEvent;
        }
        else if (_PetType == PetType.Attack)
        {
            AttackPetAnimatorEvent._ExitIdleLoopEvent += ExitIdleLoopEvent;
        }
        else if (_PetType == PetType.Shield)
        {
            ShieldPetAnimatorEvent._ExitIdleLoopEvent += ExitIdleLoopEvent;
        }
        if(ProfileManager.Instance.IsActivePet(_PetType))
        {
            SetIdleFx(false);
        }

        if ( ProfileManager.Instance.IsUnlockPet ( _PetType ) )
        {
            _CrewAnimator.SetTrigger("Idle");
        }
            
        // The trigger is chosen from the profile on every enable, so the pet's pose follows the
        // saved active state.
        _PetAnimator.SetTrigger(ProfileManager.Instance.IsActivePet(_PetType) ? "Activate": "Deactivate");
    }

    void OnDisable()
    {
        UserScriptData._PetSelectionUpdate   -= SetSelectText;
        // Basket handlers are added only after a successful unlock. Removing them here also covers
        // a card disabled before the basket events fire, and removing a handler that was never
        // added has no effect.
        BasketUnlockExit._BasketUnlockExitEvent -= BasketUnlockExitEvent;
        BasketUnlockExit._BasketUnlockInEvent   -= BasketUnlockInEvent;

        if (_PetType == PetType.Raid)
        {
            RaidPetAnimatorEvent._ExitIdleLoopEvent -= ExitIdleLoopEvent;
        }
        else if (_PetType == PetType.Attack)
        {
            AttackPetAnimatorEvent._ExitIdleLoopEvent -= ExitIdleLoopEvent;
        }
        else if (_PetType == PetType.Shield)
        {
            ShieldPetAnimatorEvent._ExitIdleLoopEvent -= ExitIdleLoopEvent;
        }

        // Stops any Invoke-scheduled calls on this component.
        CancelInvoke();
    }

    public void SetInfo(PetType aPetType, string aName, int aIndex)
    {
        // mIndex and _PetType are assigned before SetSelectText because it reads both.
        mIndex = aIndex;
        _PetType = aPetType;
        SetSelectText();
        mName    = aName;

        bool isUnlock   = ProfileManager.Instance.IsUnlockPet(aPetType);
        _UnlockPanel.SetActive(isUnlock);
        _LockPanel.SetActive(!isUnlock);
        SetIdleFx(!isUnlock);
        // A locked card gets a type-specific message. The card-set image and name are hidden for
        // every locked type, so the sprite assigned for Attack or Shield is not visible here.
        if (!isUnlock)
        {
            if(aPetType == PetType.Attack)
            {
                _ImageCardSet.sprite    = _SpriteAttackCardSet;
                _TextLockMsg.text       = I2Utility.Instance.GetTermValue(LocalizeKey.K_PET_ATTACK_DOOR_LOCKED.ToString());
            }

            if(aPetType == PetType.Shield)
            {
                _ImageCardSet.sprite    = _SpriteShieldCardSet;
                _TextLockMsg.text       = I2Utility.Instance.GetTermValue(LocalizeKey.K_PET_SHIELD_DOOR_LOCKED.ToString());
            }

            if(aPetType == PetType.Raid)
            {
                _TextLockMsg.text       = I2Utility.Instance.GetTermValue(LocalizeKey.K_PET_RAID_DOOR_LOCKED.ToString());
            }

            _ImageCardSet.gameObject.SetActive(false);
            _TextCardSetName.gameObject.SetActive(false);
        }

        // Each call spawns another pet under _ParentPet, so SetInfo is meant to run once per card.
        // Attack and Shield pick their own prefab; any other type, Raid included, uses the raid
        // prefab.
        GameObject PetInstance  = null;
        if(aPetType == PetType.Attack)
        {
            PetInstance = Instantiate (mRefUiPetScreen._PfPetAttack, _ParentPet);
        }
        else if(aPetType == PetType.Shield)
        {
            PetInstance = Instantiate(mRefUiPetScreen._PfPetShield, _ParentPet);
        }
        else
        {
            PetInstance = Instantiate(mRefUiPetScreen._PfPetRaid, _ParentPet);
        }
        // The Animator is searched on the spawned root first, then in its children. It replaces
        // any inspector-assigned _PetAnimator, so later triggers reach the spawned pet.
        _PetAnimator = PetInstance.GetComponent<Animator>();
        if(null == _PetAnimator)
        {
            _PetAnimator    = PetInstance.GetComponentInChildren<Animator>();
        }


        if(ProfileManager.Instance.IsActivePet(_PetType))
        {
            TriggerPetActiveAnimation();
        }        
    }

    public void SetSelectText()
    {
        // A selected card records its own index on the screen as _SelectedPetIndex.
        if(ProfileManager.Instance.IsPetSelected(_PetType))
        {
            mRefUiPetScreen._SelectedPetIndex = mIndex;
            _TextSelect.text = I2Utility.Instance.GetTermValue(LocalizeKey.SELECTED.ToString());
        }
        else
        {
            _TextSelect.text = I2Utility.Instance.GetTermValue(LocalizeKey.SELECT.ToString());
        }

        // Only the card whose index equals the swipe scroll's current _Index drives the shared
        // bars. With cards 0, 1 and 2 and an _Index of 1, only card 1 shows or hides them,
        // according to whether its pet is unlocked.
        if(mUiPetSwipeScroll._Index == mIndex)
        {
            bool isUnlock = ProfileManager.Instance.IsUnlockPet(_PetType);
            mRefUiPetScreen._BottomBar.SetActive(isUnlock);
            mRefUiPetScreen._LevelBar.SetActive(isUnlock);
        }
    }

    public void OnSelectPet()
    {
        // Already selected, so no request is sent.
        if(ProfileManager.Instance.IsPetSelected(_PetType))
        {
            return;
        }

        // The server key is the upper-cased enum name; PetType.Attack gives "ATTACK", the same
        // form UiPetOnSlot matches against PetDetails.TYPE.
        GSHelper.Instance.SelectPet(_PetType.ToString().ToUpperInvariant(), delegate(LogEventResponse response)
        {
            if(response.HasErrors)
            {
                Debug.Log(response.Errors.JSON);
                return;
            }
            // On success, the PET_DATA object from the response's script data is passed to the
            // profile's UpdatePetData.
            GSData scriptdata   = response.ScriptData.GetGSData("PET_DATA");
            ProfileManager.Instance._UserProfile._UserScriptData.UpdatePetData(scriptdata.JSON);
        });
    }

    public void OnUnLockPet()
    {
        GSHelper.Instance.UnlockPet(_PetType.ToString().ToUpperInvariant(), delegate(LogEventResponse response) 
        {
            if(response.HasErrors)
            {
                Debug.Log(response.Errors.JSON);
                return;
            }
            
            // Basket handlers are added only once the server confirms the unlock, and each removes
            // itself after its first call.
            BasketUnlockExit._BasketUnlockExitEvent += BasketUnlockExitEvent;
            BasketUnlockExit._BasketUnlockInEvent   += BasketUnlockInEvent;

            GSData scriptdata   = response.ScriptData.GetGSData("PET_DATA");
            ProfileManager.Instance._UserProfile._UserScriptData.UpdatePetData(scriptdata.JSON);

            // Only the first entry of PET_UNLOCK_RETURN is applied to the profile fields.
            List<GSData> fields = response.ScriptData.GetGSDataList ("PET_UNLOCK_RETURN") ;

            ProfileManager.Instance._UserProfile._UserScriptData.UpdateFields ( fields[0].JSON ) ; 

            _CrewAnimator.SetTrigger("OpenDoor");
            SetIdleFx(false);

            Fx_PetUnlock fxPetUnlock = FxManager.Instance.GetFxInstance ( "FxPetUnlock" ) as Fx_PetUnlock;
            fxPetUnlock.ShowFx ( ) ;

            // The back button stays disabled until BasketUnlockExitEvent re-enables it, and that
            // happens only if the profile then reports the pet as unlocked.
            mRefUiPetScreen._BackButton.interactable = false ;
        });
    }

    UiGameplay getUiGamePlay()
    {
        // Found by a scene search on first use and cached after that.
        if(null == _uiGamePlay)
        {
            _uiGamePlay = FindObjectOfType(typeof(UiGameplay)) as UiGameplay;
        }
        return _uiGamePlay;
    }

    void BasketUnlockInEvent()
    {
        // Unsubscribes before acting, so a later basket event does not repeat this.
        BasketUnlockExit._BasketUnlockInEvent   -= BasketUnlockInEvent;
        _UnlockPanel.SetActive(true);
        TriggerPetUnlockAnimation();
    }

    void BasketUnlockExitEvent()
    {
        BasketUnlockExit._BasketUnlockExitEvent -= BasketUnlockExitEvent;
        if(ProfileManager.Instance.IsUnlockPet(_PetType))
        {
            _BtnSelect.SetActive(false);
            _UnlockPanel.SetActive(true);
            _LockPanel.SetActive(false);

            StringBuilder Msg       = new StringBuilder();
            // The localized PET_UNLOCKED term is used as a format string, with the localized pet
            // name as argument 0.
            mUiPetSwipeScroll._TextCollectPet.text  = Msg.AppendFormat (I2Utility.Instance.GetTermValue(LocalizeKey.PET_UNLOCKED.ToString()), 
                I2Utility.Instance.GetTermValue(mName)).ToString();

            mUiPetSwipeScroll._LbtnCollect.text     = I2Utility.Instance.GetTermValue(LocalizeKey.K_OK.ToString());

            // The left and right buttons are hidden while the collect panel is up, so the scroll
            // cannot move away from the new pet.
            mUiPetSwipeScroll._BtnLeft.SetActive(false);
            mUiPetSwipeScroll._BtnRight.SetActive(false);

            mUiPetSwipeScroll._CollectPetPenal.SetActive(true);
            mRefUiPetScreen._BackButton.interactable = true;
        }
    }
    void TriggerPetUnlockAnimation()
    {
    }

    public void OnPetTap()
    {
        // Attack and Raid share the same tap sound.
        if(_PetType == PetType.Attack)
        {
            MasterAudioHelper.PlaySound("Feed_Tap on Female rat");
        }
        else if(_PetType == PetType.Raid)
        {
            MasterAudioHelper.PlaySound("Feed_Tap on Female rat");
        }
        else if(_PetType == PetType.Shield)
        {
            MasterAudioHelper.PlaySound("Wakeup_Feed Cat");
        }
    }

    public  void TriggerPetUpgradeAnimation()
    {
        if ( _PetType == PetType.Attack )
        {
            MasterAudioHelper.PlaySound ( "Upgrade Female Rat" ) ;
        }
        else if ( _PetType == PetType.Raid )
        {
            MasterAudioHelper.PlaySound ( "Upgrade Monkey" ) ;
        }
        else if ( _PetType == PetType.Shield )
        {
            MasterAudioHelper.PlaySound ( "Upgrade Cat" ) ;
        }
    }

    public void TriggerPetFeedAnimation()
    {
        // Feeding toggles the state read from the profile at call time: an active pet gets
        // Deactivate, and any other pet gets Activate with its wake-up sound.
        if(ProfileManager.Instance.IsActivePet(_PetType))
        {
            _PetAnimator.SetTrigger("Deactivate");

            if ( _PetType == PetType.Attack )
            {
                MasterAudioHelper.PlaySound ( "Feed_Tap on Female rat" ) ;
            }
            else if ( _PetType == PetType.Raid )
            {
                MasterAudioHelper.PlaySound ( "Feed_Tap on Female rat" ) ;
            }
            else if ( _PetType == PetType.Shield )
            {
                MasterAudioHelper.PlaySound ( "Wakeup_Feed Cat" ) ;
            }
        }
        else
        {
            _PetAnimator.SetTrigger("Activate");

            if ( _PetType == PetType.Attack )
            {
                MasterAudioHelper.PlaySound ( "WakeUp_Feed Female Rat" ) ;
            }
            else if ( _PetType == PetType.Raid )
            {
                MasterAudioHelper.PlaySound ( "WakeUp_Feed Monkey" ) ;
            }
            else if ( _PetType == PetType.Shield )
            {
                MasterAudioHelper.PlaySound ( "Wakeup_Feed Cat" ) ;
            }
        }
    }

    public void TriggerPetInactiveAnimation()
    {
        // There is no null check, so _PetAnimator must already come from the inspector or from
        // SetInfo.
        _PetAnimator.SetTrigger("Deactivate");
    }

    void ExitIdleLoopEvent()
    {
    }

    void TriggerPetActiveAnimation()
    {
        if(_PetType == PetType.Attack)
        {
            MasterAudioHelper.PlaySound("WakeUp_Feed Female Rat");
        }
        else if(_PetType == PetType.Raid)
        {
            MasterAudioHelper.PlaySound("WakeUp_Feed Monkey");
        }
        else if(_PetType == PetType.Shield)
        {
            MasterAudioHelper.PlaySound("Wakeup_Feed Cat");
        }
    }

    void SetIdleFx(bool aShow)
    {
    }
}
