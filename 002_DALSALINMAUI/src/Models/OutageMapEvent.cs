/*
 * Defines BoundingBox and OutageMapEvent, an observable outage record that views bind to. Most
 * setters store through ObservableObject.SetProperty, which raises PropertyChanged only when the
 * new value differs; each DateTime setter also raises the notice of its computed *String
 * companion, formatted through DateTimeToPSTConvertion, so bound text refreshes too. AreaName
 * writes its field directly with no notice and copies any non-empty value into Name. OrderType,
 * Planned, Points, Latitude, Longitude and IsHomePin are auto-properties and raise no notices when
 * set.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using DALSALIN.MAUI.Extensions;
using DALSALIN.MAUI.Utilities;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DALSALIN.MAUI.Models
{
    /// <summary>
    /// Two Point corners, Max and Min, around an area; plain data with no change notices.
    /// </summary>
    public class BoundingBox
    {
        public Point Max { get; set; }
        public Point Min { get; set; }
    }

    public class OutageMapEvent : ObservableObject, INotifyPropertyChanged
    {
        private string name;
        private string areaName;
        private string displayName;

        public string OrderType { get; set; }

        private string status;

        private DateTime estimatedRestoreDateTime;
        private DateTime plannedStartDateTime;
        private DateTime lastUpdated;
        private DateTime startDateTime;
        private string cause;
        private int customersAffected;
        private string completeAddress;
        private string outageEventId;
        private string mapCategory;
        private bool isPSPSestimateTimeVisible;

        public string MapCategory { get { return mapCategory; } set { SetProperty(ref mapCategory, value); } }
        public bool ISPSPSestimateTimeVisible { get { return isPSPSestimateTimeVisible; } set { SetProperty(ref isPSPSestimateTimeVisible, value); } }

        public bool Planned { get; set; }
        public List<Point> Points { get; set; }

        private BoundingBox _boundingBox;

        /// <summary>
        /// These three display strings are set from outside and stored as given; they are not
        /// derived from StartDateTime, LastUpdated or EstimatedRestoreDateTime, so they can
        /// disagree with the *String properties below.
        /// </summary>
        private string outageStartTime;
        public string OutageStartTime { get { return outageStartTime; } set { SetProperty(ref outageStartTime, value); } }
        private string outageLastUpdated;
        public string OutageLastUpdated { get { return outageLastUpdated; } set { SetProperty(ref outageLastUpdated, value); } }
        private string outageESTResoration;
        public string OutageESTResoration { get { return outageESTResoration; } set { SetProperty(ref outageESTResoration, value); } }
        public string Name
        {
            get { return name; }
            set { SetProperty(ref name, value); }
        }
        public string AreaName
        {
            get { return areaName; }
            set
            {
                areaName = value;

                // Only a non-null, non-empty value reaches Name: AreaName = "North" sets Name to
                // "North", and a later AreaName = "" leaves Name as "North" while AreaName itself
                // becomes empty.
                if (!string.IsNullOrEmpty(areaName))
                {
                    Name = areaName;
                }
            }
        }
        public string DisplayName
        {
            get { return displayName; }
            set { SetProperty(ref displayName, value); }
        }
        public string OutageEventId
        {
            get { return outageEventId; }
            set { SetProperty(ref outageEventId, value); }
        }
        public DateTime LastUpdated
        {
            get 
            {
                // Only this getter converts: ToLocalTime shifts a Utc or Unspecified value by the
                // device offset (12:00 Utc on a device at UTC-8 reads as 04:00) and returns a
                // Local value unchanged, while the field keeps what was set.
                return lastUpdated.ToLocalTime(); 
            }
            set 
            { 
                SetProperty(ref lastUpdated, value); 
                // LastUpdatedString has no field of its own, so without this notice a binding to
                // it would keep showing the old text.
                OnPropertyChanged(nameof(LastUpdatedString));
            }
        }

        public string LastUpdatedString
        {
            get
            {
                return LastUpdated.DateTimeToPSTConvertion();
            }
        }
        public DateTime StartDateTime
        {
            get
            {
                // Returned exactly as stored, with no ToLocalTime step, unlike LastUpdated.
                return startDateTime;
            }
            set
            {
                SetProperty(ref startDateTime, value);
                OnPropertyChanged(nameof(StartDateTimeString));
            } 
        }

        public string StartDateTimeString
        {
            get
            {
                return StartDateTime.DateTimeToPSTConvertion();
            }
        }

        public string CompleteAddress
        {
            get { return completeAddress; }
            set 
            { 
                SetProperty(ref completeAddress, value);
                OnPropertyChanged("CompleteAddress");
            }
        }

        public string Status
        {
            get { return status; }
            set { SetProperty(ref status, value); }
        }
        public string Cause
        {
            get { return cause; }
            set { SetProperty(ref cause, value); }
        }

        public DateTime EstimatedRestoreDateTime
        {
            get { return estimatedRestoreDateTime; }
            set 
            { 
                SetProperty(ref estimatedRestoreDateTime, value);
                OnPropertyChanged(nameof(EstimatedRestoreDateTimeString));
            }
        }

        public DateTime PlannedStartDateTime
        {
            get { return plannedStartDateTime; }
            set
            {
                SetProperty(ref plannedStartDateTime, value);
                OnPropertyChanged(nameof(PlannedStartDateTimeString));
            }
        }

        public string PlannedStartDateTimeString
        {
            get
            {
                return PlannedStartDateTime.DateTimeToPSTConvertion();
            }
        }

        public string EstimatedRestoreDateTimeString
        {
            get
            {
                try
                {
                    // Gives "To Be Determined" when IsDefaultDate flags the value or when the
                    // check or the formatting throws; any other value is formatted by
                    // DateTimeToPSTConvertion.
                    if (EstimatedRestoreDateTime.IsDefaultDate())
                    {
                        return "To Be Determined";
                    }
                    return EstimatedRestoreDateTime.DateTimeToPSTConvertion();
                }
                catch (Exception)
                {
                    return "To Be Determined";
                }
            }
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }

        /// <summary>
        /// Held as an int here, while MapEvents carries CustomersAffected as a string.
        /// </summary>
        public int CustomersAffected
        {
            get { return customersAffected; }
            set { SetProperty(ref customersAffected, value); }
        }

        public BoundingBox BoundingBox
        {
            get { return _boundingBox; }
            set
            {
                SetProperty(ref _boundingBox, value);
                OnPropertyChanged("BoundingBox");
            }
        }

        public bool IsHomePin { get; set; }
    }
}
