// Stand-in for the outside library AbLanguage: AbLanguage.Model.LanguageMeta, the language a LanguageChanged event carries.
using System.Globalization;

namespace AbLanguage.Model
{
    public class LanguageMeta
    {
        public LanguageMeta(CultureInfo culture)
        {
            Culture = culture;
        }

        public CultureInfo Culture { get; }
    }
}
