// Stand-in for the phone around the Unity player (UnityEngine), written for this project: a console host that
// builds a scene, runs frames, shows the screen as text, taps buttons, holds the finger, presses the back key
// and lists the sounds, ads and URLs. The start and the tests drive it through Execute.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine
{
    public static partial class Host
    {
        private static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        private static readonly List<string> output = new List<string>();
        private static readonly List<string> reports = new List<string>();

        // Set by Application.Quit().
        public static bool QuitRequested;

        // A fresh app: no objects, scenes, pending work, input or output; time 0. Random is left alone.
        public static void Reset()
        {
            Objects.Clear();
            Behaviours.Clear();
            Colliders.Clear();
            Coroutines.Clear();
            Invokes.Clear();
            Events.Clear();
            destroys.Clear();
            scenes.Clear();
            pairs.Clear();
            output.Clear();
            reports.Clear();
            Building = false;
            PendingScene = -1;
            QuitRequested = false;
            Time.frameCount = 0;
            Time.scaledTime = 0;
            Time.realTime = 0;
            Time.timeScale = 1f;
            Input.mouseHeld = false;
            Input.escapeFrame = -1;
            Application.targetFrameRate = -1;
            Together.TGSDK.Reset();
            CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.DropCache();
        }

        public static void RegisterScene(int index, Action build) => scenes[index] = build;

        // Loads the scene now, runs one frame, then tells every object that the app is in front.
        public static void Boot(int index)
        {
            LoadSceneNow(index);
            RunFrame();
            SendPause(false);
        }

        // Takes go's hierarchy out of the scene: no messages, physics, Find or show; Instantiate clones it.
        public static GameObject Prefab(GameObject go)
        {
            go.transform.root.gameObject.prefab = true;
            Sync(go.transform.root.gameObject);
            return go;
        }

        // An event line (sound, ad, URL) for the next `show`.
        public static void Report(string line) => reports.Add(line);

        internal static void Print(string line) => output.Add(line);

        public static void Run(TextReader input, TextWriter writer)
        {
            while (!QuitRequested)
            {
                string line = input.ReadLine();
                if (line == null)
                {
                    SendPause(true);
                    Write(writer, Execute(""));
                    return;
                }
                Write(writer, Execute(line));
                if (line.Trim().ToLowerInvariant() == "quit")
                {
                    return;
                }
            }
        }

        private static void Write(TextWriter writer, string text)
        {
            if (text.Length > 0)
            {
                writer.WriteLine(text);
            }
            writer.Flush();
        }

        // Runs one command and returns all that was printed since the last call.
        public static string Execute(string command)
        {
            string line = command.Trim();
            int space = line.IndexOf(' ');
            string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
            string arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "":
                    break;
                case "show":
                    Show(arg);
                    break;
                case "click":
                    Click(arg);
                    break;
                case "hold":
                    Input.mouseHeld = true;
                    break;
                case "release":
                    Input.mouseHeld = false;
                    break;
                case "key":
                    if (arg.ToLowerInvariant() == "escape")
                    {
                        Input.escapeFrame = Time.frameCount + 1;
                        RunFrame();
                    }
                    else
                    {
                        Print("unknown key: " + arg);
                    }
                    break;
                case "wait":
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) && seconds >= 0f)
                    {
                        int frames = (int)Math.Round(seconds * 60.0, MidpointRounding.AwayFromZero);
                        for (int i = 0; i < frames && !QuitRequested; i++)
                        {
                            RunFrame();
                        }
                    }
                    else
                    {
                        Print("usage: wait SECONDS");
                    }
                    break;
                case "where":
                    Where(arg);
                    break;
                case "pause":
                    SendPause(true);
                    break;
                case "resume":
                    SendPause(false);
                    break;
                case "quit":
                    SendPause(true);
                    break;
                default:
                    Print("unknown command: " + verb);
                    break;
            }
            string result = string.Join("\n", output);
            output.Clear();
            return result;
        }

        private static void SendPause(bool paused)
        {
            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.awoken && !mb.IsDestroyed && mb.gameObject.Live)
                {
                    Call(mb, "OnApplicationPause", paused);
                }
            }
        }

        // Scene objects in hierarchy order: roots in creation order, then depth first.
        private static List<GameObject> SceneRoots() => Objects.Where(g => g.transform.parent == null && g.InScene && !g.destroyed).ToList();

        private static IEnumerable<GameObject> Hierarchy() => SceneRoots().SelectMany(r => r.transform.Subtree());

        private static void Show(string under)
        {
            IEnumerable<GameObject> scope = Hierarchy();
            if (under.Length > 0)
            {
                GameObject root = scope.FirstOrDefault(g => g.name == under);
                if (root == null)
                {
                    Print(under + ": not found");
                    return;
                }
                scope = root.transform.Subtree();
            }
            List<string> buttons = new List<string>();
            foreach (GameObject go in scope.ToList())
            {
                if (!go.Live)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    if (c is Text t && t.enabledValue && !string.IsNullOrEmpty(t.text))
                    {
                        Print(go.name + ": " + t.text.Replace("\r", "").Replace("\n", " "));
                    }
                    if (c is Button b && WhyNot(b) == null && !buttons.Contains(go.name))
                    {
                        buttons.Add(go.name);
                    }
                }
            }
            Print(("buttons: " + string.Join(", ", buttons)).TrimEnd());
            output.AddRange(reports);
            reports.Clear();
        }

        // Null if the button can be tapped now, else why not.
        private static string WhyNot(Button b)
        {
            if (!b.gameObject.Live)
            {
                return "hidden";
            }
            if (!b.enabledValue)
            {
                return "disabled";
            }
            if (!b.interactable)
            {
                return "not interactable";
            }
            List<Transform> roots = null;
            for (Transform t = b.transform; t != null; t = t.parent)
            {
                List<Transform> siblings = t.parent != null ? t.parent.children : roots ??= SceneRoots().Select(g => g.transform).ToList();
                for (int k = siblings.IndexOf(t) + 1; k < siblings.Count; k++)
                {
                    GameObject s = siblings[k].gameObject;
                    if (s.Live && s.components.Any(c => c is Image i && i.enabledValue && i.raycastTarget && !i.destroyed))
                    {
                        return "covered by " + s.name;
                    }
                }
            }
            return null;
        }

        private static void Click(string name)
        {
            List<Button> found = Hierarchy().Where(g => g.name == name).Select(g => g.GetComponent<Button>()).Where(b => b != null).ToList();
            if (found.Count == 0)
            {
                Print("cannot click " + name + ": not found");
                return;
            }
            Button button = found.FirstOrDefault(b => WhyNot(b) == null);
            if (button == null)
            {
                Print("cannot click " + name + ": " + WhyNot(found[0]));
                return;
            }
            Print("clicked " + name);
            foreach (Events.UnityAction listener in button.onClick.listeners.ToArray())
            {
                try
                {
                    listener();
                }
                catch (Exception e)
                {
                    PrintException(e);
                }
            }
            RunFrame();
        }

        private static void Where(string name)
        {
            GameObject go = Hierarchy().FirstOrDefault(g => g.name == name);
            if (go == null)
            {
                Print(name + ": not found");
                return;
            }
            Vector3 p = go.transform.position;
            Print(string.Format(CultureInfo.InvariantCulture, "{0}: ({1:0.00}, {2:0.00}, {3:0.00}) {4}", name, p.x, p.y, p.z, go.Live ? "active" : "inactive"));
        }
    }
}
