/*
 * One pet card: shows the locked or unlocked panel from the profile's pet details, the level, name
 * and select label, and a pet model created once from the pet screen's prefab. SetInfo subscribes
 * SetSelectText to pet selection updates and ExitIdleLoopEvent to the static animator event of the
 * card's pet type; OnDisable removes both by the same type. OnSelectPet sends the choice to the
 * server and applies the returned pet data to the profile.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using I2.Loc;
using System.Text;

public class Mypet : MonoBehaviour {
    public GameObject _PanelUnlock;
    public GameObject _PanelLock;
    public Text _TextName;
    public Text _TextLevel;
    public Text _TextBtnSelect;
    public Text _LockText;
    /// <summary>
    /// Set by SetInfo; it picks the animator event to hook and the name sent to the server.
    /// </summary>
    public PetType _PetType;
    private Animator mPetAnimator;

    public Transform _ParentPet;
    private GameObject mPet;

    public void SetInfo(PetType aPetType, string aName, UiPetScreen aPetScreen) {
        _PetType = aPetType;
        PetDetails tempPetDetails = ProfileManager.Instance.pPetInfo(aPetType);
        _PanelUnlock.SetActive(tempPetDetails.IsUnLock);
        _PanelLock.SetActive(!tempPetDetails.IsUnLock);
        if (tempPetDetails.IsUnLock) {
            // The label is the localized level term, a space and the number, so a term of Level
            // and level 4 give Level 4.
            StringBuilder lLevel = new StringBuilder();
            lLevel.Append(I2Utility.Instance.GetTermValue(LocalizeKey.LEVEL.ToString()));
            lLevel.Append(" ");
            lLevel.Append(tempPetDetails.LEVEL);
            _TextLevel.text = lLevel.ToString();
            _TextName.text = I2Utility.Instance.GetTermValue(aName);
            SetSelectText();
        }
        else {
            _LockText.text = I2Utility.Instance.GetTermValue(LocalizeKey.P_MYPET_INFO_LOCK.ToString());
        }
        // The model is created once per card, and later calls keep it. Any type other than Attack
        // or Shield gets the Raid prefab. mPetAnimator is the first Animator found under the
        // model, and both animation methods rely on it.
        if (mPet == null) {
            if (aPetType == PetType.Attack) {
                mPet = Instantiate(aPetScreen._PfPetAttack, _ParentPet);
            }
            else if (aPetType == PetType.Shield) {
                mPet = Instantiate(aPetScreen._PfPetShield, _ParentPet);
            }
            else {
                mPet = Instantiate(aPetScreen._PfPetRaid, _ParentPet);
            }
            mPetAnimator = mPet.GetComponentInChildren<Animator>();
        }
        if (ProfileManager.Instance.IsActivePet(_PetType)) {
            TriggerPetActiveAnimation();
        }
        // These events are static, so when one fires, every subscribed card of that type reacts.
        // Each SetInfo call adds the handlers again, and OnDisable removes one of each.
        Mango.UserScriptData._PetSelectionUpdate += SetSelectText;
        if (_PetType == PetType.Raid) {
            RaidPetAnimatorEvent._ExitIdleLoopEvent += ExitIdleLoopEvent;
        }
        else if (_PetType == PetType.Attack) {
            AttackPetAnimatorEvent._ExitIdleLoopEvent += ExitIdleLoopEvent;
        }
        else if (_PetType == PetType.Shield) {
            ShieldPetAnimatorEvent._ExitIdleLoopEvent += ExitIdleLoopEvent;
        }
    }

    public void SetSelectText() {
        if (ProfileManager.Instance.IsPetSelected(_PetType)) {
            _TextBtnSelect.text = I2Utility.Instance.GetTermValue(LocalizeKey.SELECTED.ToString());
        }
        else {
            _TextBtnSelect.text = I2Utility.Instance.GetTermValue(LocalizeKey.SELECT.ToString());
        }
    }

    private void OnEnable() {
    }

    private void OnDisable() {
        // Unhooks by the current _PetType, which must match the type used when hooking.
        Mango.UserScriptData._PetSelectionUpdate -= SetSelectText;
        if (_PetType == PetType.Raid) {
            RaidPetAnimatorEvent._ExitIdleLoopEvent -= ExitIdleLoopEvent;
        }
        else if (_PetType == PetType.Attack) {
            AttackPetAnimatorEvent._ExitIdleLoopEvent -= ExitIdleLoopEvent;
        }
        else if (_PetType == PetType.Shield) {
            ShieldPetAnimatorEvent._ExitIdleLoopEvent -= ExitIdleLoopEvent;
        }
    }

    /// <summary>
    /// Does nothing if the pet is already selected. The server gets the enum name in upper case, so
    /// Raid becomes RAID. Errors are only logged; success writes PET_DATA into the user script
    /// data.
    /// </summary>
    public void OnSelectPet() {
        if (ProfileManager.Instance.IsPetSelected(_PetType)) {
            return;
        }
        GSHelper.Instance.SelectPet(_PetType.ToString().ToUpperInvariant(), (LogEventResponse response) => {
            if (response.HasErrors) {
                Debug.Log(response.Errors.JSON);
            }
            else {
                var petData = response.ScriptData.GetGSData("PET_DATA");
                ProfileManager.Instance._UserProfile._UserScriptData.UpdatePetData(petData.JSON);
            }
        });
    }

    public void OnPetTap() {
        // Attack and Raid share one sound; Shield has its own.
        if (_PetType == PetType.Attack) {
            MasterAudioHelper.PlaySound("Feed_Tap on Female rat", 1);
        }
        else if (_PetType == PetType.Raid) {
            MasterAudioHelper.PlaySound("Feed_Tap on Female rat", 1);
        }
        else if (_PetType == PetType.Shield) {
            MasterAudioHelper.PlaySound("Wakeup_Feed Cat", 1);
        }
    }

    private void ExitIdleLoopEvent() {
        // When the idle loop ends, picks Activate or Deactivate from the pet's current active
        // state.
        mPetAnimator.SetTrigger(ProfileManager.Instance.IsActivePet(_PetType) ? "Activate" : "Deactivate");
    }

    private void TriggerPetActiveAnimation() {
        mPetAnimator.SetTrigger("Activate");
    }
}
