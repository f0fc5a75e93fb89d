using System.Globalization;
using System.Threading;
using DALSALIN.MAUI.Interfaces;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// The culture used for localized text is the current UI culture of the app.
    /// </summary>
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo() => CultureInfo.CurrentUICulture;

        public void SetLocale(CultureInfo ci)
        {
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }
    }
}
