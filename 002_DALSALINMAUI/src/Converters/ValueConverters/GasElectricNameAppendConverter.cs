using System;
using System.Globalization;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    /// <summary>
    /// Shows an installation name held as "lease type,installation type": gas and electric
    /// installations get "Gas" or "Electric" appended, e.g. "Residential,GAS" gives
    /// "Residential Gas"; other installations show the lease type alone.
    /// </summary>
    public class GasElectricNameAppendConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not string name)
            {
                return value;
            }
            string[] parts = name.Split(',');
            string leaseType = parts[0].Trim();
            string installationType = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            string service = installationType == "GAS" ? "Gas" : installationType == "ELECTRIC" ? "Electric" : null;
            return service == null ? leaseType : $"{leaseType} {service}".Trim();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
