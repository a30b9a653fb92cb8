// The restaurant part of the Gameplay scene (jobs J7, J8, J16): the restaurant's dish slots, which
// the own, enemy and leaderboard restaurants all show, the restaurant screen and its upgrade
// screen with one tile a dish, the level complete and new league screens of the league
// leaderboard, and the map with its levels.
using Lean.Touch;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        const int DishSlots = 5;
        const int DishLevels = 5;

        static void SetupRestaurant()
        {
            UiGameplay gameplay = SceneKit.Shared<UiGameplay>();
            RestaurantManager manager = SceneKit.Shared<RestaurantManager>();
            UiResaurant screen = SceneKit.Shared<UiResaurant>();

            // The restaurant screen: its own, attack and leaderboard canvases, and the build button.
            screen._Parent = gameplay;
            screen._UiRestaurant = SceneKit.Child(screen.gameObject, "_UiRestaurant");
            screen._UiAttack = SceneKit.Child(screen.gameObject, "_UiAttack");
            screen._UiLeaderBoard = SceneKit.Child(screen.gameObject, "_UiLeaderBoard");
            screen._AttackLeaderBoard = SceneKit.Child(screen.gameObject, "_AttackLeaderBoard");
            screen._UiCanvasObject = screen._UiRestaurant;
            screen._CanvasObject = screen._UiRestaurant;
            screen._ButtonBuild = SceneKit.Button(screen._UiRestaurant, "BuildButton", screen, "ShowScreen", "Upgrade").gameObject;

            // The slot screen's restaurant button.
            UiSlot slot = SceneKit.Shared<UiSlot>();
            SceneKit.Button(slot._UiCanvasObject, "RestaurantButton", slot, "RestaurantScreen");

            // The restaurant in the world: background, items and one slot a dish.
            manager._2DUiTheme = SceneKit.Child(manager.gameObject, "_2DUiTheme");
            manager._RestaurantItems = SceneKit.Child(manager._2DUiTheme, "_RestaurantItems");
            manager._AttackItems = SceneKit.Child(manager._2DUiTheme, "_AttackItems");
            manager._Badge = SceneKit.Child(manager.gameObject, "_Badge");
            manager._BadgeText = SceneKit.Child<Text>(manager._Badge.transform, "_BadgeText");
            manager._SmokeFx = SceneKit.Prefab("SmokeFx");
            manager._BubbleFx = SceneKit.Prefab("BubbleFx");
            for (int i = 0; i < 3; i++)
            {
                manager.sprites_Emojis.Add(Sprite.CreateBlank("Emoji" + i));
                manager.sprites_Emoji_BGs.Add(Sprite.CreateBlank("EmojiBG" + i));
            }
            GameObject damage = DamagePrefab();
            manager._DishDetails = new DishDetails[DishSlots];
            manager._FixButtons = new GameObject[DishSlots];
            for (int i = 0; i < DishSlots; i++)
            {
                manager._DishDetails[i] = DishSlot(manager._RestaurantItems, i, damage);
                manager._FixButtons[i] = manager._DishDetails[i]._FixButton;
            }

            // The upgrade screen, a child screen of the restaurant screen: a tile a dish.
            UiUpgradeScreens upgrade = SceneKit.Shared<UiUpgradeScreens>();
            upgrade._Parent = screen;
            upgrade._ButtonClose = SceneKit.Button(upgrade.gameObject, "UpgradeClose", upgrade, "CloseScreen").gameObject;
            upgrade._Tiles = new System.Collections.Generic.List<UiUpgradeTile>();
            for (int i = 0; i < DishSlots; i++)
            {
                upgrade._Tiles.Add(UpgradeTile(upgrade, i));
            }

            // The end of a restaurant on the league leaderboard: the medal, then the new league.
            UiLeaderboardMain league = SceneKit.Shared<UiLeaderboardMain>();
            UiLeaderboardLevelComplete complete = SceneKit.Child<UiLeaderboardLevelComplete>(league, "LevelComplete");
            complete.medals = new[] { Sprite.CreateBlank("MedalGold"), Sprite.CreateBlank("MedalSilver"), Sprite.CreateBlank("MedalBronze"), Sprite.CreateBlank("Medal") };
            complete.medalRenderer = SceneKit.Child<Image>(complete, "Medal");
            complete.mLevelCompleteTitle = SceneKit.Child<Text>(complete, "Title");
            complete.mRankText = SceneKit.Child<Text>(complete, "Rank");
            league.mLevelComplete = complete;
            UiLeaderboardNewLeague newLeague = SceneKit.Child<UiLeaderboardNewLeague>(league, "NewLeague");
            newLeague.tNewLeagueTitle = SceneKit.Child<Text>(newLeague, "Title");
            newLeague.tNewLeagueName = SceneKit.Child<Text>(newLeague, "Name");
            newLeague.tEndStateTitle = SceneKit.Child<Text>(newLeague, "EndStateTitle");
            newLeague.tEndStateBody = SceneKit.Child<Text>(newLeague, "EndStateBody");
            league.mNewLeague = newLeague;

            SetupMap(gameplay);
        }

        // The damage marker: its first child holds the emoji, its background and its base at 1-3.
        static GameObject DamagePrefab()
        {
            GameObject prefab = SceneKit.Prefab("PfDamageAnimation");
            GameObject marker = SceneKit.Child(prefab, "Marker");
            SceneKit.Child(marker, "Smoke");
            SceneKit.Child<SpriteRenderer>(marker.transform, "Emoji");
            SceneKit.Child<SpriteRenderer>(marker.transform, "EmojiBG");
            SceneKit.Child<SpriteRenderer>(marker.transform, "EmojiBase");
            return prefab;
        }

        // A dish slot, tapped through its Lean selectable ("tap Dish<i>").
        static DishDetails DishSlot(GameObject parent, int index, GameObject damage)
        {
            GameObject go = SceneKit.Child(parent, "Dish" + index);
            DishDetails dish = go.AddComponent<DishDetails>();
            dish._Index = index;
            dish._DishSpriteRendere = SceneKit.Child<SpriteRenderer>(dish, "DishSprite");
            dish._AttackPoint = SceneKit.Child(go, "AttackPoint");
            dish._BoxCollider = go.AddComponent<BoxCollider2D>();
            dish._Buttonprite = go.AddComponent<LeanSelectable>();
            dish._Buttonprite.OnSelect.AddListener(dish.OnSpriteClick);
            dish._Animator = go.AddComponent<Animator>();
            dish._Animator.AddClip("PoppingOut", 0.5f, false);
            dish._FixButton = SceneKit.Child(go, "FixButton");
            dish._PfDamageAnimation = damage;
            SceneKit.LeaveEmpty(dish, "_DamageAnimation");
            SceneKit.LeaveEmpty(dish, "mDishFx");
            return dish;
        }

        // A tile: from/to images, the dish name, the cost, the buy button and a star a level.
        static UiUpgradeTile UpgradeTile(UiUpgradeScreens upgrade, int index)
        {
            UiUpgradeTile tile = SceneKit.Child<UiUpgradeTile>(upgrade, "Tile" + index);
            tile._TextDishName = SceneKit.Child<Text>(tile, "DishName");
            tile._Cost = SceneKit.Child<Text>(tile, "Cost");
            tile._BuyButton = SceneKit.Button(tile.gameObject, "Buy", upgrade, "onUpgradeButtonTapped", index);
            tile._BuyButton.gameObject.AddComponent<Image>();
            tile._BuyButtionText = SceneKit.Child<Text>(tile._BuyButton, "Label");
            tile._StarEnableColor = Color.yellow;
            tile._StarDisableColor = Color.gray;
            tile._BuyButtonTextColor = Color.white;
            tile._FixButtonTextShadowColor = Color.red;
            for (int i = 0; i < DishLevels; i++)
            {
                tile._ListStarImage.Add(SceneKit.Child<Image>(tile, "Star" + i));
                if (i < DishLevels - 1)
                {
                    tile._ListLineImage.Add(SceneKit.Child<Image>(tile, "Line" + i));
                }
            }
            return tile;
        }

        // The map, inside the gameplay screen: a level a theme, each with its lock icon, and the
        // close button.
        static void SetupMap(UiGameplay gameplay)
        {
            UiMapScreen map = SceneKit.Shared<UiMapScreen>();
            map.transform.SetParent(gameplay.transform, false);
            RectTransform content = SceneKit.Child<RectTransform>(map, "Content");
            SceneKit.Set(map, "m_rTransform", content);
            SceneKit.Set(map, "m_IconParent", SceneKit.Child(content.gameObject, "Icons").transform);
            SceneKit.Set(map, "m_LevelParent", SceneKit.Child(content.gameObject, "Levels").transform);
            SceneKit.Set(map, "m_iconSprite", new[] { Sprite.CreateBlank("Icon0"), Sprite.CreateBlank("Icon1"), Sprite.CreateBlank("Icon2"), Sprite.CreateBlank("Icon3") });
            GameObject icon = SceneKit.Prefab("MapIcon");
            icon.AddComponent<Image>();
            SceneKit.Set(map, "m_iconPrefab", icon);

            MapLevelDetails level = SceneKit.Prefab("MapLevel").AddComponent<MapLevelDetails>();
            SceneKit.Set(level, "m_RestroIconText", SceneKit.Child<Text>(level, "Name"));
            GameObject locked = SceneKit.Child(level.gameObject, "Lock");
            SceneKit.Child<Text>(locked.transform, "Label").text = "locked";
            SceneKit.Set(level, "m_LockIcon", locked);
            SceneKit.Set(level, "m_IsLock", true);
            SceneKit.Set(level, "m_TomatoPathIcon", new[] { SceneKit.Child(level.gameObject, "Path0"), SceneKit.Child(level.gameObject, "Path1") });
            SceneKit.Fill(level.gameObject);
            SceneKit.Set(map, "m_LevelPrefab", level.gameObject);

            SceneKit.Set(map, "m_crossButton", SceneKit.Button(map.gameObject, "MapClose", map, "CloseScreen").gameObject);
        }
    }
}
