using UnityEngine;
using UnityEngine.UI;

namespace SmartLocalization.Editor
{
    /// <summary>
    /// Shows the localized value of a key in a UI text.
    /// </summary>
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        private Text textObject;
        public string localizedKey = "INSERT_KEY_HERE";
        // Use this for initialization
        void Start()
        {
            // Update the text once when script is loaded to ensure it shows the right language on start
            textObject = GetComponent<Text>();

            LanguageManager languageManager = LanguageManager.Instance;
            // Subscribes before the first call, so later language changes also update the text.
            languageManager.OnChangeLanguage += OnChangeLanguage;
            OnChangeLanguage(languageManager);
        }
        void OnDestroy()
        {
            // Checks HasInstance so that Instance is not used when no manager exists.
            if (LanguageManager.HasInstance)
                LanguageManager.Instance.OnChangeLanguage -= OnChangeLanguage;
        }

        private void OnChangeLanguage(LanguageManager languageManager)
        {
            // Reads through the singleton rather than the passed argument.
            textObject.text = LanguageManager.Instance.GetTextValue(localizedKey);
        }
    }
}
