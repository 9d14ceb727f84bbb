using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace CraftingDead.Player
{
    /// <summary>
    /// The start: what the missing main menu and Unity would do. It makes the app object with the chosen world, loads
    /// the game scene and runs its frames on the device's events, typed one a line.
    /// </summary>
    public static class Game
    {
        public const string Scene = "Game";

        /// <summary>The game scene is still the active one and the app was not closed.</summary>
        public static bool Running { get { return SceneManager.GetActiveScene().name == Scene && !Host.QuitRequested; } }

        /// <summary>The app object as the main menu leaves it (kept across scenes), then the game scene.</summary>
        public static void Start(string pWorld, bool pLoad, CCraftingDead.EGameMode pMode)
        {
            var app = new GameObject("CraftingDead").AddComponent<CCraftingDead>();
            app.worldName = pWorld;
            app.loadAtStartup = pLoad;
            app.gameMode = pMode;
            app.selectedTexturePack = CTexturePackManager.ETexturePack.Default;
            using (Host.DeferMessages())
            {
                // One clip a sound, named after it, as CSoundManager looks them up.
                var clips = new[] { typeof(EPlayerSound), typeof(EOthersSound), typeof(EAmbientSound), typeof(EMusic) }
                    .SelectMany(Enum.GetNames).Select(n => new AudioClip { name = n }).ToArray();
                app.soundManager = app.gameObject.AddComponent<CSoundManager>()
                    .Set("musicSource", app.gameObject.AddComponent<AudioSource>()).Set("clips", clips);
            }
            Host.RegisterScene(Scene, GameScene.Build);
            Host.LoadScene(Scene);
        }

        /// <summary>Runs one typed line; returns what it prints (null for nothing).</summary>
        public static string Do(string pLine)
        {
            // Words split at spaces; a quoted one may hold spaces ("Mouse X").
            string[] w = Regex.Matches(pLine, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
            if (w.Length == 0) return null;
            int frames;
            try
            {
                switch (w[0])
                {
                    case "wait": frames = int.Parse(w[1]); break;
                    case "key": InputDevice.HoldKey(Enum.Parse<KeyCode>(w[1], true), frames = Count(w, 2)); break;
                    case "mouse": InputDevice.HoldMouse(int.Parse(w[1]), frames = Count(w, 2)); break;
                    case "axis": InputDevice.SetAxis(w[1], float.Parse(w[2], CultureInfo.InvariantCulture), frames = Count(w, 3)); break;
                    case "click": return Click(w[1], w.Length > 2 ? w[2] : null);
                    case "type": return Type(string.Join(" ", w.Skip(1)));
                    case "screen": return Screen();
                    case "quit": Host.Quit(); return null;
                    default: return "unknown command: " + w[0];
                }
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                return "cannot read: " + pLine;
            }
            Run(frames);
            return null;
        }

        private static int Count(string[] pWords, int pAt)
        {
            return pWords.Length > pAt ? int.Parse(pWords[pAt]) : 1;
        }

        private static void Run(int pFrames)
        {
            for (int i = 0; i < pFrames && Running; i++) Host.Frame();
        }

        /// <summary>Each active UI Text as "path: text" (with its x when moved sideways, as the compass's icons), then the particles playing.</summary>
        private static string Screen()
        {
            return string.Join("\n", Object.FindObjectsOfType<Text>().Where(t => t.enabled)
                .Select(t => Path(t.transform) + ": " + t.text + (t.transform.localPosition.x == 0f ? "" : " (at x " + Mathf.RoundToInt(t.transform.localPosition.x) + ")"))
                .Concat(Object.FindObjectsOfType<ParticleSystem>().Where(p => p.isPlaying).Select(p => Path(p.transform) + ": (particles)")));
        }

        private static string Path(Transform pTransform)
        {
            return pTransform.parent == null ? pTransform.name : Path(pTransform.parent) + "/" + pTransform.name;
        }

        /// <summary>Types into the active input field.</summary>
        private static string Type(string pText)
        {
            InputField field = Object.FindObjectsOfType<InputField>().FirstOrDefault(f => f.interactable);
            if (field == null) return "refused: no input field is open";
            field.text = pText;
            return null;
        }

        /// <summary>
        /// A tap on the control wired to Type.Method: a button (with that static argument, or of that name, if given),
        /// a toggle (it flips) or a slider (dragged to the value given); then one frame runs.
        /// </summary>
        private static string Click(string pHandler, string pArg)
        {
            var wired = Object.FindObjectsOfType<Selectable>(true).Where(s => Calls(s).Any(c => c.Key.GetType().Name + "." + c.Value[0] == pHandler
                && (pArg == null || s is Slider || c.Value[1] == pArg || s.name == pArg))).ToList();
            if (wired.Count == 0) return "refused: nothing on the scene is wired to " + pHandler;
            Selectable control = wired.FirstOrDefault(s => s.gameObject.activeInHierarchy && s.enabled && s.interactable);
            if (control == null) return "refused: " + Path(wired[0].transform) + (wired[0].gameObject.activeInHierarchy ? " cannot be used" : " is not shown");
            try
            {
                if (control is Button button) button.onClick.Invoke();
                else if (control is Toggle toggle) toggle.isOn = !toggle.isOn;
                else ((Slider)control).value = float.Parse(pArg, CultureInfo.InvariantCulture);
            }
            catch (Exception e) when (!(e is FormatException || e is ArgumentNullException))
            {
                // As the event system does: the handler's exception is logged and the frame goes on.
                Host.Exceptions.Add(e);
                Debug.LogException(e, control);
            }
            Run(1);
            return null;
        }

        /// <summary>The handlers an event calls: the scene's persistent calls and those added at run time.</summary>
        private static IEnumerable<KeyValuePair<object, string[]>> Calls(Selectable pControl)
        {
            UnityEventBase e = pControl is Button b ? b.onClick : pControl is Toggle t ? t.onValueChanged : (pControl as Slider)?.onValueChanged;
            if (e == null) yield break;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            foreach (PersistentCall c in (IList)typeof(UnityEventBase).GetField("m_PersistentCalls", flags).GetValue(e))
                yield return new KeyValuePair<object, string[]>(c.target, new[] { c.methodName,
                    c.mode == PersistentListenerMode.Int ? c.intArgument.ToString() : c.mode == PersistentListenerMode.String ? c.stringArgument
                    : c.mode == PersistentListenerMode.Bool ? c.boolArgument.ToString() : null });
            foreach (Delegate d in (IList)typeof(UnityEventBase).GetField("runtimeCalls", flags).GetValue(e))
                if (d.Target != null) yield return new KeyValuePair<object, string[]>(d.Target, new[] { d.Method.Name, null });
        }
    }

    public static class Program
    {
        /// <summary>dotnet run --project player -- --world NAME [--load] [--mode SurvivalMode] [--data DIR]</summary>
        public static int Main(string[] pArgs)
        {
            string Arg(string pName) { int i = Array.IndexOf(pArgs, pName); return i >= 0 && i + 1 < pArgs.Length ? pArgs[i + 1] : null; }
            string world = Arg("--world");
            if (world == null || !Enum.TryParse(Arg("--mode") ?? "SurvivalMode", out CCraftingDead.EGameMode mode))
            {
                Console.Error.WriteLine("usage: --world NAME [--load] [--mode SurvivalMode|CreativeMode|EditorPoi|EditorMap] [--data DIR]");
                return 1;
            }
            Host.DataFolder = Arg("--data") ?? "data";
            // The main menu offers only saved worlds to load.
            if (pArgs.Contains("--load") && !CStorage.WorldExistOnDisk(world, true))
            {
                Console.Error.WriteLine("there is no saved world named " + world);
                return 1;
            }
            Game.Start(world, pArgs.Contains("--load"), mode);
            string line;
            while (Game.Running && (line = Console.ReadLine()) != null)
            {
                string output = Game.Do(line);
                if (output != null) Console.WriteLine(output);
            }
            if (!Host.QuitRequested && SceneManager.GetActiveScene().name != Game.Scene) Console.WriteLine("the game left its scene");
            return 0;
        }
    }
}
