/*
 * Fills one map level tile with its icon sprite, a localized "<season> <number> : <theme name>"
 * label and its lock state. Unlock reveals the path icons one per second, clears the lock, then
 * invokes the caller's callback. The theme name key is built from StaticGameData's theme order
 * entry for the level.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class MapLevelDetails : MonoBehaviour 
{
	[SerializeField]
	private Image m_RestroIcon;
	[SerializeField]
	private Text m_RestroIconText;
	[SerializeField]
	private GameObject m_LockIcon;
	[SerializeField]
	private GameObject[] m_TomatoPathIcon;
	[SerializeField]
	private Material m_GrayScaleMat;
	[SerializeField]
	private bool m_IsLock;

	/// <summary>
	/// One cached wait object is reused for every one-second yield in Unlock.
	/// </summary>
	WaitForSeconds m_OneSeconds = new WaitForSeconds(1.0f);
    
    //Map icon details
	public void SetLevelDetails(int levelNo, Sprite img, bool isLock = true)
	{
		if (img != null)
        {
            m_RestroIcon.sprite = img;
		}

		string themeValue = I2Utility.Instance.GetTermValue(LocalizeKey.K_Season.ToString());
		string postfix     = "K_" + StaticGameData.Instance._ThemeOrderDataList[levelNo].ToString();
		// If the entry prints as X, the key is K_X; Enum.Parse throws when no LocalizeKey member
		// has that name.
		LocalizeKey themeNameKey = (LocalizeKey)System.Enum.Parse(typeof(LocalizeKey), postfix);
		string themeNameValue = I2Utility.Instance.GetTermValue(themeNameKey.ToString());

		// levelNo is zero-based, so level 0 is labelled "<season> 1 : <theme name>".
		m_RestroIconText.text = themeValue + " " + (levelNo + 1) + " : " + themeNameValue;
		// When the profile's _LastLevel equals this tile's displayed number, the theme name is
		// replaced with the untranslated "Coming Soon".
		if (ProfileManager.Instance._UserProfile._UserScriptData._LastLevel == levelNo + 1)
		{
			m_RestroIconText.text = themeValue + " " + (levelNo + 1) + " : " + "Coming Soon";
		}

		// Level 0 is always shown unlocked, whatever isLock says.
		if (levelNo != 0)
		{
			SetLock(isLock);
		}
		//Teasure map
		else
		{
			m_RestroIcon.material = null;
			m_IsLock              = false;
			m_LockIcon.SetActive(false);
		}
	}

	public IEnumerator Unlock(UnityAction callback)
	{
		yield return null;

		// Each icon pops from 1.3 to 1 with an elastic ease over 0.5 seconds; three icons take
		// about three seconds, then one more second before the callback.
		for (int i = 0; i < m_TomatoPathIcon.Length; i++)
		{
			m_TomatoPathIcon[i].SetActive(true);
			m_TomatoPathIcon[i].transform.localScale = Vector3.one * 1.3f;
			LeanTween.scale(m_TomatoPathIcon[i], Vector3.one, 0.5f).setEaseOutElastic();
			yield return m_OneSeconds;
		}
		SetLock(false);

		yield return m_OneSeconds;
		callback();
	}

	public bool getLockStatus()
	{
		return m_IsLock;
	}

	public void SetLock(bool isLock)
	{
		// Passing true changes nothing, so locked visuals stay as they already are.
		if (isLock == false)
        {
		    m_RestroIcon.material = null;
		    m_IsLock = false;
		    m_LockIcon.SetActive(false);

		    for (int i = 0; i < m_TomatoPathIcon.Length; i++)
		    {
			    m_TomatoPathIcon[i].SetActive(true);
		    }
		}
	}
}
