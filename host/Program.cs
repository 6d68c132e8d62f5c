using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The start: does Unity's part (settings, scenes, frame loop) and feeds the typed commands of
    /// stdin to the game, one a line, between frames.
    /// </summary>
    public static class Program
    {
        /// <summary>Used when --data is not given; kept between runs so downloads are reused.</summary>
        public static readonly string DefaultDataDir = Path.Combine(Path.GetTempPath(), "runner-game-data");

        /// <summary>
        /// Returns 2 on bad options and 0 on any other end.
        /// </summary>
        public static int Main(string[] args)
        {
            if (!ParseOptions(args))
            {
                Console.Error.WriteLine("usage: host [--server URL] [--platform WindowsPlayer|Android] [--data DIR] [--mobile-data]");
                return 2;
            }

            // ReadLine blocks, so it runs on its own thread and frames keep stepping while no line
            // has come. As a background thread it does not keep the process alive after the loop
            // ends.
            var commands = new BlockingCollection<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    commands.Add(line);
                }
                // At the end of input the queue is closed, so the loop can stop once every queued
                // line has run.
                commands.CompleteAdding();
            }) { IsBackground = true };
            reader.Start();

            Start();
            // No frame is stepped while commands are queued, so queued lines run back to back and
            // only the frames the commands step themselves pass between them.
            while (!EngineHost.QuitRequested)
            {
                if (commands.TryTake(out var command))
                {
                    if (!Execute(command))
                    {
                        break;
                    }
                }
                else if (commands.IsCompleted)
                {
                    break;
                }
                else
                {
                    EngineHost.Step();
                }
            }
            return 0;
        }

        private static bool ParseOptions(string[] args)
        {
            // Set before parsing so that --data can override it.
            HostOptions.DataDir = DefaultDataDir;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    // An option whose value is missing falls through to default and prints the
                    // usage.
                    case "--server" when i + 1 < args.Length:
                        var server = args[++i];
                        HostOptions.Server = server.EndsWith("/") ? server : server + "/";
                        break;
                    case "--platform" when i + 1 < args.Length:
                        if (!Enum.TryParse(args[++i], out RuntimePlatform platform))
                        {
                            return false;
                        }
                        HostOptions.Platform = platform;
                        break;
                    case "--data" when i + 1 < args.Length:
                        // Stored as an absolute path so that the persistent path does not depend
                        // on the working directory.
                        HostOptions.DataDir = Path.GetFullPath(args[++i]);
                        break;
                    case "--mobile-data":
                        HostOptions.MobileData = true;
                        break;
                    default:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Applies HostOptions to the engine, creates the game data, registers the scenes and loads
        /// Boot (one frame). The tests start the game through this too.
        /// </summary>
        public static void Start()
        {
            // The folder must exist before it becomes the persistent path the downloads write
            // into.
            Directory.CreateDirectory(HostOptions.DataDir);
            Application.persistentDataPath = HostOptions.DataDir;
            Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
            Application.platform = HostOptions.Platform;
            Application.internetReachability = HostOptions.MobileData
                ? NetworkReachability.ReachableViaCarrierDataNetwork
                : NetworkReachability.ReachableViaLocalAreaNetwork;
            // Layer names are set before the scenes are registered and Boot loads, so the game
            // objects find them from their first frame.
            EngineHost.SetLayerName(8, "Ground");
            EngineHost.SetLayerName(9, "Player");
            EngineHost.SetLayerName(10, "Enemy");
            EngineHost.SetLayerName(11, "PowerUp");
            // The player's feet: an enemy touched by them is killed instead of hurting the player.
            EngineHost.SetLayerName(12, "PlayerFeet");
            // Must come before Scenes.Register, because the scene builders read GameData's levels
            // and databases.
            GameData.Create();
            Scenes.Register();
            SceneManager.LoadScene("Boot");
            // One frame, so Boot's objects run their start.
            EngineHost.Step();
        }

        /// <summary>Runs one typed command; false ends the program.</summary>
        public static bool Execute(string line)
        {
            // Splits into at most the command and the rest of the line. Blank lines and lines
            // starting with # do nothing.
            var parts = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#"))
            {
                return true;
            }
            var arg = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "wait":
                    // Invariant culture, so "0.5" parses the same under every locale.
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                    {
                        EngineHost.Run(seconds);
                    }
                    else
                    {
                        Console.WriteLine($"wait: not a number of seconds: {arg}");
                    }
                    break;
                case "key":
                    // Takes a KeyCode name such as "Space".
                    if (Enum.TryParse(arg, out KeyCode key))
                    {
                        EngineHost.PressKey(key);
                        // One frame after the press, so the game's update sees the key.
                        EngineHost.Step();
                    }
                    else
                    {
                        Console.WriteLine($"key: no key code {arg}");
                    }
                    break;
                case "touch":
                    EngineHost.Touch();
                    EngineHost.Step();
                    break;
                case "click":
                    Click(arg);
                    break;
                case "hover":
                    WithObject(arg, EngineHost.PointerEnter);
                    break;
                case "unhover":
                    WithObject(arg, EngineHost.PointerExit);
                    break;
                case "type":
                    Type(arg);
                    break;
                case "toggle":
                    WithObject(arg, go =>
                    {
                        var toggle = go.GetComponent<Toggle>();
                        if (toggle == null)
                        {
                            Console.WriteLine($"toggle: {arg} has no toggle");
                            return;
                        }
                        toggle.isOn = !toggle.isOn;
                    });
                    break;
                case "collide":
                case "trigger":
                    Touching(parts[0], arg);
                    break;
                case "screen":
                    Console.Write(Screen());
                    break;
                case "quit":
                    return false;
                default:
                    Console.WriteLine($"unknown command: {parts[0]}");
                    break;
            }
            return true;
        }

        /// <summary>
        /// Finds only active objects. For a missing one, a message is printed and the action is
        /// skipped.
        /// </summary>
        private static void WithObject(string name, Action<GameObject> action)
        {
            var go = EngineHost.FindActive(name);
            if (go == null)
            {
                Console.WriteLine($"no active object named {name}");
                return;
            }
            // As Unity's event system does, an exception in the game's handler is logged and the game goes on.
            try
            {
                action(go);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        private static void Click(string name)
        {
            WithObject(name, go =>
            {
                var button = go.GetComponent<Button>();
                if (button == null)
                {
                    Console.WriteLine($"click: {name} has no button");
                }
                else if (!button.interactable || !button.enabled)
                {
                    Console.WriteLine($"click: {name} is not interactable");
                }
                else
                {
                    button.onClick.Invoke();
                }
            });
        }

        /// <summary>"type NAME TEXT": the first word names the input field, the rest is its new text.</summary>
        private static void Type(string arg)
        {
            // Only the first space splits, so the text may hold spaces. "type Field" alone empties
            // the field.
            var words = arg.Split(' ', 2);
            WithObject(words[0], go =>
            {
                var field = go.GetComponent<TMP_InputField>();
                if (field == null)
                {
                    Console.WriteLine($"type: {words[0]} has no input field");
                    return;
                }
                field.text = words.Length > 1 ? words[1] : "";
            });
        }

        private static void Touching(string command, string arg)
        {
            // Both objects must be active. The nested lookups report whichever one is missing.
            var names = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (names.Length != 2)
            {
                Console.WriteLine($"{command}: give two object names");
                return;
            }
            WithObject(names[0], a => WithObject(names[1], b =>
            {
                if (command == "collide")
                {
                    EngineHost.Collide(a, b);
                }
                else
                {
                    EngineHost.Trigger(a, b);
                }
            }));
        }

        /// <summary>
        /// The active objects as an indented hierarchy, each with the state a player would see.
        /// </summary>
        public static string Screen()
        {
            // Only objects active in the hierarchy are printed, so a child of an inactive parent
            // never appears. Roots are grouped under the null key.
            var active = EngineHost.SceneObjects().Where(go => go.activeInHierarchy).ToList();
            var children = active.ToLookup(go => go.transform.parent == null ? null : go.transform.parent.gameObject);
            var text = new StringBuilder($"== scene {Scenes.Active} ==\n");
            void Print(GameObject go, int depth)
            {
                text.Append(new string(' ', depth * 2)).Append(go.name).Append(Describe(go)).Append('\n');
                foreach (var child in children[go])
                {
                    Print(child, depth + 1);
                }
            }
            foreach (var root in children[null])
            {
                Print(root, 0);
            }
            return text.ToString();
        }

        private static string Describe(GameObject go)
        {
            var parts = new List<string>();
            var label = go.GetComponent<TMP_Text>();
            if (label != null && label.enabled)
            {
                parts.Add($"text \"{label.text}\"");
            }
            var field = go.GetComponent<TMP_InputField>();
            if (field != null)
            {
                parts.Add($"input \"{field.text}\"");
            }
            var image = go.GetComponent<Image>();
            if (image != null && image.enabled)
            {
                parts.Add($"image {(image.sprite == null ? "-" : image.sprite.name)} {Format(image.color)}");
            }
            var raw = go.GetComponent<RawImage>();
            if (raw != null && raw.enabled)
            {
                parts.Add($"raw image {(raw.texture == null ? "-" : raw.texture.name)} {Format(raw.color)}");
            }
            var slider = go.GetComponent<Slider>();
            if (slider != null)
            {
                // Invariant culture with at most two decimals: 0.5 prints "0.5" and 1 prints "1".
                parts.Add(FormattableString.Invariant($"slider {slider.value:0.##} ({slider.minValue:0.##}..{slider.maxValue:0.##})"));
            }
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null)
            {
                parts.Add(toggle.isOn ? "toggle on" : "toggle off");
            }
            var button = go.GetComponent<Button>();
            if (button != null)
            {
                parts.Add(button.interactable ? "button" : "button (not interactable)");
            }
            var body = go.GetComponent<Rigidbody2D>();
            if (body != null)
            {
                parts.Add(FormattableString.Invariant($"velocity ({body.velocity.x:0.##}, {body.velocity.y:0.##})"));
            }
            // Empty for an object with none of these components, otherwise " [text "Play";
            // button]".
            return parts.Count == 0 ? "" : " [" + string.Join("; ", parts) + "]";
        }

        private static string Format(Color c) =>
            FormattableString.Invariant($"rgba({c.r:0.##}, {c.g:0.##}, {c.b:0.##}, {c.a:0.##})");
    }
}
