/*
 * Builds one gift row per friend each time the popup is enabled while the user is logged in. It
 * asks for the friend list and, in the callback, reads the list from the user profile and replaces
 * the rows it made before. The rows it creates are tracked in a list so the next rebuild can
 * destroy them.
 */
using System.Collections.Generic;
using UnityEngine;

public class GiftsPopup : GenericPopup
{
    public GameObject _PfItemPopup;
    List<GameObject> mListItems = new List<GameObject>();
    void OnEnable()
    {
        // When the user is not logged in, rows left from an earlier enable stay on screen.
        if (FBHandler.Instance._IsLoggedIn)
        {
            GSHelper.Instance.GetFriendList(() =>
            {
                var list = ProfileManager.Instance._UserProfile._UserScriptData._FriendsList;

                // Every enable replaces the rows of the last one with a new row per friend.
                for (int i = 0; i < mListItems.Count; i++)
                {
                    Destroy(mListItems[i]);
                }
                mListItems.Clear();
                for (int i = 0; i < list.Count; i++)
                {
                    // The prefab must carry a GiftItems component, otherwise GetComponent returns
                    // null and the following call throws.
                    GameObject item= Instantiate(_PfItemPopup, this.transform);
                    mListItems.Add(item);
                    item.GetComponent<GiftItems>().SetDP(list[i].DP, list[i].NAME);
                }
            });
        }
    }
    public void OnClickResult(int id)
    {
        if (id == 0)
        {

        }
    }
}
