/*
 * Collects how the customer will settle leased equipment before stopping service: pay the
 * depreciated values or consult a realtor. The setters keep the two switches mutually exclusive,
 * and every switch change recomputes IsNextEnabled, so Next is active only while one choice is on.
 * OnLoadInitializePageValues builds a display text of lease types and amounts from
 * LeasedServiceAvailabilityValidation.InstallationWithLeaseAmount. Next copies both choices into
 * the shared StopServiceManager and opens date selection.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels
{
    public class StopServiceLeasedEquipmentViewModel : ExtendedViewModelBase
    {
        private bool isIWillPayDepreciatedValues;
        private bool isIWillConsultRealtor;
        private string depreciatedAmount;
        private bool isDepreciatedAmount;
        private bool isNextEnabled;

        public StopServiceLeasedEquipmentViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
        {
            OnTapNext = new RelayCommand(async () =>
            {
                await ExecuteOnTapNextAsync();
            });
            // Both switches start false, so Next starts disabled.
            CheckNextButtonEnabledState();
        }

        #region PublicProperties

        public bool IsIWillPayDepreciatedValues
        {
            get { return isIWillPayDepreciatedValues; }
            set
            {
                SetProperty(ref isIWillPayDepreciatedValues, value, nameof(IsIWillPayDepreciatedValues));
                // Only switching one on clears the other. Switching one off leaves the other
                // alone, and because the two are exclusive that means both end off and Next is
                // disabled.
                if (value)
                {
                    // Example: with realtor on, setting pay to true stores true and then clears
                    // realtor through its setter. That setter's false value skips the exclusivity
                    // check, and both recomputes leave Next enabled.
                    CheckStatusOfSwitch(nameof(IsIWillPayDepreciatedValues));
                }
                CheckNextButtonEnabledState();
            }
        }

        public bool IsIWillConsultRealtor
        {
            get { return isIWillConsultRealtor; }
            set
            {
                SetProperty(ref isIWillConsultRealtor, value, nameof(IsIWillConsultRealtor));
                if (value)
                {
                    CheckStatusOfSwitch(nameof(IsIWillConsultRealtor));
                }
                CheckNextButtonEnabledState();
            }
        }

        public string DepreciatedAmount
        {
            get { return depreciatedAmount; }
            set
            {
                SetProperty(ref depreciatedAmount, value, nameof(DepreciatedAmount));
            }
        }

        public bool IsDepreciatedAmount
        {
            get { return isDepreciatedAmount; }
            set
            {
                SetProperty(ref isDepreciatedAmount, value, nameof(IsDepreciatedAmount));
            }
        }

        public bool IsNextEnabled
        {
            get { return isNextEnabled; }
            set
            {
                SetProperty(ref isNextEnabled, value, nameof(IsNextEnabled));
            }
        }

        #endregion


        #region ButtonCommand
        public RelayCommand OnTapNext { get; set; }
        public void OnLoadInitializePageValues()
        {
            DepreciatedAmount = string.Empty;
            // The text is rebuilt from empty on each load, so entries from an earlier load do not
            // pile up.
            var installations = LeasedServiceAvailabilityValidation.InstallationWithLeaseAmount;
            if (installations != null && installations.Count > 0)
            {
                foreach (var installation in installations)
                {
                    // Each installation adds a "Lease Type … Lease Amount: $…" entry followed by
                    // two line breaks. For example, two installations give two entries, each
                    // followed by a blank line.
                    DepreciatedAmount += $"Lease Type: {installation.LeaseType}  Lease Amount: ${installation.LeaseAmount.ToString()}{Environment.NewLine}{System.Environment.NewLine}";
                }
                IsDepreciatedAmount = true;
            }
            else
            {
                // Null or empty input leaves the text empty and hides it through
                // IsDepreciatedAmount.
                IsDepreciatedAmount = false;
            }
            // Makes Next match whatever switch values are currently set.
            CheckNextButtonEnabledState();
        }
        #endregion

        public async Task ExecuteOnTapNextAsync()
        {
            // These flags are the only output of this page, and they are kept on the shared
            // manager for later steps.
            StopServiceManager.StopServiceManagerInstance.LeasedServicesDueAmountPaymentModeWillPayDepreciatedValues = IsIWillPayDepreciatedValues;
            StopServiceManager.StopServiceManagerInstance.LeasedServicesDueAmountPaymentModeWillConsultRealtor = IsIWillConsultRealtor;
            await navigationService.NavigateToAsync("StopServiceDateSelectionPage");
        }
        public void ResetContent()
        {
            // Both switches go through their setters, which recompute Next; the explicit false
            // below then sets the same value.
            IsIWillPayDepreciatedValues = false;
            IsIWillConsultRealtor = false;
            DepreciatedAmount = string.Empty;
            IsDepreciatedAmount = false;
            IsNextEnabled = false;
        }

        /// <summary>
        /// Clears the switch opposite to the one named; any other name does nothing.
        /// </summary>
        private void CheckStatusOfSwitch(string propertyName)
        {
            if (propertyName.Equals(nameof(IsIWillPayDepreciatedValues)))
            {
                if (IsIWillConsultRealtor)
                {
                    IsIWillConsultRealtor = false;
                }
            }
            else if (propertyName.Equals(nameof(IsIWillConsultRealtor)))
            {
                if (IsIWillPayDepreciatedValues)
                {
                    IsIWillPayDepreciatedValues = false;
                }
            }
        }

        private void CheckNextButtonEnabledState()
        {
            if (IsIWillConsultRealtor || IsIWillPayDepreciatedValues)
            {
                IsNextEnabled = true;
                return;
            }
            IsNextEnabled = false;
        }
    }
}
