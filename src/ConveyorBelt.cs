/*
 * Queues dishes in slots and feeds the front one to the cooking table whenever the table is idle.
 */
using UnityEngine;

public class ConveyorBelt : MonoBehaviour
{
    public ConveyorBeltSlot[] _ConveyorSlots;
   

    public CookingTable _CookingTable;
    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Returns the first empty slot in array order, or null when all are full.
    /// </summary>
    public ConveyorBeltSlot GetEmptySlot() {
		for (int i = 0; i < _ConveyorSlots.Length; i++) {
			if (_ConveyorSlots [i].EmptySlot ()) {
				return _ConveyorSlots[i];
			}
		}
        return null;
	}

    MenuDish PopDish() {
        // Only the front slot is checked, so dishes behind an empty front slot are not popped.
        if (_ConveyorSlots[0].EmptySlot())
        {
            return null;
        }

        MenuDish toReturn = _ConveyorSlots[0].GetDish();

        // Shifts every dish forward one slot: [A, B, empty] returns A and leaves [B, empty,
        // empty].
        for (int i = 0; i < _ConveyorSlots.Length-1; i++) {
            _ConveyorSlots[i].SetDish(_ConveyorSlots[i + 1].GetDish(), true);
        }
        _ConveyorSlots[_ConveyorSlots.Length - 1].SetDish(null, false);
        return toReturn;
    }

    // Update is called once per frame
    void Update()
    {
        if (_CookingTable.IsIdle()) {
            MenuDish dish = PopDish();
			if (dish != null) {
				_CookingTable.SetDishForCooking (dish);
			}
        }
    }
}
