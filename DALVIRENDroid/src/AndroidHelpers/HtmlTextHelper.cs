using Android.OS;
using Android.Text;

namespace DALVIREN.Droid.AndroidHelpers
{
    /// <summary>
    /// Parses HTML for a text view: in compact mode from API 24, where FromHtml takes flags, and
    /// with the flagless form on older devices.
    /// </summary>
    public static class HtmlTextHelper
    {
        public static ISpanned FromHtmlCompact(string source) =>
            (int)Build.VERSION.SdkInt >= 24 ? Html.FromHtml(source, FromHtmlOptions.ModeCompact) : Html.FromHtml(source);
    }
}
