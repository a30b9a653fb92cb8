using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds at most one finished dish; a null mDish means the slot is free.
/// </summary>
public class ReadyTableSlot : MonoBehaviour
{
	public Image _DishImage;    //Image of the DishImage
    private ReadyTable mTable;   //ReadyTable it self
    private RectTransform mDishRectTransform;  //Dish transform
    private MenuDish mDish;    //MenuDish Containing all the things like price and all 
    private Vector3 mOriginalDishPos; //mDish's  original Position

    /// <summary>
    /// True if mDish is null otherwise False
    /// </summary>
    public bool IsEmpty()
    {
        return mDish == null;
    }

    /// <summary>
    /// Assigns mDish to the menu dish and sets it position to table
    /// </summary>
    public void SetDish(MenuDish dish)
    {
        mDish = dish;

        // The dish must not be null, since its sprite is read with no check.
        _DishImage.sprite = dish._DishImage.sprite;

        // Starts the image at the cooking table's offset point, so Update can slide it back to the
        // slot's own position.
        mDishRectTransform.position = mTable.mRestaurant._ConveyorBelt._CookingTable.mDishOffsetImageRect.position;
    }

    // Use this for initialization
    void Start()
    {
        mTable = GetComponentInParent<ReadyTable>();
        mDishRectTransform = _DishImage.GetComponent<RectTransform>();

        // Records the resting position once in Start; SetDish later moves the image away from it.
        mOriginalDishPos = mDishRectTransform.position;
    }

    // Update is called once per frame
    void Update()
    {
        //POP-UP Dish Animation
        if(mDish != null)
        {
            // Moves five percent of the remaining distance per unit of deltaTime, which gives an
            // ease-out pop.
            mDishRectTransform.position = Vector3.Lerp(mDishRectTransform.position,mOriginalDishPos,Time.deltaTime * 5.0f);
            _DishImage.color = Color.white;
        }
        else
        {
            Color col = new Color(1.0f,1.0f,1.0f,0.0f);
            _DishImage.color = Color.Lerp(_DishImage.color,col,Time.deltaTime * 3.0f);
        }
    }
}
