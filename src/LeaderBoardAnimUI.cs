using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player's marker on the league leaderboard: it moves row by row from the rank the player had
/// when the board was last seen to the current rank, showing each rank on the way.
/// </summary>
public class LeaderBoardAnimUI : MonoBehaviour
{
    public RectTransform _Marker;
    public Text _TextRank;
    public float _RowHeight = 100f;

    public void ShowAnimation(int aFromRank, int aToRank, float aTimePerRank, bool aIsInstant)
    {
        StopAllCoroutines();
        if (aIsInstant || aFromRank == aToRank)
        {
            SetRank(aToRank);
            return;
        }
        StartCoroutine(MoveRank(aFromRank, aToRank, aTimePerRank));
    }

    IEnumerator MoveRank(int aFromRank, int aToRank, float aTimePerRank)
    {
        int lStep = aToRank > aFromRank ? 1 : -1;
        for (int lRank = aFromRank; lRank != aToRank; lRank += lStep)
        {
            SetRank(lRank);
            yield return new WaitForSeconds(aTimePerRank);
        }
        SetRank(aToRank);
    }

    void SetRank(int aRank)
    {
        _TextRank.text = aRank.ToString();
        _Marker.anchoredPosition = new Vector2(_Marker.anchoredPosition.x, -(aRank - 1) * _RowHeight);
    }
}
