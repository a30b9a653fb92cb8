/*
 * Enemy-attack screen. It registers with its parent as "ENEMYATTACK" before the base Awake runs,
 * and adds no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


public class UiEnemyAttack : UIScreen
{
    protected override void Awake()
    {
        Init("ENEMYATTACK", false, true, _Parent);
        _Parent.AddScreen(this);

        base.Awake();
    }

    private void OnEnable()
    {


    }

    private void OnDisable()
    {

    }
    public override void CloseScreen()
    {
        base.CloseScreen();

    }
}
