using UnityEngine;

/// <summary>
/// Short messages that Android shows as a toast; here they go to the log.
/// </summary>
public class ShowToast
{
    static ShowToast sInstance;

    public static ShowToast Instance
    {
        get
        {
            if (sInstance == null)
            {
                sInstance = new ShowToast();
            }
            return sInstance;
        }
    }

    public void ShowToastOnUiThread(string aMessage)
    {
        Debug.Log("[Toast] " + aMessage);
    }
}
