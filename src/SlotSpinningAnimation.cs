/*
 * Drives one reel. It sets the Animator parameters that start and stop the spin loop, fills the
 * reel's icon renderers from a symbol list whose second entry is the landed result, and swaps
 * those icons between sharp and blurred sprites. SlotSpinningHandler supplies the sprites and the
 * jackpot setting. While this component is enabled, the reel's animator speed follows
 * SpinController's continue-spin status.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SlotSpinningAnimation : MonoBehaviour
{
    #region Variables
    public Animator _Animator;
    public float _animationSpeed = 1.5f;
    public List<SpriteRenderer> _ListSRSlotIcon = new List<SpriteRenderer>();
    public int _StopIndex;
    /// <summary>
    /// Holds symbol indices as slotItems values and is filled by GetSuffleSlotSpriteList; after the
    /// first fill it holds 18 entries, three copies of a six-entry strip.
    /// </summary>
    public List<int> _ListSlotSprite = new List<int>();
    public bool IsThirdSlot;

    private int mRandomNo;
    private bool mIsDublicate;
    #endregion
    #region Main
    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        SpinController.OnContinueSpinStatusChanged += ContinueSpinStatusChanged;
    }

    void OnDisable()
    {
        SpinController.OnContinueSpinStatusChanged -= ContinueSpinStatusChanged;
    }

    #endregion
    #region Functions

    public void PlayLoopAnimation()
    {
        // Clears the previous stop choice before the loop starts again.
        _Animator.SetInteger("StopAnim", 0);
        _Animator.SetBool("IsLoop", true);
    }

    public void StopLoopAnimation(int aAnim)
    {
        _Animator.SetBool("IsLoop", false);
        _Animator.SetInteger("StopAnim", aAnim);
        Debug.Log("Stop Anim : " + aAnim);
    }

    public void ChangeSlotIcon(int aIndex, Sprite aSprite)
    {
        _ListSRSlotIcon[aIndex].sprite = aSprite;
    }

    public List<int> GetSuffleSlotSpriteList(int aItemResultSlot)
    {
        // Every entry is reset to -1 so that the duplicate check below only matches values placed
        // during this call.
        if (_ListSlotSprite.Count == 0)
        {
            for (int i = 0; i < 6; i++)
            {
                _ListSlotSprite.Add(-1);
            }
        }
        else
        {
            for (int i = 0; i < _ListSlotSprite.Count; i++)
            {
                _ListSlotSprite[i] = -1;
            }
        }

        // Index 1 always holds the landed result.
        _ListSlotSprite[1] = aItemResultSlot;

        for (int i = 0; i < 6; i++)
        {
            if (i != 1)
            {
                mIsDublicate = false;

                // With the jackpot on, the range 0..6 includes J, so the jackpot symbol can appear
                // among the filler symbols.
                if (SlotSpinningHandler.Instance._IsJackPot)
                {
                    mRandomNo = Random.Range(0, 7);

                }
                else
                {
                    mRandomNo = Random.Range(0, 6);
                }

                for (int j = 0; j < _ListSlotSprite.Count; j++)
                {
                    if (_ListSlotSprite[j] == mRandomNo)
                    {
                        mIsDublicate = true;
                        // A repeated value retries the same index. The loop ends because enough
                        // distinct values exist: 0..5, or 0..6 with the jackpot.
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

        int symbolCount = 6;

        // Makes entries 6-11 and 12-17 repeat entries 0-5. On the first call the list grows from 6
        // to 12 to 18 entries; on later calls it is already 18 long and the copies are rewritten
        // in place.
        for (int i = 0; i < 2; i++)
        {
            if (_ListSlotSprite.Count != symbolCount * 3)
            {
                for (int j = 0; j < symbolCount; j++)
                {
                    _ListSlotSprite.Add(_ListSlotSprite[j]);
                }
            }
            else
            {
                for (int j = symbolCount * (i + 1); j < symbolCount * (i + 2); j++)
                {
                    _ListSlotSprite[j] = _ListSlotSprite[j - (symbolCount * (i + 1))];
                }
            }
        }

        // Renderer i shows entry i, so this works with at most 18 renderers.
        for (int i = 0; i < _ListSRSlotIcon.Count; i++)
        {
            _ListSRSlotIcon[i].sprite = SlotSpinningHandler.Instance.GetSprite((SlotSpinningHandler.slotItems)_ListSlotSprite[i]);
        }

        return _ListSlotSprite;
    }

    #endregion

    private void ContinueSpinStatusChanged(bool isContinueSpin)
    {
        if (isContinueSpin)
        {
            // The faster speed applies only while continue-spin is on; otherwise the speed returns
            // to normal.
            _Animator.speed = _animationSpeed;
        }
        else
        {
            _Animator.speed = 1f;
        }
    }

    public void ChangeSprite(bool aIsBlured = false)
    {
        for (int i = 0; i < _ListSRSlotIcon.Count; i++)
        {
            if (aIsBlured)
            {
                // Blurred icons use a taller scale (0.75 by 1) than sharp icons (0.75 by 0.75).
                _ListSRSlotIcon[i].transform.localScale = new Vector3(0.75f, 1f, 1f);
            }
            else
            {
                _ListSRSlotIcon[i].transform.localScale = new Vector3(0.75f, 0.75f, 1f);
            }
            _ListSRSlotIcon[i].sprite = SlotSpinningHandler.Instance.GetSprite((SlotSpinningHandler.slotItems)_ListSlotSprite[i] , aIsBlured);
        }
    }
}
