/*
 * Shows the level complete title and medal for a league rank. Ranks 1 to 3 get their own medal at
 * full scale; any other rank gets medals[3] scaled to 0.8, with the rank number as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiLeaderboardLevelComplete : MonoBehaviour 
{
	public Sprite[] medals;
    public Image medalRenderer;
    public Text mLevelCompleteTitle;
    public Text mRankText;
	
	public void SetInfo(int playerRank)
	{
		mLevelCompleteTitle.text = GetLevelCompleteText (playerRank);
		if (playerRank <= 3)
		{
			medalRenderer.transform.localScale = Vector3.one;
        	// Rank must be at least 1 here, since rank 1 uses medals[0].
        	medalRenderer.sprite = medals[playerRank - 1];
			mRankText.text = string.Empty;
		}
		else
		{
			medalRenderer.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
			medalRenderer.sprite = medals[3];
			mRankText.text = playerRank.ToString();
		}
	}
	
	private string GetLevelCompleteText(int playerRank)
	{
		// Rank 5, for example, gives GREAT WORK!, and ranks 7 and up get the last message.
		if (playerRank <= 3)
		{
			return "CONGRATULATIONS!";
		}
		else if (playerRank <= 6)
		{
			return "GREAT WORK!";
		}
		else 
		{
			return "YOU CAN DO BETTER!";
		}
	}
}
