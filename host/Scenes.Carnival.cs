// The carnival view (J24), a scene of its own: the carnival camera with its states, and a row of
// restaurants, each with its states, its camera, its quit button, its menu of dishes, its conveyor
// belt, cooking table and ready table, and its dish slots, which show the player's dishes through the
// restaurant manager's damage markers. Swipes step the camera between the restaurants, taps reach
// the colliders through Lean Touch.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        public const string Carnival = "Carnival";

        const int Restaurants = 3;
        const float RestaurantSpacing = 20f;
        const int BeltSlots = 4;
        const int ReadySlots = 3;
        const int MenuDishes = 3;

        static void BuildCarnival()
        {
            Camera camera = SceneKit.Root<Camera>("Main Camera");
            camera.gameObject.tag = "MainCamera";
            camera.transform.position = new Vector3(0f, 0f, -10f);
            CarnivalCamera carnival = camera.gameObject.AddComponent<CarnivalCamera>();
            carnival._camera = camera;
            carnival._InitialState = "SwipeMove";
            GameObject limits = SceneKit.Root("CameraLimits");
            carnival._CameraLimitMin = SceneKit.Child(limits, "Min").transform;
            carnival._CameraLimitMin.position = new Vector3(-RestaurantSpacing / 2f, 0f, 0f);
            carnival._CameraLimitMax = SceneKit.Child(limits, "Max").transform;
            carnival._CameraLimitMax.position = new Vector3((Restaurants - 0.5f) * RestaurantSpacing, 0f, 0f);

            CameraSwipeMove swipe = CarnivalState<CameraSwipeMove>(carnival, "SwipeMove", null);
            swipe._AnchorPoints = new Transform[Restaurants];
            swipe._Sensitivity = 2f * RestaurantSpacing;
            CarnivalState<CameraFocusRestaurant>(carnival, "Focus", null)._lerpCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            CarnivalState<CameraFocusedRestaurant>(carnival, "Focused", null);
            CarnivalState<CameraUnFocusRestaurant>(carnival, "Unfocus", "SwipeMove")._lerpCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
            CarnivalState<CameraFreePan>(carnival, "FreePan", null);
            CarnivalState<CameraTakeMeTo>(carnival, "TakeMeTo", "SwipeMove");

            // The restaurant manager, switched off and without the Gameplay screens: the dishes take their
            // damage markers and emojis from it, and it holds the first restaurant's dishes.
            RestaurantManager manager = SceneKit.Root<RestaurantManager>();
            manager.enabled = false;
            SceneKit.LeaveEmpty(manager, "_UiGamePlay");
            SceneKit.LeaveEmpty(manager, "_UiResaurant");
            manager.sprites_Emojis.Add(Sprite.CreateBlank("Emoji"));
            manager.sprites_Emoji_BGs.Add(Sprite.CreateBlank("EmojiBG"));
            for (int i = 0; i < Restaurants; i++)
            {
                Restaurant restaurant = CarnivalRestaurant(i + 1, new Vector3(i * RestaurantSpacing, 0f, 0f));
                swipe._AnchorPoints[i] = restaurant.transform;
            }
            manager._DishDetails = swipe._AnchorPoints[0].GetComponent<Restaurant>()._DishDetails;
            camera.gameObject.AddComponent<HostCarnivalView>()._Anchors = swipe._AnchorPoints;
        }

        static Restaurant CarnivalRestaurant(int number, Vector3 position)
        {
            Restaurant restaurant = SceneKit.Root<Restaurant>("Restaurant" + number);
            restaurant.transform.position = position;
            restaurant._InitialState = "Idle";
            restaurant._RestaurantCamera = SceneKit.Child<Camera>(restaurant, "RestaurantCamera");
            restaurant._RestaurantCamera.orthographic = false;
            restaurant._RestaurantCamera.transform.localPosition = new Vector3(0f, 0f, -6f);
            CarnivalState<RestaurantIdle>(restaurant, "Idle", null);
            CarnivalState<RestaurantFocus>(restaurant, "Focus", null);
            RestaurantFocused focused = CarnivalState<RestaurantFocused>(restaurant, "Focused", null);
            focused._FoodCamera = restaurant._RestaurantCamera;
            CarnivalState<RestaurantDishPicked>(restaurant, "DishPicked", "Focused");
            CarnivalState<RestaurantUnfocus>(restaurant, "Unfocus", "Idle");
            restaurant._DishDetails = new DishDetails[DishSlots];
            for (int i = 0; i < DishSlots; i++)
            {
                restaurant._DishDetails[i] = DishSlot(restaurant.gameObject, i, DamagePrefab());
            }

            // The quit button of the focused view, in front of the restaurant.
            BoxCollider quit = SceneKit.Child<BoxCollider>(restaurant, "Quit");
            quit.transform.localPosition = new Vector3(2f, 3f, -1f);

            ConveyorBelt belt = SceneKit.Child<ConveyorBelt>(restaurant, "ConveyorBelt");
            BoxCollider touch = belt.gameObject.AddComponent<BoxCollider>();
            touch.size = new Vector3(8f, 4f, 1f);
            restaurant._TouchCollider = touch;
            restaurant._ConveyorBelt = belt;
            belt._ConveyorSlots = new ConveyorBeltSlot[BeltSlots];
            for (int i = 0; i < BeltSlots; i++)
            {
                belt._ConveyorSlots[i] = SceneKit.Child<ConveyorBeltSlot>(belt, "Slot" + i);
                belt._ConveyorSlots[i].gameObject.AddComponent<Animator>();
                SceneKit.LeaveEmpty(belt._ConveyorSlots[i], "mDish");
            }
            belt._CookingTable = SceneKit.Child<CookingTable>(restaurant, "CookingTable");
            belt._CookingTable.gameObject.AddComponent<Animator>();

            restaurant._ReadyTable = SceneKit.Child<ReadyTable>(restaurant, "ReadyTable");
            restaurant._ReadyTable._ReadyTableSlots = new ReadyTableSlot[ReadySlots];
            for (int i = 0; i < ReadySlots; i++)
            {
                restaurant._ReadyTable._ReadyTableSlots[i] = SceneKit.Child<ReadyTableSlot>(restaurant._ReadyTable, "Slot" + i);
            }

            // The menu fades in while the restaurant is focused; its dishes are picked there.
            MenuPanel menu = SceneKit.Child<MenuPanel>(restaurant, "MenuPanel");
            menu.gameObject.AddComponent<CanvasGroup>();
            menu.gameObject.AddComponent<Animator>();
            SceneKit.Wire(StateEvent(focused, "_OnEnter"), focused.gameObject, menu, "FadeIn");
            SceneKit.Wire(StateEvent(focused, "_OnExit"), focused.gameObject, menu, "FadeOut");
            for (int i = 0; i < MenuDishes; i++)
            {
                MenuDish dish = SceneKit.Child<MenuDish>(menu, "Dish" + (i + 1));
                dish._DishID = i + 1;
                dish._CookingTime = 2f * (i + 1);
                dish._DishImage = dish.gameObject.AddComponent<Image>();
                dish._DishImage.sprite = Sprite.CreateBlank("Dish" + (i + 1));
                dish.gameObject.AddComponent<Button>().onClick.AddListener(() => focused.DishSelected(dish));
            }
            return restaurant;
        }

        // A state of the machine, named, with its exit and its log of entries and exits on.
        static T CarnivalState<T>(StateMachine machine, string name, string exitTo) where T : State
        {
            T state = machine.gameObject.AddComponent<T>();
            SceneKit.Set(state, "_StateName", name);
            SceneKit.Set(state, "_ExitTo", exitTo ?? string.Empty);
            SceneKit.Set(state, "_Debug", true);
            return state;
        }

        static UnityEvent StateEvent(State state, string field)
        {
            UnityEvent unityEvent = new UnityEvent();
            SceneKit.Set(state, field, unityEvent);
            return unityEvent;
        }
    }

    // What the carnival camera shows: the restaurant it has come to rest on.
    public class HostCarnivalView : MonoBehaviour
    {
        public Transform[] _Anchors;
        Transform mShown;

        void LateUpdate()
        {
            foreach (Transform anchor in _Anchors)
            {
                if (Mathf.Abs(anchor.position.x - transform.position.x) < 0.01f && anchor != mShown)
                {
                    mShown = anchor;
                    Debug.Log("[View] " + anchor.name);
                }
            }
        }
    }
}
