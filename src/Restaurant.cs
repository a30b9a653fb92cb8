using UnityEngine;

// This class is used to set the ConveyorBelt and ReadyTable for menu

public class Restaurant : StateMachine
{
    [System.Serializable]
    public class Dimensions
    {
        public float _TableHeight = 0.2f;
    }

    //Public Variables

    [SerializeField]
    protected int _RestaurantID;    //This Restaurant ID is same for all themes ex. ID of BBQ, Ice Cream and Biryani are same.
    public Collider _TouchCollider;     //Touch Collider is attached to the Conveyor Belt
    public ConveyorBelt _ConveyorBelt;  //Conveyer BElt ref
    public ReadyTable _ReadyTable;      //Table for showing ready dishes
    public Camera _RestaurantCamera;    //Ref of the camera attached to the subcamera in Dish Menu scene 
    public ThemeData mTempThemeData;    //Ref for current theme data
    public DishDetails[] _DishDetails;
    public Dimensions _Dimensions;      //Reference for Table height for all restaurant
    public MenuDish mDishPicked { get; set; }   //Ref for dish picked by user
    public Matrix4x4 mPrespectiveMatrix { get; private set; }       

    //All Methods

    public override void Start()
    {
        base.Start();

        // Builds the projection from the restaurant camera's current settings; it is not rebuilt
        // if the camera changes later.
        mPrespectiveMatrix = Matrix4x4.Perspective(_RestaurantCamera.fieldOfView, _RestaurantCamera.aspect, _RestaurantCamera.nearClipPlane, _RestaurantCamera.farClipPlane);
        mTempThemeData = ProfileManager.Instance._CurrThemeData;
        // _DishDetails needs at least as many entries as the theme has dish details, or the index
        // goes out of range.
        for (int i = 0; i < mTempThemeData._RestaurantDishDetail.Count; i++)
        {
            SetDishDetails(i);
        }
    }

    /// <summary>
    /// Sets Dish Details on the dishes
    /// </summary>
    /// <param name="index"></param>
    private void SetDishDetails(int index)
    {
        int dishLevel = ProfileManager.Instance._UserProfile._UserScriptData.DishLevel(index);
        print(dishLevel);
        // A level below one means the dish is not unlocked yet: its info is still set, but its
        // sprite is hidden.
        if (dishLevel - 1 < 0)
        {
            _DishDetails[index].SetInfo(index, mTempThemeData, dishLevel);
            _DishDetails[index]._DishSpriteRendere.gameObject.SetActive(false);
        }
        else
        {
            _DishDetails[index].SetInfo(index, mTempThemeData, dishLevel);
        }
    }
}
