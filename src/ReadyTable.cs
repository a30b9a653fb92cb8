using UnityEngine;

//Class for ReadyTable containing ReadyTableSolit
// Attach it to Conveyor_Belt's child -  Ready_Table
public class ReadyTable : MonoBehaviour
{

    public Restaurant mRestaurant { get; private set; }
	public ReadyTableSlot[] _ReadyTableSlots;

    // Use this for initialization
    void Start()
    {
        mRestaurant = GetComponentInParent<Restaurant>();
    }

    /// <summary>
    /// It will return the empty Ready Table Slot if there is any otherwise it will return NULL
    /// </summary>
    public ReadyTableSlot GetEmptySlot()
    {
        // Scans in array order, so the lowest-index empty slot always fills first; returns null
        // when every slot holds a dish.
        for(int i = 0; i < _ReadyTableSlots.Length; ++i)
        {
            if(_ReadyTableSlots[i].IsEmpty())
            {
                return _ReadyTableSlots[i];
            }
        }

        return null;
    }

    // Update is called once per frame
    void Update()
    {

    }
}
