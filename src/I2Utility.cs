/*
 * Localized-text helper reached through a static Instance. GetTermValue looks up a term's
 * translation by a fixed column per language. InsertValueInString fills a "##" placeholder.
 * _I2Initialized is set by ImportCSVFile once every CSV is merged.
 */
using System;

using I2.Loc;

using UnityEngine;

public class I2Utility : MonoBehaviour
{
	public bool _I2Initialized = false;
	public LanguageSource _LanguageSource;
	public ImportCSVFile _RefImportCSVFile;
	private int LanguageId;

	private static I2Utility sInstance;
	public static I2Utility Instance {
		get {
			return sInstance;
		}
	}

    void Awake()
	{
		// The last instance to run Awake becomes Instance.
		sInstance = this;
	}

	public string GetTermValue( string aKey )
	{
		string aValue = aKey;

		TermData aTermData = LocalizationManager.GetTermData(aKey);
		if (aTermData != null) {

			// For example, Spanish reads column 1; any language other than these four returns the
			// key unchanged.
			if (LocalizationManager.CurrentLanguage == "English") {
				aValue = aTermData.Languages [0];
			} else if (LocalizationManager.CurrentLanguage == "Spanish") {
				aValue = aTermData.Languages [1];
			} else if (LocalizationManager.CurrentLanguage == "French") {
				aValue = aTermData.Languages [2];
			} else if (LocalizationManager.CurrentLanguage == "German") {
				aValue = aTermData.Languages [3];
			}
		}

		return aValue;
	}

	public string InsertValueInString( string aString, string value )
	{
		// Replaces every "##" occurrence, not just the first.
		return aString.Replace ("##", value);
	}
}
