using System;
using System.Globalization;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    /// <summary>
    /// Gives the application style named by ActiveStyleKey for an active filter image and the one
    /// named by InactiveStyleKey for its grey form (a file name with "_grey" or "_gray").
    /// </summary>
    public class ImageSourceToStyleConverter : IValueConverter
    {
        public string ActiveStyleKey { get; set; }

        public string InactiveStyleKey { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string file = value is FileImageSource source ? source.File : value as string;
            bool inactive = file != null && (file.Contains("_grey") || file.Contains("_gray"));
            return Application.Current.Resources[inactive ? InactiveStyleKey : ActiveStyleKey];
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
