// The card collection (J13): the card screen with its set rows, the slot's card button, and the
// card rows of the set, info and card popups.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static partial class Scenes
    {
        /// <summary>
        /// Needs UiSlot and UiCardScreen to be shared already, since Shared returns null for a type
        /// that is not; the buttons are wired to their handlers by method name.
        /// </summary>
        static void SetupCards()
        {
            UiSlot slot = SceneKit.Shared<UiSlot>();
            SceneKit.Button(slot.gameObject, "CardButton", slot, "CardScreen");

            UiCardScreen screen = SceneKit.Shared<UiCardScreen>();
            screen._MainPanel = SceneKit.Child(screen.gameObject, "MainPanel");
            screen.BG = screen.gameObject.AddComponent<Image>();
            screen._ImageSize = SceneKit.Child(screen._MainPanel, "CellSize").GetComponent<RectTransform>();
            // The cell-size rect is a 300×400 child of the main panel, carrying only its size.
            screen._ImageSize.sizeDelta = new Vector2(300f, 400f);
            screen._GridCardSet = SceneKit.Child<GridLayoutGroup>(screen._MainPanel.transform, "Sets");
            // The sets grid is also the parent that the set rows go under.
            screen._ParentUiCardSet = screen._GridCardSet.transform;
            screen._TextCardSetTitle = SceneKit.Child<Text>(screen._MainPanel.transform, "Title");
            screen._TextCardSetInfo = SceneKit.Child<Text>(screen._MainPanel.transform, "Info");
            SceneKit.Button(screen._MainPanel, "BackButton", screen, "BackScreen");
            SceneKit.Button(screen._MainPanel, "InfoButton", screen, "OnInfoClick");
            SceneKit.Button(screen._MainPanel, "AddCardsButton", screen, "AddCards");
            // The row is a prefab template kept out of the scene and instantiated under
            // _ParentUiCardSet.
            screen._PfUiCardSet = CardSetRow();

            CardPopups();
        }

        // One set tile: a button over the tile; its lock panel holds the lock text.
        static UiCardset CardSetRow()
        {
            UiCardset row = SceneKit.Prefab("UiCardset").AddComponent<UiCardset>();
            // The button sits on the row object itself, so a tap anywhere on the tile calls
            // OnCardSetClick on the row.
            SceneKit.Wire(row.gameObject.AddComponent<Button>().onClick, row.gameObject, row, "OnCardSetClick");
            row._ImageCardSet = SceneKit.Child<Image>(row, "Icon");
            row._TextCardSetName = SceneKit.Child<Text>(row, "Name");
            row._SliderLevelBar = SceneKit.Child<Slider>(row, "Progress");
            row._TextLevelBar = SceneKit.Child<Text>(row._SliderLevelBar, "Count");
            row._PanelLock = SceneKit.Child(row.gameObject, "Lock");
            row._TextLock = SceneKit.Child<Text>(row._PanelLock.transform, "Text");
            row._ColorSetLocked = Color.gray;
            // Filled after the wiring, so only the serialized fields still null get placeholders.
            SceneKit.Fill(row.gameObject);
            return row;
        }

        // A card: the count badge is the parent of its text, five stars each with its lock overlay.
        static UiCard Card(GameObject go, bool tappable)
        {
            UiCard card = go.AddComponent<UiCard>();
            card._RectTransform = go.GetComponent<RectTransform>();
            if (tappable)
            {
                // Only a tappable card gets a Button and an OnCardClick listener; the ask popup's
                // card is built without one.
                card._ButtonCard = go.AddComponent<Button>();
                SceneKit.Wire(card._ButtonCard.onClick, go, card, "OnCardClick");
            }
            card._ImageCard = SceneKit.Child<Image>(card, "Art");
            card._TextName = SceneKit.Child<Text>(card, "Name");
            // "Batch" is an intermediate object, and the count text is its child "Count".
            card._TextBatch = SceneKit.Child<Text>(SceneKit.Child(go, "Batch").transform, "Count");
            card._LockPanel = SceneKit.Child(go, "Lock");
            card._TextLock = SceneKit.Child<Text>(card._LockPanel.transform, "Text");
            card._ParentStar = SceneKit.Child(go, "Stars").GetComponent<RectTransform>();
            // Five stars, Star1 to Star5, each with a "Lock" child that is not stored anywhere;
            // the stars are appended to the card's _ListImageStar in order.
            for (int i = 0; i < 5; i++)
            {
                Image star = SceneKit.Child<Image>(card._ParentStar, "Star" + (i + 1));
                SceneKit.Child(star.gameObject, "Lock");
                card._ListImageStar.Add(star);
            }
            SceneKit.Fill(go);
            return card;
        }

        // The card popups of the launch scene get their card rows; done once, as they persist.
        static void CardPopups()
        {
            // Set and info popups share one template, which is built the first time either needs
            // it.
            UiCard template = null;
            foreach (PopupManager.PopupPrefab entry in PopupManager.Instance._ListPopupPrefabs)
            {
                SetCardsPopup setPopup = entry._Prefab as SetCardsPopup;
                SetCardsInfoPopup infoPopup = entry._Prefab as SetCardsInfoPopup;
                CardSendAskPopup askPopup = entry._Prefab as CardSendAskPopup;
                // A popup whose card template is already named "UiCard" is skipped, so a second
                // call builds nothing new.
                if (setPopup != null && setPopup._PfUiCard.name != "UiCard")
                {
                    template = template ?? Card(SceneKit.Prefab("UiCard"), true);
                    setPopup._PfUiCard = template;
                }
                else if (infoPopup != null && infoPopup._PfUiCard.name != "UiCard")
                {
                    template = template ?? Card(SceneKit.Prefab("UiCard"), true);
                    infoPopup._PfUiCard = template;
                }
                else if (askPopup != null && askPopup._UiCard.name != "Card")
                {
                    // The ask popup gets its own card, made as a child of the popup itself rather
                    // than as a template, and named "Card" so the check above skips it next time.
                    askPopup._UiCard = Card(SceneKit.Child(askPopup.gameObject, "Card"), false);
                }
            }
        }
    }
}
