// The host's part: builds the first scene as Unity would, runs frames, and reads the player's input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

namespace ProjectM.Example
{
    public static class Program
    {
        private const int FrameMilliseconds = 1000 / 30;

        /// <summary>
        /// ProjectM.Example [task ...]: starts TaskLauncher with the given tasks (LoginTask by default)
        /// from the folder holding src/Assets; then reads commands from standard input.
        /// </summary>
        public static int Main(string[] args)
        {
            var persistent = Path.Combine(Path.GetTempPath(), "ProjectM", "persistent");
            StandInPlayer.SetPaths("src/Assets", persistent, Path.Combine(Path.GetTempPath(), "ProjectM", "cache"));
            // The first scene's objects: the analytics and reminder objects the game finds there, and the launcher.
            new GameObject("DataEyeManger").AddComponent<DataEyeManger>();
            new GameObject("NotificationManager").AddComponent<NotificationManager>();
            var launcher = new GameObject("TaskLauncher").AddComponent<TaskLauncher>();
            launcher.taskList = args.Length > 0 ? args.ToList() : new List<string> { "LoginTask" };

            var input = new Queue<string>();
            var reader = new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                {
                    lock (input) input.Enqueue(line);
                }
                lock (input) input.Enqueue("quit");
            });
            reader.IsBackground = true;
            reader.Start();

            int waitFrames = 0;
            while (!StandInPlayer.QuitRequested)
            {
                var frameStart = DateTime.Now;
                StandInPlayer.RunFrame();
                string command = null;
                if (waitFrames > 0)
                {
                    waitFrames--;
                }
                else
                {
                    lock (input) command = input.Count > 0 ? input.Dequeue() : null;
                }
                if (command != null)
                {
                    if (command.Trim() == "quit")
                        break;
                    waitFrames = Run(command.Trim());
                }
                var rest = FrameMilliseconds - (int)(DateTime.Now - frameStart).TotalMilliseconds;
                if (rest > 0)
                    Thread.Sleep(rest);
            }
            return 0;
        }

        /// <summary>
        /// Runs one command; returns the frames to run before the next one.
        /// </summary>
        private static int Run(string command)
        {
            var words = command.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return 0;
            GameObject target = words.Length > 1 ? Find(words[1]) : null;
            switch (words[0])
            {
                case "wait":
                    return words.Length > 1 ? int.Parse(words[1]) : 30;
                case "show":
                    Show();
                    return 0;
                case "tap":
                    if (target == null) break;
                    target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                    FingerGestures.Tap(target, target.transform.position);
                    return 1;
                case "type":
                    var uiInput = target != null ? target.GetComponent<UIInput>() : null;
                    if (uiInput == null) break;
                    uiInput.value = words.Length > 2 ? words[2] : string.Empty;
                    return 1;
                case "drag":
                    var to = words.Length > 2 ? Find(words[2]) : null;
                    // A swipe by pixels ("drag NAME DX DY"): NGUI's camera sends the pressed object OnDrag with the move.
                    var move = words.Length > 2 ? words[2].Split(' ') : new string[0];
                    if (target != null && to == null && move.Length == 2 && float.TryParse(move[0], out float dx) && float.TryParse(move[1], out float dy))
                    {
                        target.SendMessage("OnDrag", new Vector2(dx, dy), SendMessageOptions.DontRequireReceiver);
                        return 1;
                    }
                    if (target == null || to == null) break;
                    FingerGestures.Drag(target, target.transform.position, to, to.transform.position);
                    return 1;
                case "focus": StandInPlayer.SetFocus(words.Length > 1 && words[1] == "on"); return 1;
                default:
                    Console.WriteLine("commands: tap NAME | type NAME TEXT | drag FROM TO|DX DY | focus on|off | show | wait N | quit");
                    return 0;
            }
            Console.WriteLine("no active {0} for: {1}", words[0] == "type" ? "input" : "object", command);
            return 0;
        }

        /// <summary>
        /// An active object by name or path; a path may also start at any active object ("item/unlockObj");
        /// "NAME#N" is the Nth active object of that name, in the order show lists them (a list's rows).
        /// </summary>
        private static GameObject Find(string path)
        {
            int hash = path.LastIndexOf('#');
            if (hash > 0 && int.TryParse(path.Substring(hash + 1), out int nth))
                return UnityEngine.Object.FindObjectsOfType<GameObject>().Where(g => g.name == path.Substring(0, hash)).Skip(nth - 1).FirstOrDefault();
            GameObject found = GameObject.Find(path);
            int slash = path.IndexOf('/');
            if (found != null || slash <= 0)
                return found;
            GameObject parent = GameObject.Find(path.Substring(0, slash));
            Transform child = parent != null ? parent.transform.Find(path.Substring(slash + 1)) : null;
            return child != null && child.gameObject.activeInHierarchy ? child.gameObject : null;
        }

        /// <summary>
        /// Prints the labels, inputs and buttons of what is active on screen.
        /// </summary>
        private static void Show()
        {
            foreach (var label in UnityEngine.Object.FindObjectsOfType<UILabel>())
            {
                if (!string.IsNullOrEmpty(label.text))
                    Console.WriteLine("label  {0}: {1}", label.gameObject.name, label.text);
            }
            foreach (var input in UnityEngine.Object.FindObjectsOfType<UIInput>())
            {
                Console.WriteLine("input  {0}: {1}", input.gameObject.name, input.value);
            }
            foreach (var button in UnityEngine.Object.FindObjectsOfType<UIButton>())
            {
                Console.WriteLine("button {0}{1}", button.gameObject.name, button.isEnabled ? "" : " (disabled)");
            }
        }
    }
}
