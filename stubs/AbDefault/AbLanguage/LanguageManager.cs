// Stand-in for the outside library AbLanguage: the language object AbstractApplication.Language hands out.
using System;
using System.Globalization;
using AbLanguage.Model;

namespace AbLanguage
{
    /// <summary>
    /// The program's language is the user interface culture. The program has no language switch of its
    /// own, so LanguageChanged is only there for the views that listen to it.
    /// </summary>
    public class LanguageManager
    {
        public event Action<LanguageMeta> LanguageChanged;

        public bool IsGermanSelected => CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "de";
    }
}
