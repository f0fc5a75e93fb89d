/*
 * Holds one installment's due date as text, an optional formatted date string, the amount due and
 * a serial id, and raises PropertyChanged after every setter runs, even when the value is
 * unchanged, so bound views refresh.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace DALSALIN.MAUI.Models
{
    public class Installment : INotifyPropertyChanged
    {
        private string dueDate;

        public string DueDate
        {
            get { return dueDate; }
            set
            {
                dueDate = value;
                NotifyPropertyChanged();
            }
        }

        private string dueDate_Date_Format;

        /// <summary>
        /// Newtonsoft.Json skips this property when its value is null, rather than writing a null.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string DueDate_Date_Format
        {
            get { return dueDate_Date_Format; }
            set
            {
                dueDate_Date_Format = value;
                NotifyPropertyChanged();
            }
        }

        private double amountDue;

        public double AmountDue
        {
            get { return amountDue; }
            set
            {
                amountDue = value;
                NotifyPropertyChanged();
            }
        }

        
        private int serialId;

        public int SerialId
        {
            get { return serialId; }
            set
            {
                serialId = value; 
                NotifyPropertyChanged();
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling setter's name, such as "AmountDue", so the setters
        /// pass no argument.
        /// </summary>
        private void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
        {
            // With no subscribers the event is null, and nothing is raised.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
