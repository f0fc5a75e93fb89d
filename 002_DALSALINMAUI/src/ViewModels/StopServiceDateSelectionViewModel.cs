/*
 * Lets the user pick a stop-service date inside a window held by the shared StopServiceManager
 * singleton. PopulateStopServiceDateRange reads the manager's StopDateFrom and StopDateTo and
 * checks them with ValidateDateRange. Only if that check passes are they copied into StopFromDate
 * and StopToDate for the view to bind; a failure is logged and shown as an error dialog instead.
 * The Next command writes SelectedStopDate back to the manager as text and opens the
 * customer-information page.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels
{
    public class StopServiceDateSelectionViewModel : ExtendedViewModelBase
    {
        /// <summary>
        /// Starts empty. ResetContent replaces the whole instance rather than clearing it, so
        /// bindings see a property change.
        /// </summary>
        private ObservableCollection<string> stopServiceEligibleDateRange;
        private DateTime selectedStopDate;
        /// <summary>
        /// Stays false after construction; only ResetContent turns it on.
        /// </summary>
        private bool isNextButtonEnabled;
        private DateTime stopFromDate;
        private DateTime stopToDate;

        public RelayCommand OnTapNext { get; set; }

        public ObservableCollection<string> StopServiceEligibleDateRange
        {
            get { return stopServiceEligibleDateRange; }
            set
            {
                SetProperty(ref stopServiceEligibleDateRange, value, nameof(StopServiceEligibleDateRange));
            }
        }

        public DateTime StopFromDate
        {
            get { return stopFromDate; }
            set
            {
                SetProperty(ref stopFromDate, value, nameof(StopFromDate));
            }
        }

        public DateTime StopToDate
        {
            get { return stopToDate; }
            set
            {
                SetProperty(ref stopToDate, value, nameof(StopToDate));
            }
        }

        public DateTime SelectedStopDate
        {
            get { return selectedStopDate; }
            set { 
                SetProperty(ref selectedStopDate, value, nameof(SelectedStopDate));
            }
        }

        public bool IsNextButtonEnabled
        {
            get { return isNextButtonEnabled; }
            set
            {
                SetProperty(ref isNextButtonEnabled, value, nameof(IsNextButtonEnabled));
            }
        }

        public StopServiceDateSelectionViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
        {
            StopServiceEligibleDateRange = new ObservableCollection<string>();
            OnTapNext = new RelayCommand(async () =>
            {
                await ExecuteOnTapNextAsync();
            });
        }

        public async Task ExecuteOnTapNextAsync()
        {
            // The fixed en-US culture and pattern give a two-digit month, two-digit day and
            // four-digit year separated by slashes, whatever the device culture is.
            StopServiceManager.StopServiceManagerInstance.StopServiceDate = SelectedStopDate.ToString("MM/dd/yyyy", new CultureInfo("en-US"));
            await navigationService.NavigateToAsync("StartServiceLeasedServicesCustomerInformationPage", true);
        }

        public void PopulateStopServiceDateRange()
        {
            try
            {
                // Validation runs first. If it throws, neither bound date is updated, so the
                // earlier values stay and the catch shows the dialog.
                ValidateDateRange(StopServiceManager.StopServiceManagerInstance.StopDateFrom, StopServiceManager.StopServiceManagerInstance.StopDateTo);
                StopToDate = StopServiceManager.StopServiceManagerInstance.StopDateTo;
                StopFromDate = StopServiceManager.StopServiceManagerInstance.StopDateFrom;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "PopulateStopServiceDateRange");
                dialogService.ShowError("No valid date found", "Error", "Ok", null);
            }
        }

        /// <summary>
        /// Throws ArgumentException for a reversed range, for an end before the current time, or
        /// for a window wider than 30 days; otherwise it returns without changing anything.
        /// </summary>
        public void ValidateDateRange(DateTime startDate, DateTime endDate)
        {
            if (endDate < startDate)
            {
                throw new ArgumentException("endDate must be greater than or equal to startDate");
            }

            if (endDate < DateTime.Now)
            {
                throw new ArgumentException("only current date and future dates SHALL be available for selection");
            }
            // The clamp only changes the local copy, so the caller's StopDateFrom is still copied
            // unclamped into StopFromDate.
            if (startDate < DateTime.Now)
            {
                // If startDate is a past date, set it to today's date.
                startDate = DateTime.Now.Date;
            }
            // Width is counted in whole calendar days after the clamp. Example: start 10 days ago
            // and end 30 days ahead gives start = today and width 30, which is accepted; an end 31
            // days ahead gives 31 and throws.
            var rangeDays = (endDate.Date - startDate.Date).Days;
            if (rangeDays > 30)
            {
                throw new ArgumentException(" The available dates SHALL NOT be any more than 30 days");
            }
        }

        /// <summary>
        /// Leaves the selected and bounding dates as they were.
        /// </summary>
        public void ResetContent()
        {
            StopServiceEligibleDateRange = new ObservableCollection<string>();
            IsNextButtonEnabled = true;
        }
    }
}
