/*
 * Phrases of the current language, read from the JSON object in Resources/Localization/<language>
 * (for example Localization/English), with English as the fallback for a language without a
 * file. A missing phrase translates to its own key. Changing the language re-fills the localized
 * texts on screen.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace BRIVETO.Localization
{
    public class Translator
    {
        private const string DefaultLanguage = "English";

        private static Translator _default;

        private string _currentLanguage;
        private Dictionary<string, string> _phrases;

        internal event System.Action LanguageChanged;

        public static Translator Default
        {
            get
            {
                if (_default == null)
                {
                    _default = new Translator();
                }
                return _default;
            }
        }

        private Translator()
        {
            CurrentLanguage = DefaultLanguage;
        }

        public string CurrentLanguage
        {
            get { return _currentLanguage; }
            set
            {
                _currentLanguage = value;
                _phrases = Load(value) ?? Load(DefaultLanguage) ?? new Dictionary<string, string>();
                LanguageChanged?.Invoke();
            }
        }

        /// <summary>
        /// With arguments, the phrase is the format string they fill ({0}, {1}, ...); a phrase that
        /// does not fit them is given unfilled.
        /// </summary>
        public string GetTranslation(string phrase, params object[] args)
        {
            if (string.IsNullOrEmpty(phrase))
            {
                return string.Empty;
            }
            string text;
            if (!_phrases.TryGetValue(phrase, out text))
            {
                text = phrase;
            }
            if (args == null || args.Length == 0)
            {
                return text;
            }
            try
            {
                return string.Format(text, args);
            }
            catch (System.FormatException)
            {
                return text;
            }
        }

        private static Dictionary<string, string> Load(string language)
        {
            var asset = Resources.Load<TextAsset>("Localization/" + language);
            if (asset == null)
            {
                return null;
            }
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
        }
    }
}
