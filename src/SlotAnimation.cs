/*
 * Drives one slot reel. It toggles the animator's loop and stop parameters, and builds the reel's
 * item list. GetSuffleSlotSpriteList places the result at position 1 and fills the other five
 * positions with distinct random items. It then repeats those six to 18 entries and assigns the
 * matching sprites to the reel's renderers.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlotAnimation : MonoBehaviour
{
    public SlotAnimationHandler _RefSlotAnimationHandler;
    /// <summary>
    /// Must hold no more renderers than the 18 entries the item list ends with.
    /// </summary>
    public List<SpriteRenderer> _ListSRSlotIcon = new List<SpriteRenderer>();
    public Animator _Animator;

    public List<int> _ListSlotSprite = new List<int>();
    int mRandomNo;
    bool mIsDublicate;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    public void PlayLoopAnimation()
    {
        _Animator.SetInteger("StopAnim", 0);
        _Animator.SetBool("IsLoop", true);
    }

    public void StopLoopAnimation(int aAnim)
    {
        _Animator.SetBool("IsLoop", false);
        _Animator.SetInteger("StopAnim", aAnim);
    }

    public void ChangeSlotIcon(int aIndex, Sprite aSprite)
    {
        _ListSRSlotIcon[aIndex].sprite = aSprite;
    }

    public List<int> GetSuffleSlotSpriteList(int aItemResultSlot)
    {
        // The first call creates six -1 entries; later calls reset every entry, including the
        // repeated copies, to -1 so the duplicate check starts clean.
        if(_ListSlotSprite.Count == 0)
        {
            for(int i = 0; i < 6; i++)
            {
                _ListSlotSprite.Add(-1);
            }
        }
        else
        {
            for(int i = 0; i < _ListSlotSprite.Count; i++)
            {
                _ListSlotSprite[i] = -1;
            }
        }
        _ListSlotSprite[1] = aItemResultSlot;
        for(int i = 0; i < 6; i++)
        {
            if (i != 1)
            {
                mIsDublicate = false;
                if (_RefSlotAnimationHandler._IsJackPot)
                {
                    // With the jackpot on, the draw can include 6, the J item; otherwise it is 0
                    // to 5.
                    mRandomNo = Random.Range(0, 7);
                }
                else
                {
                    mRandomNo = Random.Range(0, 6);
                }

                // A clash with any entry already placed decrements i, so the same slot is drawn
                // again.
                for(int j = 0; j < _ListSlotSprite.Count; j++)
                {
                    if(_ListSlotSprite[j] == mRandomNo)
                    {
                        mIsDublicate = true;
                        i--;
                        break;
                    }
                }

                if (!mIsDublicate)
                {
                    _ListSlotSprite[i] = mRandomNo;
                }
            }
        }
        // Copies entries 0-5 into 6-11 and 12-17. On the first call the list grows from 6 to 12 to
        // 18 by appending; once it has 18 entries, those positions are overwritten instead.
        int k = 6;
        for (int p = 0; p < 2; p++)
        {
            if (_ListSlotSprite.Count != k * 3)
            {
                for(int i = 0; i < k; i++)
                {
                    _ListSlotSprite.Add(_ListSlotSprite[i]);
                }
            }
            else
            {
                for(int i = k * (p + 1); i < k * (p + 2); i++)
                {
                    _ListSlotSprite[i] = _ListSlotSprite[i - k * (p + 1)];
                }
            }
        }

		for(int i = 0; i < _ListSRSlotIcon.Count; i++)
		{
			// Each int is cast to slotItems, so values 0 to 6 map to C, B, A, R, E, S, J in enum
			// order.
			_ListSRSlotIcon[i].sprite = _RefSlotAnimationHandler.GetSprite((SlotAnimationHandler.slotItems)_ListSlotSprite[i]);
		}

        return _ListSlotSprite;
    }
}
