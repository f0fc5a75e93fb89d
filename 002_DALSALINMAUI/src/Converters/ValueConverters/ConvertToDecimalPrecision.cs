using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    /// <summary>
    /// Shows an amount with two decimals: 12.5 or "12.5" gives "$12.50", and text such as "-$12.5"
    /// keeps its signs and gives "-$12.50".
    /// </summary>
    public class ConvertToDecimalPrecision : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double balance && balance == double.MinValue)
            {
                // The view models' mark of a balance that is cleared or not loaded yet.
                return string.Empty;
            }
            if (value is "NoAmount")
            {
                // The account history's mark of a row without an amount.
                return string.Empty;
            }
            if (value is string number && decimal.TryParse(number, NumberStyles.Number, CultureInfo.InvariantCulture, out var parsed))
            {
                value = parsed;
            }
            if (value is double || value is decimal || value is float || value is int || value is long)
            {
                decimal amount = System.Convert.ToDecimal(value);
                return (amount < 0 ? "-$" : "$") + Math.Abs(amount).ToString("0.00", CultureInfo.InvariantCulture);
            }
            if (value is string text)
            {
                return Regex.Replace(text, @"\d+(\.\d+)?", m => decimal.Parse(m.Value, CultureInfo.InvariantCulture).ToString("0.00", CultureInfo.InvariantCulture));
            }
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
