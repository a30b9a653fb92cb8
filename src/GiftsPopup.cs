using UnityEngine;

public class GiftsPopup : GenericPopup
{
    public GameObject _PfItemPopup;
    void OnEnable()
    {
        // Friends are only requested when Facebook login is active; otherwise the popup stays
        // empty.
        if (FBHandler.Instance._IsLoggedIn)
        {
            GSHelper.Instance.GetFriendList(() =>
            {
                var list = ProfileManager.Instance._UserProfile._UserScriptData._FriendsList;

                // Every enable instantiates a new row per friend.
                for (int i = 0; i < list.Count; i++)
                {
                    GameObject _obj= Instantiate(_PfItemPopup, this.transform);
                    _obj.GetComponent<GiftItems>().SetDP(list[i].DP, list[i].NAME);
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
