using CommunityToolkit.Mvvm.ComponentModel;

namespace DALSALIN.MAUI.Models
{
    /// <summary>
    /// One instalment row of the create-arrangement page. Date and AcutalDateUnFormatted are the
    /// selectable dates, shown and in the culture's default format, at the same index.
    /// </summary>
    public class PaymentArrangementDetails : ObservableObject
    {
        private string amount;

        public string heading { get; set; }

        /// <summary>
        /// "$" and the amount; recalculation changes it on the shown rows.
        /// </summary>
        public string Amount
        {
            get => amount;
            set => SetProperty(ref amount, value);
        }

        public List<string> Date { get; set; }

        public List<string> AcutalDateUnFormatted { get; set; }

        public string SelectedDate { get; set; }

        /// <summary>
        /// The chosen date in the culture's default format: the one at SelectedDate's place; null when
        /// SelectedDate is not among the dates.
        /// </summary>
        public string Selected_Original_DateTime => Date?.IndexOf(SelectedDate) is int i and >= 0 && i < AcutalDateUnFormatted?.Count ? AcutalDateUnFormatted[i] : null;
    }
}
