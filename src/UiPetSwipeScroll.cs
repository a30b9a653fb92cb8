/*
 * Runs a looping horizontal carousel of pet cards. InstantiatePets builds one UiPet for each entry
 * in StaticGameData's pet list, spaced mWidth apart under _ParentUipet, and each swipe shifts that
 * container by one spacing. After a move, _Index steps with wrap-around, and the card on the far
 * side of the new selection is moved so the ring never runs out of cards. The pet screen is then
 * refreshed with the selected pet's reward info and upgrade button. mIsScrolling lets only one
 * move run at a time, and the Play*Animation methods forward an animation to the card for a given
 * PetType.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiPetSwipeScroll : MonoBehaviour
{
    #region Variables...

    public UiPetScreen _RefUiPetScreen;
    public UiPetOnSlot _RefUiPetOnSlot;
    public UiPet _PfUipet;
    public Transform _ParentUipet;
    public GameObject _CollectPetPenal;
    public Text _TextCollectPet;
    public Text _LbtnCollect;
    public GameObject _BtnLeft;
    public GameObject _BtnRight;
    /// <summary>
    /// Position of the centred card in _ListUiPet; the wrap-around in the Adjust methods keeps it
    /// in 0..mPetCount-1.
    /// </summary>
    public int _Index;

    [HideInInspector]
    public List<UiPet> _ListUiPet = new List<UiPet>();
    
    /// <summary>
    /// InstantiatePets replaces this with the real pet count before any move uses it.
    /// </summary>
    private int mPetCount = 3; // 3 is default
    private float mSpeed = 0.3f;
    /// <summary>
    /// Card spacing. InstantiatePets sets it to three times this object's width, so a width of 1080
    /// gives 3240.
    /// </summary>
    private float mWidth = 1080;
    /// <summary>
    /// True while a move is in progress. Both move methods return early while it is set, and the
    /// Adjust methods clear it.
    /// </summary>
    private bool mIsScrolling;

    #endregion


    #region Setup...

    private void Awake()
    {
        // These panels start hidden; OncollectPet shows the bars again.
        _CollectPetPenal.SetActive(false);
        _RefUiPetScreen._LevelBar.SetActive(false);
        _RefUiPetScreen._BottomBar.SetActive(false);
    }

    public void InstantiatePets()
    {
        mWidth = GetComponent<RectTransform>().rect.width;
        mWidth *= 3;

        mPetCount = StaticGameData.Instance._ListPetInfo.Count;
        // The cards already exist for the current pet count, so a repeated call builds no
        // duplicates.
        if (mPetCount == _ListUiPet.Count)
            return;


        for (int i = 0; i < mPetCount; i++)
        {
            UiPet UiPetTemp = Instantiate(_PfUipet, _ParentUipet);

            if (i == 0)
            {
                // Zero-duration tweens place each card at once: with 3 pets and a spacing of 3240,
                // the cards sit at 0, 3240 and 6480.
                LeanTween.moveLocalX(UiPetTemp.gameObject, 0, 0);
            }
            else
            {
                LeanTween.moveLocalX(UiPetTemp.gameObject, i * mWidth, 0);
            }

            UiPetTemp.SetUiPetScreen(_RefUiPetScreen, this);
            UiPetTemp.SetInfo(StaticGameData.Instance._ListPetInfo[i]._Type, StaticGameData.Instance._ListPetInfo[i]._Name, i);
            _ListUiPet.Add(UiPetTemp);
        }
        // Pre-places the wrap-around neighbour. With the first pet selected, the last card moves
        // one spacing left of the card at _Index (to -3240 in the example above). With the last
        // pet selected, the first card moves one spacing right of the last card.
        if(_RefUiPetScreen._SelectedPetIndex==0)
            LeanTween.moveLocalX(_ListUiPet[mPetCount-1].gameObject, _ListUiPet[_Index].GetComponent<RectTransform>().localPosition.x -mWidth, 0);
        else if(_RefUiPetScreen._SelectedPetIndex==mPetCount-1)
            LeanTween.moveLocalX(_ListUiPet[0].gameObject, _ListUiPet[mPetCount-1].GetComponent<RectTransform>().localPosition.x + mWidth, 0);
        _ListUiPet[_Index].SetSelectText();
        _RefUiPetScreen.LoadPetRewardInfo(_ListUiPet[_Index]._PetType);
        _RefUiPetScreen.SetPetUpgradeButton();
        
        // Both arrows follow whether the pet at list position 0 is unlocked.
        _BtnLeft.SetActive(ProfileManager.Instance.IsUnlockPet(StaticGameData.Instance._ListPetInfo[0]._Type));
        _BtnRight.SetActive(ProfileManager.Instance.IsUnlockPet(StaticGameData.Instance._ListPetInfo[0]._Type));
        
        // Brings the container to the selected pet, treating _Index as the current scroll
        // position.
        RealignPetPosition(_RefUiPetScreen._SelectedPetIndex, _Index);
    }

    #endregion


    #region Button Callbacks...

    /// <summary>
    /// When false, RealignPetPosition does nothing.
    /// </summary>
    public bool _ReAlignOnEnable = true;
    public void RealignPetPosition(int aPetIndex, int aScrollIndex)
    {
        if (!_ReAlignOnEnable)
            return;

        // The carousel is already aligned, so only the pet screen is refreshed.
        if (aPetIndex == aScrollIndex)
        {
            _RefUiPetScreen.LoadPetRewardInfo(_ListUiPet[aPetIndex]._PetType);
            _RefUiPetScreen.SetPetUpgradeButton();
            return;
        }
        // Handles pet and scroll indices 0 to 2. A left move raises the scroll index by one and a
        // right move lowers it, each with wrap-around, so every pair below takes one step except
        // pet 2 from scroll 0.
        if (aPetIndex == 0)
        {
            if (aScrollIndex == 1)
            {
                MovePetRight(true);
            }
            else if (aScrollIndex == 2)
            {
                MovePetLeft(true);
            }
        }
        else if (aPetIndex == 1)
        {
            if (aScrollIndex == 0)
            {
                MovePetLeft(true);
            }
            else if (aScrollIndex == 2)
            {
                MovePetRight(true);
            }
        }
        else if (aPetIndex == 2)
        {
            if (aScrollIndex == 1)
            {
                MovePetLeft(true);
            }
            else if (aScrollIndex == 0)
            {
                // Two instant left steps take the scroll index from 0 to 1 to 2. Each instant step
                // clears mIsScrolling itself, so the second step is not blocked.
                for (int i = 0; i < aPetIndex; i++)
                {
                    MovePetLeft(true);
                }
            }
        }
    }

    public void OnSwipeLeft()
    {
        // Swipes are ignored while a popup, the collect panel or the pet info panel is open.
        if (PopupManager.Instance.IsPopup() || _CollectPetPenal.activeSelf || _RefUiPetScreen._PetInfoPanel.activeSelf)
            return;

        MovePetLeft(false);
    }

    public void OnSwipeRight()
    {
        if (PopupManager.Instance.IsPopup() || _CollectPetPenal.activeSelf || _RefUiPetScreen._PetInfoPanel.activeSelf)
            return;

        MovePetRight(false);
    }

    private void MovePetLeft(bool aMoveInstantly = false)
    {
        if (aMoveInstantly)
        {
            // Instant moves are skipped as well while a tweened move is still running.
            if (mIsScrolling)
                return;

            // Shifting the container left brings the next card in list order to the centre.
            _ParentUipet.transform.localPosition = new Vector3(_ParentUipet.GetComponent<RectTransform>().localPosition.x - mWidth, _ParentUipet.GetComponent<RectTransform>().localPosition.y);

            mIsScrolling = true;
            AdjustPetUIAfterRealignmentToLeft();
        }
        else
        {
            if (mIsScrolling)
                return;

            mIsScrolling = true;
            // The index and neighbour update wait until the tween completes, and mIsScrolling
            // blocks further moves until then.
            LeanTween.moveLocalX(_ParentUipet.gameObject, _ParentUipet.GetComponent<RectTransform>().localPosition.x - mWidth, mSpeed).setEaseInOutBack().setOnComplete(() =>
            {
                AdjustPetUIAfterRealignmentToLeft();
            });
        }
    }

    private void MovePetRight(bool aMoveInstantly = false)
    {
        if (aMoveInstantly)
        {
            if (mIsScrolling)
                return;

            _ParentUipet.transform.localPosition = new Vector3(_ParentUipet.GetComponent<RectTransform>().localPosition.x + mWidth, _ParentUipet.GetComponent<RectTransform>().localPosition.y);

            mIsScrolling = true;
            AdjustPetUIAfterRealignmentToRight();
        }
        else
        {
            if (mIsScrolling)
                return;

            mIsScrolling = true;
            LeanTween.moveLocalX(_ParentUipet.gameObject, _ParentUipet.GetComponent<RectTransform>().localPosition.x + mWidth, mSpeed).setEaseInOutBack().setOnComplete(() =>
            {
                AdjustPetUIAfterRealignmentToRight();
            });
        }
    }

    private void AdjustPetUIAfterRealignmentToLeft()
    {
        // Wraps from the last pet back to the first.
        if (_Index == mPetCount - 1)
            _Index = 0;
        else
            _Index++;

        _ListUiPet[_Index].SetSelectText();
        _RefUiPetScreen.LoadPetRewardInfo(_ListUiPet[_Index]._PetType);
        _RefUiPetScreen.SetPetUpgradeButton();

        // Places the card after the new selection one spacing to its right, wrapping to card 0.
        // For example, moving to _Index 2 with card 2 at 6480 and a spacing of 3240 puts card 0 at
        // 9720.
        if (_Index < mPetCount - 1)
        {
            _ListUiPet[_Index + 1].transform.localPosition = new Vector3(_ListUiPet[_Index].GetComponent<RectTransform>().localPosition.x + mWidth, 0);
        }
        else
        {
            _ListUiPet[0].transform.localPosition = new Vector3(_ListUiPet[_Index].GetComponent<RectTransform>().localPosition.x + mWidth, 0);
        }

        mIsScrolling = false;
    }

    private void AdjustPetUIAfterRealignmentToRight()
    {
        if (_Index == 0)
            _Index = mPetCount - 1;
        else
            _Index--;

        _ListUiPet[_Index].SetSelectText();
        _RefUiPetScreen.LoadPetRewardInfo(_ListUiPet[_Index]._PetType);
        _RefUiPetScreen.SetPetUpgradeButton();

        // Mirrors the left case: the card before the new selection, or the last card when _Index
        // is 0, goes one spacing to its left.
        if (_Index == 0)
        {
            _ListUiPet[mPetCount - 1].transform.localPosition = new Vector3(_ListUiPet[_Index].GetComponent<RectTransform>().localPosition.x - mWidth, 0);
        }
        else
        {
            _ListUiPet[_Index - 1].transform.localPosition = new Vector3(_ListUiPet[_Index].GetComponent<RectTransform>().localPosition.x - mWidth, 0);
        }

        mIsScrolling = false;
    }

    public void OncollectPet()
    {
        _CollectPetPenal.SetActive(false);

        // Restores the select button on the centred card, both arrows, and the bars hidden in
        // Awake.
        _ListUiPet[_Index]._BtnSelect.SetActive(true);
        _BtnLeft.SetActive(true);
        _BtnRight.SetActive(true);
        _RefUiPetScreen._LevelBar.SetActive(true);
        _RefUiPetScreen._BottomBar.SetActive(true);
    }

    #endregion


    #region Public Functions...

    public void PlayUpgradeAnimation(PetType aPetType)
    {
        // Only the first card with the matching type is animated; if no card matches, nothing
        // happens.
        for (int i = 0; i < _ListUiPet.Count; i++)
        {
            if (_ListUiPet[i]._PetType == aPetType)
            {
                _ListUiPet[i].TriggerPetUpgradeAnimation();
                break;
            }
        }
    }
    public void PlayFeedAnimation(PetType aPetType)
    {
        for (int i = 0; i < _ListUiPet.Count; i++)
        {
            if (_ListUiPet[i]._PetType == aPetType)
            {
                _ListUiPet[i].TriggerPetFeedAnimation();
                break;
            }
        }
    }
    public void PlayInactiveAnimation(PetType aPetType)
    {
        for (int i = 0; i < _ListUiPet.Count; i++)
        {
            if (_ListUiPet[i]._PetType == aPetType)
            {
                _ListUiPet[i].TriggerPetInactiveAnimation();
                // The slot animation runs only when a matching card was found.
                _RefUiPetOnSlot.TriggerPetInactiveAnimation();
                break;
            }
        }
    }
    #endregion
}
