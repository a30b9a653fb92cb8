/*
 * Holds one dish and mirrors it in _DishID, the slot image and the Animator bools "Allocated" and
 * "Highlight".
 */
using UnityEngine;
using UnityEngine.UI;

public class ConveyorBeltSlot : MonoBehaviour
{
    

    public int _DishID = -1;
    public Image _DishImage;
    

    public RectTransform _DropSlot;
    public Transform _Slot;

    private Animator mAnimator;
    public MenuDish mDish;

    public MenuDish GetDish()
    {
        return mDish;
    }

    public bool EmptySlot()
    {
        return mDish == null;
    }


    // Use this for initialization
    void Start()
    {
        // SetDish and Hightlight use this Animator, so they need Start to have run.
        mAnimator = GetComponent<Animator>();
    }

    public void Hightlight(MenuDish dish,bool highlight) {
        mAnimator.SetBool("Highlight", highlight);
        _DishImage.sprite = dish._DishImage.sprite;
        
    }

    public void SetDish(MenuDish dish,bool highlight) {
        mDish = dish;
        if (mDish != null)
        {
            _DishID = dish._DishID;
            // A non-null dish sets "Allocated" to the highlight argument and leaves "Highlight"
            // unchanged. A null dish sets _DishID to -1 and clears both bools but keeps the old
            // sprite.
            mAnimator.SetBool("Allocated", highlight);
            _DishImage.sprite = dish._DishImage.sprite;
        }
        else {
            _DishID = -1;
            mAnimator.SetBool("Allocated", false);
            mAnimator.SetBool("Highlight", false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }
}
