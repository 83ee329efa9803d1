// Stand-in for PaperPlaneTools' Alert (the phone's native dialog): a small panel under the Canvas with three buttons.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace PaperPlaneTools
{
    public class Alert
    {
        private readonly string title, message;
        private readonly string[] texts = new string[3];
        private readonly Action[] actions = new Action[3];
        private readonly bool[] used = new bool[3];

        public Alert(string title, string message)
        {
            this.title = title;
            this.message = message;
        }

        public Alert SetNeutralButton(string text, Action action)
        {
            return SetButton(0, text, action);
        }

        public Alert SetNegativeButton(string text, Action action)
        {
            return SetButton(1, text, action);
        }

        public Alert SetPositiveButton(string text, Action action)
        {
            return SetButton(2, text, action);
        }

        private Alert SetButton(int slot, string text, Action action)
        {
            texts[slot] = text;
            actions[slot] = action;
            used[slot] = true;
            return this;
        }

        /// <summary>Builds the panel "Alert" (Title, Message, one child per button named after its text).</summary>
        public void Show()
        {
            Debug.Log("Alert: " + title + " | " + message + " | [" + string.Join("] [", texts) + "]");
            Canvas canvas = UnityEngine.Object.FindObjectOfType<Canvas>();
            // On a phone the real Alert shows the system's own dialog and needs no Canvas. This
            // stub builds a uGUI panel under the first Canvas it finds; with no Canvas it only
            // logs an error, so no button action can run.
            if (canvas == null)
            {
                Debug.LogError("Alert: no Canvas to show the dialog on");
                return;
            }
            GameObject panel = new GameObject("Alert");
            panel.transform.SetParent(canvas.transform, false);
            // Modal: the panel covers the screen, so it takes every tap that is not on its buttons.
            panel.AddComponent<Image>();
            ((RectTransform)panel.transform).anchorMin = Vector2.zero;
            ((RectTransform)panel.transform).anchorMax = Vector2.one;
            AddText(panel.transform, "Title", title);
            AddText(panel.transform, "Message", message);
            for (int i = 0; i < 3; i++)
            {
                if (!used[i])
                {
                    continue;
                }
                GameObject button = new GameObject(texts[i] ?? "");
                button.transform.SetParent(panel.transform, false);
                button.AddComponent<Image>();
                AddText(button.transform, "Text", texts[i]);
                Action action = actions[i];
                button.AddComponent<Button>().onClick.AddListener(() =>
                {
                    if (action != null)
                    {
                        action();
                    }
                    panel.SetActive(false);
                    UnityEngine.Object.Destroy(panel);
                });
            }
        }

        private static void AddText(Transform parent, string name, string text)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.AddComponent<Text>().text = text;
        }
    }
}
