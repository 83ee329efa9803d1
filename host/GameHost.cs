// The start's handle on a running game: boots the scene on a fresh player, delivers the
// player's input (tap, Back, wait, focus, quit) and draws the text screen. Tests drive it too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public class GameHost
    {
        /// <summary>Simulated seconds that run after each tap or Back, so the screen settles.</summary>
        public const float SettleSeconds = 1f;

        public GameObject Root { get; private set; }
        public Transform Canvas { get; private set; }
        private int logShown;
        private static Dictionary<FieldInfo, object> initialStatics;

        /// <summary>
        /// A new run of the game, as a new process would be: the engine and the game's static
        /// fields (as first read) start over, saved data is read from dataFolder.
        /// </summary>
        public static GameHost Boot(string dataFolder, string remoteFolder = null)
        {
            Engine.Reset();
            if (initialStatics == null)
                initialStatics = typeof(Main).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
                    .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    .Where(f => !f.IsLiteral && !f.IsInitOnly).ToDictionary(f => f, f => f.GetValue(null));
            foreach (KeyValuePair<FieldInfo, object> field in initialStatics)
                field.Key.SetValue(null, field.Value);
            Application.platform = RuntimePlatform.Android;
            Application.persistentDataPath = dataFolder;
            Application.remoteFolder = remoteFolder;
            GameHost host = new GameHost();
            host.Root = SceneBuilder.Build();
            host.Canvas = host.Root.transform.Find("Canvas");
            host.Root.SetActive(true);
            Engine.Frame();
            return host;
        }

        public bool Tap(string target, int nth = 1)
        {
            GameObject go = Visible().Where(g => Matches(g, target)).Skip(nth - 1).FirstOrDefault();
            if (go == null || !Engine.Tap(go))
                return false;
            Engine.Run(SettleSeconds);
            return true;
        }

        public void Back()
        {
            Engine.PressKey(KeyCode.Escape);
            Engine.Run(SettleSeconds);
        }

        public void Wait(float seconds) { Engine.Run(seconds); }

        public void Focus(bool focus)
        {
            Engine.SetFocus(focus);
            Engine.Frame();
        }

        public void Quit() { Application.Quit(); }

        public bool Quitted { get { return Engine.quitRequested; } }

        /// <summary>Whether the object is on the screen (active under the canvas).</summary>
        public bool Shows(string target) { return Visible().Any(g => Matches(g, target)); }

        public string TextOf(string name, int nth = 1)
        {
            GameObject go = Visible().Where(g => g.name == name).Skip(nth - 1).FirstOrDefault();
            return go == null ? null : go.GetComponent<Text>().text;
        }

        /// <summary>A component anywhere in the scene, active or not.</summary>
        public T Get<T>() { return Root.GetComponentsInChildren<T>(true).FirstOrDefault(); }

        public List<string> Log { get { return Engine.log; } }

        /// <summary>The log lines since the last call.</summary>
        public IEnumerable<string> NewLog()
        {
            List<string> lines = Engine.log.Skip(logShown).ToList();
            logShown = Engine.log.Count;
            return lines;
        }

        /// <summary>The active objects under the canvas, parents first, siblings in reading order.</summary>
        public List<GameObject> Visible()
        {
            List<GameObject> list = new List<GameObject>();
            Walk(Canvas, 0, list, null);
            return list;
        }

        public string Screen()
        {
            StringBuilder sb = new StringBuilder();
            AudioSource bgm = Get<SoundManager>().GetComponent<AudioSource>();
            sb.AppendLine(string.Format("== t={0:0.0}s  BGM {1} ==", Time.time, bgm.isPlaying ? "playing" : "off"));
            Walk(Canvas, 0, new List<GameObject>(), sb);
            return sb.ToString();
        }

        private static void Walk(Transform parent, int depth, List<GameObject> list, StringBuilder sb)
        {
            IEnumerable<Transform> children = Enumerable.Range(0, parent.childCount).Select(parent.GetChild)
                .Where(c => c.gameObject.activeSelf).OrderBy(c => -Math.Round(c.position.y)).ThenBy(c => Math.Round(c.position.x));
            foreach (Transform child in children)
            {
                GameObject go = child.gameObject;
                list.Add(go);
                if (sb != null)
                    sb.Append(new string(' ', depth * 2)).AppendLine(Describe(go));
                Walk(child, depth + 1, list, sb);
            }
        }

        private static string Describe(GameObject go)
        {
            StringBuilder sb = new StringBuilder(go.name);
            Text text = go.GetComponent<Text>();
            Image image = go.GetComponent<Image>();
            Toggle toggle = go.GetComponent<Toggle>();
            Button button = go.GetComponent<Button>();
            if (text != null && text.text != "")
                sb.Append(" \"").Append(text.text).Append('"');
            if (image != null && image.sprite != null)
                sb.Append(" <").Append(string.IsNullOrEmpty(image.sprite.name) ? "image" : image.sprite.name).Append('>');
            if (toggle != null)
                sb.Append(toggle.isOn ? " [on]" : " [off]");
            if (button != null)
                sb.Append(button.interactable ? " [tap]" : " [disabled]");
            return sb.ToString();
        }

        private static bool Matches(GameObject go, string target)
        {
            Text text = go.GetComponent<Text>();
            return go.name == target || (text != null && text.text == target);
        }
    }
}
