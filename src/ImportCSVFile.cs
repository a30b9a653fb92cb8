/*
 * Loads localization CSVs after the game-launch download checkpoint. Start subscribes
 * HandleFileDownloadSuccess to FileManager's events, or calls it at once if that checkpoint
 * already finished. The handler then requests every URL in WebServiceURL. Each returned text is
 * merged into the first I2 source and all localized components are refreshed. mDownloadCount
 * tracks completed imports, and reaching the URL count marks I2Utility as initialized.
 */
using System;
using System.Collections.Generic;
using System.IO;

using I2.Loc;

using UnityEngine;
using UnityEngine.UI;

public class ImportCSVFile : MonoBehaviour
{

	public bool FromServer;
	public List<string> WebServiceURL = new List<string>();

	private int mDownloadCount;

	#region mono

	void OnEnable()
	{
	}

	void OnDisable()
	{
	}

	void Start()
	{
		if (!FileManager.Instance.GetDownloadStatus(CMSUtility.FileDownloadCheckPoint.eGameLaunchCheckPoint))
		{
			FileManager.Instance.RegisterFileEvents(HandleFileDownloadSuccess);
		}
		else
		{
			HandleFileDownloadSuccess(CMSUtility.FileDownloadCheckPoint.eGameLaunchCheckPoint);
		}
	}

	void HandleFileDownloadSuccess(CMSUtility.FileDownloadCheckPoint aCheckPoint)
	{
		if (aCheckPoint == CMSUtility.FileDownloadCheckPoint.eGameLaunchCheckPoint)
		{
			// Unsubscribing first means a repeated launch-checkpoint event cannot start the
			// downloads a second time.
			FileManager.Instance.UnRegisterFileEvents(HandleFileDownloadSuccess);

			for( int i = 0; i < WebServiceURL.Count; i++ )
				StartCoroutine(FileManager.Instance.GetFileData(string.Empty, WebServiceURL[i],false, (str)=>{IntialPointLocalizationCSV( str );}));
		}
	}

	void IntialPointLocalizationCSV(string aCSVfile)
	{
		AddLocalizeFile(aCSVfile);
		mDownloadCount++;

		// With three URLs, the flag is set on the third callback; with an empty list no download
		// runs, so this path never sets it.
		if( mDownloadCount >= WebServiceURL.Count )
			I2Utility.Instance._I2Initialized = true;

		
	}

	public void AddLocalizeFile( string aCSVfile )
	{
		Debug.LogWarning( "Merge file" );
		// Requires at least one registered source; comma is the column separator.
		LocalizationManager.Sources[0].Import_CSV(string.Empty, aCSVfile, eSpreadsheetUpdateMode.Merge, ',');
		
		LocalizationManager.LocalizeAll(false);

	}



	private bool IsSourceAdded()
	{
		if (LocalizationManager.Sources.Count > 0) { return true; }
		return false;
	}


	private void ReadCSVFrom_StreamingFolder(string aURL)
	{
		try
		{
			// Check for file.
			string csvFile = System.IO.File.ReadAllText(aURL);

			// Import CSV.
			IntialPointLocalizationCSV(csvFile);

		}
		catch (Exception ex)
		{
			// A failed read is only logged, so mDownloadCount is not advanced.
			Debug.LogWarning("Unable to load Localization data" + ex);
		}

 	 }
	#endregion mono

}
