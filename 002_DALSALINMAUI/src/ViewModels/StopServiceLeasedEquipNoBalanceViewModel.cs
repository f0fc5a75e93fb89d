/*
 * Backs the leased-equipment page shown when no balance is owed. It tracks a terms-agreement
 * switch and whether the depreciation-letter overlay is visible. The letter commands open and
 * close that overlay, and Next goes directly to stop date selection. ResetContent hides the letter
 * and clears the agreement, so a revisit starts unchecked.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;

namespace DALSALIN.MAUI.ViewModels
{
    public class StopServiceLeasedEquipNoBalanceViewModel : ExtendedViewModelBase
    {
        bool isAgreeTerms;
        bool isDepreciationletterVisible;

        public StopServiceLeasedEquipNoBalanceViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
        {
            OnTapNext = new RelayCommand(async () =>
            {
                await ExecuteOnTapNextAsync();
            });
            OnTapDepreciationLetter = new RelayCommand(() =>
            {
                ExecuteOnTapDepreciationLetter();
            });
            OnTapCloseDepreciationletter = new RelayCommand(() =>
            {
                ExecuteOnTapCloseDepreciationletter();
            });
        }

        #region PublicProperties
        public bool IsAgreeTerms
        {
            get { return isAgreeTerms; }
            set
            {
                SetProperty(ref isAgreeTerms, value, nameof(IsAgreeTerms));
            }
        }

        public bool IsDepreciationletterVisible 
        { 
            get { return isDepreciationletterVisible; } 
            set
            {
                SetProperty(ref isDepreciationletterVisible, value, nameof(IsDepreciationletterVisible));
            }
        }
        #endregion

        #region ButtonCommand
        public RelayCommand OnTapNext { get; set; }
        public RelayCommand OnTapDepreciationLetter { get; set; }
        public RelayCommand OnTapCloseDepreciationletter { get; set; }
        

        /// <summary>
        /// Called from outside this class; nothing here calls it on its own.
        /// </summary>
        public  void ResetContent()
        {
            IsDepreciationletterVisible = false;
            IsAgreeTerms = false;
        }

        /// <summary>
        /// Navigation only; nothing from this page is written to the shared stop-service manager.
        /// </summary>
        public async Task ExecuteOnTapNextAsync()
        {
            await navigationService.NavigateToAsync("StopServiceDateSelectionPage");
        }

        void ExecuteOnTapDepreciationLetter()
        {
            // The guard makes a tap while the letter is already open do nothing.
            if(!IsDepreciationletterVisible)
            {
                IsDepreciationletterVisible = true;
            }
        }

        void ExecuteOnTapCloseDepreciationletter()
        {
            // Closing needs no guard; setting false again leaves the value unchanged.
            IsDepreciationletterVisible = false;
        }

        #endregion
    }
}
