// The host's commands (DESIGN.md, "The host"): the player's input and what the screen shows.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Lean.Touch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Parses and carries out the host's text commands; Run is the one entry point, and every other
    /// member is a step that Run or State uses.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Printed by "help"; every word it lists is a case in Run, and "net" counts only an exact
        /// "on" as reachable, so any other word, typo included, means off.
        /// </summary>
        public const string Help = "commands: tap <button>, hold <button> <s>, swipe left|right|up|down, choose <dropdown> <index>, key <KeyCode>, push <file>, net on|off, wait <s>, state, sent, help, quit";

        // Runs one command line and the frames it takes.
        public static void Run(string line)
        {
            // Words are split on single spaces with empty entries dropped, so "tap   Play" works,
            // but an argument can never contain a space.
            string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Commands that change the game break out of the switch so that Program.RunUntilIdle
            // follows; commands that only report, or that advance time themselves, return instead.
            switch (parts[0])
            {
                case "tap":
                    Tap(parts[1]);
                    break;
                case "hold":
                    Hold(parts[1], Seconds(parts[2]));
                    break;
                case "swipe":
                    Swipe(parts[1]);
                    break;
                case "choose":
                    Choose(parts[1], int.Parse(parts[2], CultureInfo.InvariantCulture));
                    break;
                case "key":
                    // The key name is parsed ignoring case, so "key escape" and "key Escape" both
                    // give KeyCode.Escape; one StubRuntime.Step runs before RunUntilIdle.
                    Input.SimulateKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), parts[1], true));
                    StubRuntime.Step();
                    break;
                case "push":
                    // The whole file's text goes to GS.Push in one call; a relative path is taken
                    // from the process's working directory.
                    GameSparks.Core.GS.Push(File.ReadAllText(parts[1]));
                    break;
                case "wait":
                    // Returns rather than breaks: RunSeconds already advances the game, so no
                    // RunUntilIdle follows.
                    StubRuntime.RunSeconds(Seconds(parts[1]));
                    return;
                case "net":
                    InternetReachabilityVerifier.StubReachable = parts[1] == "on";
                    break;
                case "state":
                    Console.Write(State());
                    return;
                case "sent":
                    Sent();
                    return;
                case "help":
                    Console.WriteLine(Help);
                    return;
                default:
                    Console.WriteLine("unknown command: " + line);
                    return;
            }
            // Reached only by the cases that break: tap, hold, swipe, choose, key, push and net.
            Program.RunUntilIdle();
        }

        // The GameSparks requests sent since the last "sent", with their attributes.
        static void Sent()
        {
            foreach (GameSparks.Core.GSSentRequest request in GameSparks.Core.GS.SentRequests)
            {
                // A request with RequestType "A", EventKey "B" and Json "{}" prints "[Sent] A.B
                // {}"; with a null EventKey the ".B" part is left out.
                Console.WriteLine("[Sent] " + request.RequestType + (request.EventKey == null ? "" : "." + request.EventKey) + " " + request.Json);
            }
            // The list is cleared after the loop, not inside it, so it is never changed while it
            // is being enumerated.
            GameSparks.Core.GS.SentRequests.Clear();
        }

        static float Seconds(string text)
        {
            // The invariant culture makes "0.5" parse the same on every machine, whatever decimal
            // separator the system locale uses.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        // The active object of that name (or path end, "Parent/Child"), the newest first.
        public static GameObject Find(string name)
        {
            GameObject[] all = AllActive();
            for (int i = all.Length - 1; i >= 0; i--)
            {
                // Both sides start with "/", so a whole segment must match: "Play" matches
                // "/Canvas/Play" but not "/Canvas/Replay", and "Panel/Play" matches
                // "/Root/Panel/Play"; case is ignored, and null comes back when nothing matches.
                string path = "/" + PathOf(all[i]);
                if (path.EndsWith("/" + name, StringComparison.OrdinalIgnoreCase))
                {
                    return all[i];
                }
            }
            return null;
        }

        static GameObject[] AllActive()
        {
            // One GameObject per Transform that FindObjectsOfType returns, in that order; Find
            // walks this array backwards.
            Transform[] transforms = UnityEngine.Object.FindObjectsOfType<Transform>();
            GameObject[] objects = new GameObject[transforms.Length];
            for (int i = 0; i < transforms.Length; i++)
            {
                objects[i] = transforms[i].gameObject;
            }
            return objects;
        }

        static string PathOf(GameObject go)
        {
            // Recurses up to the root and joins names on the way back, e.g. "Canvas/Panel/Play";
            // the root has no leading slash, which Find adds itself.
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        static void Tap(string name)
        {
            GameObject go = Find(name);
            if (go == null)
            {
                Console.WriteLine("no such button: " + name);
                return;
            }
            Button button = go.GetComponent<Button>();
            ButtonSprite sprite = go.GetComponent<ButtonSprite>();
            LeanSelectable selectable = go.GetComponent<LeanSelectable>();
            EventTrigger trigger = go.GetComponent<EventTrigger>();
            // The checks run in a fixed priority (Button, ButtonSprite, LeanSelectable,
            // EventTrigger, then a collider), and only the first match acts, so an object with
            // both a Button and an EventTrigger only gets the button press.
            if (button != null)
            {
                // The press starts with the pointer down that the button's click sound plays on.
                foreach (UISoundHandler sound in go.GetComponents<UISoundHandler>())
                {
                    sound.OnPointerDown(new PointerEventData(EventSystem.current));
                }
                // Press reports false for a button that is not interactable; the sound handlers
                // have already had their pointer down by then.
                if (!button.Press())
                {
                    Console.WriteLine("button not interactable: " + name);
                }
            }
            else if (sprite != null)
            {
                sprite.Tap();
            }
            else if (selectable != null)
            {
                LeanFinger finger = new LeanFinger();
                selectable.Select(finger);
            }
            else if (trigger != null)
            {
                // Down, then one frame, then up and click, all with the same event data, so the
                // handlers see one pointer across the whole tap.
                PointerEventData data = new PointerEventData(EventSystem.current);
                trigger.OnPointerDown(data);
                StubRuntime.Step();
                trigger.OnPointerUp(data);
                trigger.OnPointerClick(data);
            }
            else if (go.GetComponent<Collider>() != null && Camera.main != null)
            {
                // A world object with a collider: a Lean Touch tap where the main camera shows it.
                LeanTouch.SimulateTap(Camera.main.WorldToScreenPoint(go.transform.position));
            }
            else
            {
                Console.WriteLine("not a button: " + name);
            }
        }

        static void Choose(string name, int index)
        {
            GameObject go = Find(name);
            // A missing object and an object without a Dropdown give the same message.
            Dropdown dropdown = go == null ? null : go.GetComponent<Dropdown>();
            if (dropdown == null)
            {
                Console.WriteLine("no such dropdown: " + name);
                return;
            }
            // The index goes straight to the dropdown's value setter, which carries out the
            // choice.
            dropdown.value = index;
        }

        static void Hold(string name, float seconds)
        {
            GameObject go = Find(name);
            // Only an EventTrigger can be held; an object without one is reported as "no such
            // button", like a missing one.
            EventTrigger trigger = go == null ? null : go.GetComponent<EventTrigger>();
            if (trigger == null)
            {
                Console.WriteLine("no such button: " + name);
                return;
            }
            PointerEventData data = new PointerEventData(EventSystem.current);
            trigger.OnPointerDown(data);
            // The pointer stays down while the given seconds of game time run, then comes up; no
            // click follows, unlike Tap.
            StubRuntime.RunSeconds(seconds);
            trigger.OnPointerUp(data);
        }

        static void Swipe(string direction)
        {
            // Every swipe is a 400-pixel stroke centred on the screen: on a 1080×1920 screen the
            // centre is (540, 960), so "left" runs from (740, 960) to (340, 960).
            Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Vector2 delta;
            switch (direction)
            {
                case "left": delta = new Vector2(-400f, 0f); break;
                case "right": delta = new Vector2(400f, 0f); break;
                case "up": delta = new Vector2(0f, 400f); break;
                case "down": delta = new Vector2(0f, -400f); break;
                default:
                    Console.WriteLine("swipe left|right|up|down");
                    return;
            }
            LeanTouch.SimulateSwipe(centre - delta / 2f, centre + delta / 2f);
        }

        // The wallet, level, rank, screen and restaurant, then the texts on screen.
        public static string State()
        {
            StringBuilder text = new StringBuilder();
            ProfileManager profile = ProfileManager.Instance;
            // All four must exist before the p-properties are read; if any is missing, only "not
            // logged in" is written.
            if (profile != null && profile._UserProfile != null && profile._UserProfile._UserWallet != null && profile._UserProfile._UserScriptData != null)
            {
                text.AppendLine("coins " + profile.pCoin + ", spins " + profile.pSpins + ", shields " + profile.pShield + ", stars " + profile.pStar);
                text.AppendLine("level " + profile.pLevel + ", rank " + profile.pRank + ", screen " + profile.pScreenType
                    + ", restaurant " + (profile._CurrThemeData == null ? "-" : profile._CurrThemeData._RestaurantName));
            }
            else
            {
                text.AppendLine("not logged in");
            }
            // An object with both a Text and a TextMesh gives two lines; empty texts are skipped,
            // and each line is indented two spaces and starts with the object's path.
            foreach (GameObject go in AllActive())
            {
                Text label = go.GetComponent<Text>();
                if (label != null && label.text.Length > 0)
                {
                    text.AppendLine("  " + PathOf(go) + ": " + label.text);
                }
                TextMesh mesh = go.GetComponent<TextMesh>();
                if (mesh != null && mesh.text.Length > 0)
                {
                    text.AppendLine("  " + PathOf(go) + ": " + mesh.text);
                }
            }
            return text.ToString();
        }
    }
}
