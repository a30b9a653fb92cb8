/*
 * Fills a banner in one of two modes: a next-season title with the league name for the player's
 * level, or a free end-state title and body. Each mode blanks the other mode's texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiLeaderboardNewLeague : MonoBehaviour
{
    public Text tNewLeagueTitle;
    public Text tNewLeagueName;

    public Text tEndStateTitle;
    public Text tEndStateBody;

    public void SetInfo(string sNewLeagueName)
    {
        LocalizeKey nextSeasonKey = (LocalizeKey)System.Enum.Parse(typeof(LocalizeKey), LocalizeKey.K_Next_Season.ToString());
        string nextSeasonTitle = I2Utility.Instance.GetTermValue(nextSeasonKey.ToString());

        // The league key is "K_" plus the theme at index pLevel - 1, so level 1 reads the first
        // theme; Enum.Parse throws if no LocalizeKey has that name.
        LocalizeKey leagueKey = (LocalizeKey)System.Enum.Parse(typeof(LocalizeKey), ("K_" + StaticGameData.Instance._ThemeOrderDataList[(ProfileManager.Instance.pLevel - 1)]));
        string leagueName = I2Utility.Instance.GetTermValue(leagueKey.ToString());

        tNewLeagueTitle.text = nextSeasonTitle;
        tNewLeagueName.text = leagueName;

        tEndStateTitle.text = string.Empty;
        tEndStateBody.text = string.Empty;

    }

    public void SetEndStateInfo(string sTitle,string sBody)
    {
        tNewLeagueTitle.text ="";
        tNewLeagueName.text = "";

        tEndStateTitle.text = sTitle;
        tEndStateBody.text = sBody;
    }
}
