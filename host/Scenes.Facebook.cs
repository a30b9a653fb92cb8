// The Gameplay scene's Facebook part (J18): the restaurant's avatar, the settings popup's Facebook
// button (login / logout) and the share and invite buttons. The menu's Facebook entry is the
// navigation part's.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static partial void SetupFacebook()
        {
            RestaurantManager restaurant = SceneKit.Shared<RestaurantManager>();
            if (restaurant._UserAvatar == null)
            {
                restaurant._UserAvatar = SceneKit.Child(restaurant.gameObject, "_UserAvatar");
            }
            if (restaurant._UserAvatar.GetComponent<UserAvatar>() == null)
            {
                restaurant._UserAvatar.AddComponent<UserAvatar>();
            }

            // The popup prefabs persist: the button is added once.
            foreach (PopupManager.PopupPrefab popup in PopupManager.Instance._ListPopupPrefabs)
            {
                if (popup._Id == "pfSettingsPopup" && popup._Prefab.transform.Find("FacebookButton") == null)
                {
                    SceneKit.Button(popup._Prefab.gameObject, "FacebookButton", popup._Prefab, "OnFacebookTapped");
                }
            }

            GameObject share = SceneKit.Root("FacebookShare");
            SceneKit.Button(share, "ShareButton", FBHandler.Instance, "FBShare");
            SceneKit.Button(share, "InviteAllButton", FBHandler.Instance, "FBInviteAll");
            SceneKit.Button(share, "InviteAppFriendsButton", FBHandler.Instance, "FBInviteAppFriends");
        }
    }
}
