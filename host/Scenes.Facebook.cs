// The Gameplay scene's Facebook part (J18): the restaurant's avatar, the settings popup's Facebook
// button (login / logout) and the share and invite buttons. The menu's Facebook entry is the
// navigation part's.
using UnityEngine;

namespace Host
{
    public static partial class Scenes
    {
        static void SetupFacebook()
        {
            RestaurantManager restaurant = SceneKit.Shared<RestaurantManager>();
            restaurant._UserAvatar = SceneKit.Child(restaurant.gameObject, "_UserAvatar");
            restaurant._UserAvatar.AddComponent<UserAvatar>();

            // The popup prefabs persist: the button is added once.
            GenericPopup settings = LaunchPopup("pfSettingsPopup");
            if (settings.transform.Find("FacebookButton") == null)
            {
                SceneKit.Button(settings.gameObject, "FacebookButton", settings, "OnFacebookTapped");
            }

            GameObject share = SceneKit.Root("FacebookShare");
            SceneKit.Button(share, "ShareButton", FBHandler.Instance, "FBShare");
            SceneKit.Button(share, "InviteAllButton", FBHandler.Instance, "FBInviteAll");
            SceneKit.Button(share, "InviteAppFriendsButton", FBHandler.Instance, "FBInviteAppFriends");
        }
    }
}
