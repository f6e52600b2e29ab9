// Stand-in for SmartLocalization: the language manager with an empty key map (no language files ship), so every key is missing.
using System.Collections.Generic;

namespace SmartLocalization
{
    public class LanguageManager
    {
        private static LanguageManager _instance;

        // The texts of the current language by key.
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (_instance == null)
                    _instance = new LanguageManager();
                return _instance;
            }
        }

        private string _language;

        public void ChangeLanguage(string languageCode)
        {
            _language = languageCode;
        }

        public bool HasKey(string key)
        {
            return _texts.ContainsKey(key);
        }

        public string GetTextValue(string key)
        {
            string value;
            return _texts.TryGetValue(key, out value) ? value : null;
        }
    }
}
