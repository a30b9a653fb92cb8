using System.Collections.Generic;
using Firebase.Analytics;

/// <summary>
/// The game's own event log: an event name, up to ten free values, then the player's coins,
/// spins, stars, shields and rank at that moment. Sent through Firebase Analytics; empty values
/// are left out.
/// </summary>
public class AnalyticsCheck
{
    static AnalyticsCheck sInstance;

    public static AnalyticsCheck Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new AnalyticsCheck();
            }
            return sInstance;
        }
    }

    /// <summary>
    /// Set from the remote config: false for preview builds. Events are tagged with it.
    /// </summary>
    public bool ProductionBuild { get; set; }

    public void LogEvent(string aEventName, string aParam1, string aParam2, string aParam3, string aParam4, string aParam5,
                         string aParam6, string aParam7, string aParam8, string aParam9, string aParam10,
                         string aCoins, string aSpins, string aStars, string aShields, string aRank)
    {
        string[] lNames = { "param1", "param2", "param3", "param4", "param5", "param6", "param7", "param8", "param9", "param10",
                            "coins", "spins", "stars", "shields", "rank" };
        string[] lValues = { aParam1, aParam2, aParam3, aParam4, aParam5, aParam6, aParam7, aParam8, aParam9, aParam10,
                             aCoins, aSpins, aStars, aShields, aRank };

        List<Parameter> lParameters = new List<Parameter>();
        for (int i = 0; i < lValues.Length; i++)
        {
            if (!string.IsNullOrEmpty(lValues[i]))
            {
                lParameters.Add(new Parameter(lNames[i], lValues[i]));
            }
        }
        lParameters.Add(new Parameter("production", ProductionBuild ? "1" : "0"));
        FirebaseAnalytics.LogEvent(aEventName, lParameters.ToArray());
    }
}
