// Stand-in for the host's Soneta.Tools.CoreTools: translation of UI texts (this stand-in keeps the Polish text).
using System.Globalization;

namespace Soneta.Tools {

    public static class CoreTools {

        public static CultureInfo CulturePL { get; } = CultureInfo.GetCultureInfo("pl-PL");

        public static string Translate(string text) => text;

        public static string TranslateIgnore(string text) => text;
    }
}
