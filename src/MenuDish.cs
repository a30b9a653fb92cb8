using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A dish of the carnival menu as it travels the conveyor belt, the cooking table and the ready
/// table: its picture, its id and how long it cooks.
/// </summary>
public class MenuDish : MonoBehaviour
{
    public Image _DishImage;
    public int _DishID;
    /// <summary>
    /// Seconds on the cooking table.
    /// </summary>
    public float _CookingTime = 3f;
}
