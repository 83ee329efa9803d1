// Stand-in for SmartLocalization's LanguageManager: texts from Resources/Localization/{code}, one key=value a line.
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager
    {
        private static LanguageManager instance;
        private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                }
                return instance;
            }
        }

        /// <summary>Loads the language's texts; a "\n" in a value stands for a newline.</summary>
        public void ChangeLanguage(string code)
        {
            TextAsset asset = Resources.Load<TextAsset>("Localization/" + code);
            if (asset == null)
            {
                Debug.LogError("LanguageManager: no texts for language " + code);
                return;
            }
            texts.Clear();
            foreach (string raw in asset.text.Split('\n'))
            {
                string line = raw.TrimEnd('\r');
                int eq = line.IndexOf('=');
                if (eq <= 0)
                {
                    continue;
                }
                texts[line.Substring(0, eq).Trim().TrimStart('\uFEFF')] = line.Substring(eq + 1).Replace("\\n", "\n");
            }
        }

        public string GetTextValue(string key)
        {
            string value;
            if (key != null && texts.TryGetValue(key, out value))
            {
                return value;
            }
            Debug.LogError("LanguageManager: no text for key " + key);
            return null;
        }
    }
}
