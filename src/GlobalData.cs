/*
 * A serializable holder of global spin, XP and card-atlas settings, all stored as ints.
 */
using System;

// First row of GlobalData.json (StaticGameData.pGlobalDataInstance).
[Serializable]
public class GlobalData
{
    public int _MaxSpinCount;
    public int _SpinTimer;
    public int _SpinCountPerTime;
    public int _XpPerSpin;
    public int _DailySpinRefreshDuration;
    public int _CardSetAtlasCount;
}
