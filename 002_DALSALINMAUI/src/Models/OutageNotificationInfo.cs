/*
 * Observable outage notice for one service address, with its estimated restoration time (ETRTime),
 * start time and linked account and usage point. FormattedETR is rebuilt from ETRTime on each
 * read, and the ETRTime and ServiceAddress setters both raise its change notice. Equality and
 * hashing use ID alone.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using DALSALIN.MAUI.Extensions;
using DALSALIN.MAUI.Utilities;
using System;

namespace DALSALIN.MAUI.Models
{
    public class OutageNotificationInfo : ObservableObject
    {
        private string id;
        private string serviceAddress;
        private DateTime etrTime;
        public string ID 
        {
            get { return id; }
            set { SetProperty(ref id, value); }
        }
        public string ServiceAddress
        {
            get { return serviceAddress; }
            set 
            { 
                SetProperty(ref serviceAddress, value);
                OnPropertyChanged(nameof(FormattedETR));
            }
        }
        public DateTime ETRTime
        {
            get { return etrTime; }
            set 
            { 
                SetProperty(ref etrTime, value);
                OnPropertyChanged(nameof(FormattedETR));
            }
        }

        public string FormattedETR
        {
            get
            {
                try
                {
                    // An unset ETRTime equals DateTime.MinValue, since that is default(DateTime),
                    // and reads as "Under Investigation".
                    if (ETRTime == DateTime.MinValue)
                    {
                        return "Under Investigation";
                    }
                } catch (Exception)
                {
                    return "Under Investigation";
                }
                string FormattedETR = string.Empty;
                // The today test compares ETRTime's own date with the device's DateTime.Today
                // before conversion, while the printed time is the converted one: today gives e.g.
                // "3:05 PM today.", any other day appends the date in "MMM dd, yyyy" form.
                if (ETRTime.Date == DateTime.Today)
                {
                    FormattedETR = $"{ETRTime.DateTimeToPSTConvertionForAccessibility().ToString("h:mm tt")} {"today."}";
                }
                else
                {
                    FormattedETR = $"{ETRTime.DateTimeToPSTConvertionForAccessibility().ToString("h:mm tt MMM dd, yyyy")}";
                }
                return FormattedETR;
            }
        }

        public AccountNumberUsagePointMapper UsagePointInfoWithAccountNumber { get; set; }

        public DateTime StartDateTime { get; set; }

        // The same outage gathered again equals the one the user deleted (AppSession.UserDeletedNotifications).
        public override bool Equals(object obj) => obj is OutageNotificationInfo other && other.ID == ID;

        /// <summary>
        /// Hashing only ID keeps hashing consistent with Equals; a null ID hashes to 0 and equals
        /// any other notification whose ID is null.
        /// </summary>
        public override int GetHashCode() => ID?.GetHashCode() ?? 0;
    }
}
