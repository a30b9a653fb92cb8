/*
 * Child screen "Sachin" that registers with its Inspector-set parent on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiSachin : UIScreen
{
    protected override void Awake()
    {
        Init("Sachin", false, true, _Parent);
        _Parent.AddScreen(this);
        base.Awake();
    }

}
