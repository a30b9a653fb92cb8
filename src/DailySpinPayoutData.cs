/*
 * Serializable daily spin payouts, kept as two separate lists of wheel segments, one for the free
 * spin and one for the paid spin.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class DailySpinPayoutData
{
    public List<DailySpinPayout> _FreeDailySpinPayout = new List<DailySpinPayout>();
    public List<DailySpinPayout> _PaidDailySpinPayout = new List<DailySpinPayout>();
}

[Serializable]
public class DailySpinPayout
{
    public double _SpinCoinValue;
    public int _SpinPercentage;
    public string _DisplayText;
    public int _PaidSpinXmultiplier;
}
