/*
 * Picks a language from the device's system language at Initialize and returns translated strings
 * by key through the language manager instance. Initialize must run before GetLocalizateText,
 * which uses that manager.
 */
using UnityEngine;

namespace Modules.App.Services.Localization
{
    public class LocalizationManager : MonoBehaviour
    {
        [SerializeField]
        private bool isTest = false;

        private SmartLocalization.LanguageManager _languageManager;

        public LocalizationManager()
        { }

        public void Initialize()
        {
            _languageManager = SmartLocalization.LanguageManager.Instance;
            string language = GetLocalizationLanguage();
            _languageManager.ChangeLanguage(language);
        }

        public void Release()
        {
            _languageManager = null;
        }

        /// <summary>
        /// Returns the marker NO_KEY for an unknown key and NO_TEXT for a key whose value is empty,
        /// so missing translations show as visible text rather than blanks.
        /// </summary>
        public string GetLocalizateText(string key)
        {
            if (!_languageManager.HasKey(key))
            {
                return "NO_KEY";
            }

            string result = _languageManager.GetTextValue(key);

            if (result == string.Empty)
            {
                return "NO_TEXT";
            }

            return result;
        }

        /// <summary>
        /// English, German, French, Italian and Spanish map to their two-letter codes, and every
        /// other system language falls back to en.
        /// </summary>
        private string GetLocalizationLanguage()
        {
            string language = string.Empty;

            switch (Application.systemLanguage)
            {
                case SystemLanguage.English: language = "en"; break;
                case SystemLanguage.German: language = "de"; break;
                case SystemLanguage.French: language = "fr"; break;
                case SystemLanguage.Italian: language = "it"; break;
                case SystemLanguage.Spanish: language = "es"; break;
                default: language = "en"; break;
            }

            return language;
        }
    }
}
