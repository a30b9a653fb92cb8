/// <summary>
/// Dish kinds: nothing, food or drink, valued 0 to 2.
/// </summary>
public enum DISHTYPE
{
    NOTHING,
    FOOD,
    DRINK
}
