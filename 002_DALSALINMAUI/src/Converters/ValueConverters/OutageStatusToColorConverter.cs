/*
 * Maps an outage status, passed as the converter parameter, to an image-style name, adding
 * "_selected" when the bound value equals that status. Any status other than the four listed gives
 * an empty string.
 */
using System;
using System.Globalization;

namespace DALSALIN.MAUI.Converters.ValueConverters
{
    public class OutageStatusToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values are cast to string, so a non-string value or parameter throws
            // InvalidCastException. Two nulls compare equal, match no case and fall through to the
            // empty string.
            if ((string)value == (string)parameter)
            {
				switch ((string) parameter)
				{
					case "Waiting for repairs":
						return "waiting_repairs_selected";
					case "Crew assigned":
						return "crew_assigned_selected";
					case "Repair crew onsite":
						return "repair_crew_selected";
					case "Outage reported":
						return "outage_reported_selected";
				}
			}
            else
            {
				switch ((string)parameter)
				{
					case "Waiting for repairs":
						return "waiting_repairs";
					case "Crew assigned":
						return "crew_assigned";
					case "Repair crew onsite":
						return "repair_crew";
					case "Outage reported":
						return "outage_reported";
				}
			}
			return "";
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new Exceptions.ExtendedNotImplementedException(string.Format("ConvertBack method not implmented in class: {0}, targetType is: {1} and parameter is: {2}", nameof(NonDisplayedErrorConverter), targetType, parameter));
        }
    }
}
