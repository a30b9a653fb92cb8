/// <summary>
/// One stop pattern of the slot reels: the stop animation index of each reel, in reel order.
/// </summary>
[System.Serializable]
public class SlotSpiningAnim
{
    public int[] _SlotSpiningAnim;
}
