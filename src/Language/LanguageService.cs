using System.Collections.Generic;
using System.IO;

namespace PELDEBEX.Client.Language
{
    public delegate void LanguageChangedDlg(object sender, string language);

    /// <summary>
    /// The texts of the current language, by key.
    /// </summary>
    public static class LanguageService
    {
        private static Dictionary<string, string> _texts = new Dictionary<string, string>();

        public static event LanguageChangedDlg LanguageChanged;

        public static bool Enabled { get; private set; }

        /// <summary>
        /// Loads a language file of "key=value" lines; the language is named after the file.
        /// </summary>
        public static void LoadLanguage(string file)
        {
            var texts = new Dictionary<string, string>();
            foreach (var line in File.ReadAllLines(file))
            {
                var separator = line.IndexOf('=');
                if (separator > 0)
                {
                    texts[line.Substring(0, separator)] = line.Substring(separator + 1);
                }
            }
            _texts = texts;
            Enabled = true;
            LanguageChanged?.Invoke(null, Path.GetFileNameWithoutExtension(file));
        }

        /// <summary>
        /// The text for the key, formatted with the args; the key itself when the language has no
        /// text for it.
        /// </summary>
        public static string GetString(string key, params object[] args)
        {
            var text = _texts.TryGetValue(key, out var value) ? value : key;
            return args.Length == 0 ? text : string.Format(text, args);
        }
    }
}
