/*
 * Turns one typed line into a player action on the running host. Run splits the line into words,
 * checks that the command has enough arguments, and refuses hand actions while a reward ad is
 * playing. It then dispatches the command. Click, Tap, Drag, key and resume each end with one 1/30
 * s engine step so the game can react, while wait runs the engine for the given seconds.
 * CommandException, FormatException and ArgumentException are printed and the loop goes on; only
 * quit returns false.
 */
using System;
using System.Globalization;
using System.Linq;
using ByteDance.Union;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GymHost
{
    /// <summary>The typed commands of the host (see the README): what a player's hand would do.</summary>
    public static class Commands
    {
        /// <summary>Carries out one command line; returns false for quit.</summary>
        public static bool Run(string line)
        {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return true;
            // Minimum word counts, command included: tap and drag need 3, click, key and wait need
            // 2, and any other word needs 1. For example, "tap 100" has 2 words, fewer than 3, so
            // it prints a missing argument message and stays in the loop.
            if (words.Length < (words[0] == "tap" || words[0] == "drag" ? 3 : words[0] == "click" || words[0] == "key" || words[0] == "wait" ? 2 : 1))
            {
                Console.WriteLine("missing argument: " + line);
                return true;
            }
            // A shown ad covers the screen until it closes: the hand reaches nothing under it.
            if (LGRewardVideoAd.Playing && (words[0] == "click" || words[0] == "tap" || words[0] == "drag" || words[0] == "key"))
            {
                Console.WriteLine("an ad is playing");
                return true;
            }
            try
            {
                switch (words[0])
                {
                    case "click": Click(words[1]); break;
                    case "tap": Tap(Number(words[1]), Number(words[2])); break;
                    // Parsing ignores case, so "space" matches KeyCode.Space; an unknown key name
                    // throws ArgumentException, which is caught below.
                    case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1], true)); Engine.Step(1f / 30f); break;
                    case "drag": Drag(words[1], Number(words[2])); break;
                    case "wait": Engine.Run(Number(words[1])); break;
                    case "show": Console.Write(Show()); break;
                    case "pause": Engine.Broadcast("OnApplicationPause", true); break;
                    case "resume": Engine.Broadcast("OnApplicationPause", false); Engine.Step(1f / 30f); break;
                    case "quit": Quit(); return false;
                    default: Console.WriteLine("unknown command: " + words[0]); break;
                }
            }
            catch (Exception e) when (e is CommandException || e is FormatException || e is ArgumentException)
            {
                Console.WriteLine(e.Message);
            }
            return true;
        }

        /// <summary>
        /// The invariant culture makes "1.5" parse the same whatever the machine's locale; text
        /// that is not a number throws FormatException, which Run prints.
        /// </summary>
        private static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

        /// <summary>Presses the active, interactable Button on the object NAME, as a tap on it would.</summary>
        public static void Click(string name)
        {
            // FindAll accepts a bare name or a slash path, so several active Buttons may match.
            Button[] active = SceneKit.FindAll(name).Select(g => g.GetComponent<Button>()).Where(b => b != null && b.gameObject.activeInHierarchy).ToArray();
            // An interactable match is preferred; otherwise the first active one is kept so that
            // the check below can report it as not interactable rather than missing.
            Button button = active.FirstOrDefault(b => b.IsInteractable()) ?? active.FirstOrDefault();
            if (button == null)
            {
                // Tells a button that exists only on inactive objects apart from a name with no
                // Button at all.
                bool hidden = SceneKit.FindAll(name).Any(g => g.GetComponent<Button>() != null);
                throw new CommandException(hidden ? "button is hidden: " + name : "no such button: " + name);
            }
            if (!button.IsInteractable()) throw new CommandException("button is not interactable: " + name);
            // The press is registered at the button's position before its listeners run.
            Input.Press(button.transform.position, true);
            // As in Unity, an exception in a click handler is logged and the game goes on.
            try { button.onClick.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
            // One frame lets Update-driven reactions to the click take place.
            Engine.Step(1f / 30f);
        }

        /// <summary>A tap on the screen that is not on the UI.</summary>
        public static void Tap(float x, float y)
        {
            // The false flag marks this press as off the UI, unlike the one in Click.
            Input.Press(new Vector2(x, y), false);
            Engine.Step(1f / 30f);
        }

        public static void Drag(string name, float dx)
        {
            GameObject target = SceneKit.FindAll(name).FirstOrDefault(g => g.activeInHierarchy);
            if (target == null) throw new CommandException("no such object: " + name);
            // The drag starts at the screen centre and moves only along x. With a 1080x1920 screen
            // and dx 200, the begin event is at (540, 960) and the drag event at (740, 960).
            Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
            // Only handlers on the target object itself receive the events; each begin handler
            // runs before any drag handler.
            foreach (IBeginDragHandler handler in target.GetComponents<IBeginDragHandler>())
                handler.OnBeginDrag(new PointerEventData { position = start });
            foreach (IDragHandler handler in target.GetComponents<IDragHandler>())
                handler.OnDrag(new PointerEventData { position = start + new Vector2(dx, 0) });
            Engine.Step(1f / 30f);
        }

        /// <summary>Every active Text and TextMesh as name: text, then the save's figures.</summary>
        public static string Show()
        {
            System.Text.StringBuilder output = new System.Text.StringBuilder();
            foreach (GameObject go in Engine.GameObjects.Where(g => g.activeInHierarchy))
            {
                Text text = go.GetComponent<Text>();
                TextMesh mesh = go.GetComponent<TextMesh>();
                // When an object has both components, Text wins over TextMesh; objects with empty
                // or no text are left out.
                string value = text != null ? text.text : mesh != null ? mesh.text : null;
                if (!string.IsNullOrEmpty(value)) output.AppendLine(go.name + ": " + value);
            }
            // The save line appears only while a GymSceneManager instance exists, so the battle
            // scene shows texts alone.
            if (GymSceneManager.Instance)
            {
                SaveData save = GymSceneManager.Instance.saveData;
                // Gold is printed with no decimals by the "0" format.
                output.AppendLine(string.Format(CultureInfo.InvariantCulture, "gold: {0:0}  gems: {1}  level: {2}  world: {3}", save.Gold, save.Gem, save.TotalLevel, save.CurrentWorldIndex));
            }
            return output.ToString();
        }

        public static void Quit()
        {
            // The broadcast comes before the save so that PlayerPrefs written by quit handlers are
            // kept.
            Engine.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }
    }

    /// <summary>
    /// Thrown for command failures that Run prints as a plain message.
    /// </summary>
    public class CommandException : Exception
    {
        public CommandException(string message) : base(message) { }
    }
}
