// The rewarded videos and in-app purchases part of the Gameplay scene (J6, J25): the restaurant's
// watch-video button (the slot's and the top bar's store button are the slot and navigation
// parts'), and the store and purchase-successful popups' tabs, product and collect buttons.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        // The store's lists by tab (1 coins, 2 cards and 3 pet treats, as the callers open them).
        const int StoreTabs = 4;
        const int StorePetTab = 3;

        static void SetupAds()
        {
            RestaurantManager restaurant = SceneKit.Shared<RestaurantManager>();
            restaurant.button_WatchVideo = SceneKit.Button(restaurant.gameObject, "WatchVideoButton", restaurant, "WatchVideoForCoins");

            // The popup prefabs are the launch scene's; they are set up once.
            foreach (PopupManager.PopupPrefab popup in PopupManager.Instance._ListPopupPrefabs)
            {
                if (popup._Prefab.transform.Find("Tabs") != null || popup._Prefab.transform.Find("CollectButton") != null)
                {
                    continue;
                }
                if (popup._Prefab is StorePopup)
                {
                    SetupStore((StorePopup)popup._Prefab);
                }
                else if (popup._Prefab is PetFoodPurchaseSuccessfulPopup || popup._Prefab is PetXPPurchaseSuccessfulPopup)
                {
                    SceneKit.Button(popup._Prefab.gameObject, "CollectButton", popup._Prefab, "CollectButtonClicked");
                }
            }
        }

        static void SetupStore(StorePopup store)
        {
            GameObject tabs = SceneKit.Child(store.gameObject, "Tabs");
            store._ListPanels = new GameObject[StoreTabs];
            store._ImageTabs = new Image[StoreTabs];
            for (int i = 0; i < StoreTabs; i++)
            {
                Button tab = SceneKit.Button(tabs, "Tab" + i, store, "ShowList", i);
                store._ImageTabs[i] = tab.gameObject.AddComponent<Image>();
                store._ListPanels[i] = SceneKit.Child(store.gameObject, "List" + i);
            }
            foreach (string product in new[] { IAPManager.PRODUCT_PET_FOOD, IAPManager.PRODUCT_PET_XP })
            {
                SceneKit.Button(store._ListPanels[StorePetTab], product, store, "OnProductTapped", product);
            }
        }
    }
}
