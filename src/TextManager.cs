/*
 * Shows the current I2 language in a label at scene start. Instance holds the last instance to
 * wake.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;


public class TextManager : MonoBehaviour
{
	#region variable
	[SerializeField]
	private Text ltext;
	[SerializeField]
	private Text t1text;
	[SerializeField]
	private Text t2text;
	[SerializeField]
	private Text t3text;
	[SerializeField]
	string s1text;
	#endregion

	#region mono

	public static TextManager Instance;
	void Awake()
	{
		Instance = this;	
	}

	void Start()
	{
		SetText();
	}


	#endregion

	#region localization

	public void SetText()
	{
		// For example, it shows "Language : English".
		ltext.text = "Language : " + LocalizationManager.CurrentLanguage;
	}

	#endregion

}
