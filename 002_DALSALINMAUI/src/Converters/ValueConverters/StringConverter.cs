using System;
using System.Globalization;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    /// <summary>
    /// Gives the AppResources text that the converter parameter names, whatever the bound value;
    /// a name with no text gives the name itself.
    /// </summary>
    public class StringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string key = parameter as string;
            return key == null ? string.Empty : Resx.AppResources.ResourceManager.GetString(key, Resx.AppResources.Culture) ?? key;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
