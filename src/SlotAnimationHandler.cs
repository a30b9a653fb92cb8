/*
 * Runs a slot test screen with spin and stop buttons, a jackpot toggle and dropdowns. Spin starts
 * each reel's loop, staggered by _WaitStart, then gives the first three reels the results chosen
 * in _Dropdown. Stop halts each reel with its _ListDropdownAnimation value plus one, staggered by
 * _WaitStop. GetSprite maps item values to sprites for SlotAnimation. OnValueChange logs the
 * chosen item name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlotAnimationHandler : MonoBehaviour
{
    /// <summary>
    /// The order must match _Items and the 0 to 6 values SlotAnimation draws.
    /// </summary>
    public enum slotItems
    {
        C,
        B,
        A,
        R,
        E,
        S,
        J
    }
    
    /// <summary>
    /// Indexed by dropdown value in OnValueChange to print the chosen item.
    /// </summary>
    string[] _Items = { "C","B","A","R","E","S","J" };


    public GameObject _SpinButton;
    public GameObject _StopButton;

    public float _WaitStart;
    public float _WaitStop;
    public float _WaitBlurDisable;

    public List<SlotAnimation> _ListSlotAnimation = new List<SlotAnimation>();
    public List<Dropdown> _ListDropdownAnimation = new List<Dropdown>();

    public List<Dropdown> _Dropdown = new List<Dropdown>();

    /// <summary>
    /// Read by each SlotAnimation to decide whether J can be drawn.
    /// </summary>
    public bool _IsJackPot;
    public Text _TextJackPot;
    public Sprite _SpriteCoin;
    public Sprite _SpriteBag;
    public Sprite _SpriteAttack;
    public Sprite _SpriteEnergy;
    public Sprite _SpriteRaid;
    public Sprite _SpriteShield;
    public Sprite _SpriteJackPot;
    // Use this for initialization
    void Start()
    {
        _StopButton.SetActive(false);
        _IsJackPot = false;
        _TextJackPot.text = "JackPot Disabled";
    }

    public void SpinAnimation()
    {
        _SpinButton.SetActive(false);
        _StopButton.SetActive(true);
        StartCoroutine(StartLoopAnimation());
    }

    public void StopAnimation()
    {
        _StopButton.SetActive(false);
        _SpinButton.SetActive(true);
        StartCoroutine(StopLoopAnimation());
    }
    public void OnJackpot()
    {
        if (_IsJackPot)
        {
            _IsJackPot = false;
            _TextJackPot.text = "JackPot Disabled";
        }
        else
        {
            _IsJackPot = true;
            _TextJackPot.text = "JackPot Enabled";
        }
    }

    IEnumerator StopLoopAnimation()
    {
        for(int i = 0; i < _ListSlotAnimation.Count; i++)
        {
            // Adds one because PlayLoopAnimation uses StopAnim 0 while the reel is looping.
            _ListSlotAnimation[i].StopLoopAnimation(_ListDropdownAnimation[i].value + 1);
            yield return new WaitForSeconds(_WaitStop);
        }

        yield return new WaitForSeconds(_WaitBlurDisable);
    }
    

    IEnumerator StartLoopAnimation()
    {
        for (int i = 0; i < _ListSlotAnimation.Count; i++)
        {
            _ListSlotAnimation[i].PlayLoopAnimation();
            yield return new WaitForSeconds(_WaitStart);
        }

        // Only the first three reels get set results, so at least three reels and three dropdowns
        // are needed.
        for(int i = 0; i < 3; i++)
        {
            _ListSlotAnimation[i].GetSuffleSlotSpriteList(_Dropdown[i].value);
        }
    }

    public Sprite GetSprite(slotItems aSlotItems)
    {
        switch (aSlotItems)
        {
            case slotItems.C:
                return _SpriteCoin;
            case slotItems.B:
                return _SpriteBag;
            case slotItems.A:
                return _SpriteAttack;
            case slotItems.E:
                return _SpriteEnergy;
            case slotItems.R:
                return _SpriteRaid;
            case slotItems.S:
                return _SpriteShield;
            case slotItems.J:
                return _SpriteJackPot;
            // Any value outside the enum falls back to the coin sprite.
            default:
                return _SpriteCoin;
        }
    }

    public void OnValueChange(int aDropDownIndex)
    {
        // aDropDownIndex is 1-based: 1 reads _Dropdown[0].
        if (aDropDownIndex == 1)
        {
            int indexValue = _Dropdown[0].value;

            // Value 7 is past the last of the seven _Items entries, so it wraps back to 0 and the
            // dropdown is reset to match.
            if (indexValue == 7)
            {
                _Dropdown[0].value = 0;
                indexValue = 0;
            }

            print(_Items[indexValue]);
        }
        if (aDropDownIndex == 2)
        {
            int indexValue = _Dropdown[1].value;

            if (indexValue == 7)
            {
                _Dropdown[1].value = 0;
                indexValue = 0;
            }

			print(_Items[indexValue]);
		}
		if(aDropDownIndex == 3)
		{
            int indexValue = _Dropdown[2].value;

            if (indexValue == 7)
            {
                _Dropdown[2].value = 0;
                indexValue = 0;
            }

			print(_Items[indexValue]);
		}
	}

    public void OnAnimationValueChange(int aDropDownIndex)
    {
        if (aDropDownIndex == 1)
        {
            int indexValue = _ListDropdownAnimation[0].value;
        }
        if (aDropDownIndex == 2)
        {
            int indexValue = _ListDropdownAnimation[1].value;

        }
        if (aDropDownIndex == 3)
        {
            int indexValue = _ListDropdownAnimation[2].value;

        }
        if (aDropDownIndex == 4)
        {
            int indexValue = _ListDropdownAnimation[3].value;

        }
        if (aDropDownIndex == 5)
        {
            int indexValue = _ListDropdownAnimation[4].value;

        }
        if (aDropDownIndex == 6)
        {
            int indexValue = _ListDropdownAnimation[5].value;

        }
        if (aDropDownIndex == 7)
        {
            int indexValue = _ListDropdownAnimation[6].value;

        }
        if (aDropDownIndex == 8)
        {
            int indexValue = _ListDropdownAnimation[7].value;

        }
	}
}
