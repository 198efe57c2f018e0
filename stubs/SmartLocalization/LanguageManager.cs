// Stand-in for Smart Localization: texts per language from Resources/Localization/Language.<code>.json.
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager languageManager);

    public class LanguageManager
    {
        private static LanguageManager instance;
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    // Smart Localization's LanguageManager is a MonoBehaviour that lives on a
                    // GameObject it creates on first access; this stub is a plain object, so it
                    // has no GameObject or Unity lifecycle.
                    instance = new LanguageManager();
                    instance.Load("en");
                }
                return instance;
            }
        }

        public static bool HasInstance
        {
            get { return instance != null; }
        }

        public void ChangeLanguage(string code)
        {
            Load(code);
            if (OnChangeLanguage != null)
                OnChangeLanguage(this);
        }

        public string GetTextValue(string key)
        {
            string text;
            if (key != null && texts.TryGetValue(key, out text))
                return text;
            Debug.LogWarning("LanguageManager: no text for key " + key);
            return null;
        }

        private void Load(string code)
        {
            TextAsset asset = string.IsNullOrEmpty(code) ? null : Resources.Load<TextAsset>("Localization/Language." + code);
            if (asset == null || string.IsNullOrEmpty(asset.text))
            {
                asset = Resources.Load<TextAsset>("Localization/Language.en");
            }
            texts = JsonSerializer.Deserialize<Dictionary<string, string>>(asset.text);
        }
    }
}
