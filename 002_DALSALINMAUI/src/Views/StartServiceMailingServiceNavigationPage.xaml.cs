/*
 * Drives the mailing-address step of a start-service flow, where the user either keeps or updates
 * the mailing address. The page takes its view model from App.Locator and seeds its flags in the
 * constructor from StartServiceManager.Instance before setting BindingContext. Each time the page
 * appears, it reloads the view model and recomputes the keep, update and Next flags from that same
 * manager state. The constructor's edit-mode branch and the two handlers go through small helpers
 * that only switch a flag on.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Views
{
    public partial class StartServiceMailingServiceNavigationPage : BaseContentPage
    {
        #region Fields
        /// <summary>
        /// Set once in the constructor; the handlers, helpers and OnAppearing all read and write
        /// flags on this one instance.
        /// </summary>
        private StartServiceMailingServiceNavigationPageVM startServiceMailingServiceNavigationPageVM;
        #endregion

        #region Constructor

        /// <summary>
        /// default constructor
        /// </summary>
        public StartServiceMailingServiceNavigationPage(bool isStopFlow = false)
        {
            try
            {
                InitializeComponent();
                CurrentNavIcon = NavigationBarIconType.MyAccount;
                startServiceMailingServiceNavigationPageVM = App.Locator.StartServiceMailingServiceNavigationPageVM;
                
                // A stop flow hides Save for Later; for example, isStopFlow false gives
                // IsSaveForLaterButtonVisible true.
                startServiceMailingServiceNavigationPageVM.IsStopFlow = isStopFlow;
                startServiceMailingServiceNavigationPageVM.IsSaveForLaterButtonVisible = !isStopFlow;

                // In edit mode the earlier choice is replayed through the same handlers a user
                // action would use; update wins if both manager flags are set.
                if (StartServiceManager.Instance.IsInEditMode)
                {
                    if (StartServiceManager.Instance.IsStartServiceUpdateAccount)
                    {
                        OnUpdateAccount(this, new EventArgs());
                    }
                    else if(StartServiceManager.Instance.IsStartServiceKeepAccount)
                    {
                        // Keep is marked only when the view model already has a non-empty
                        // CompleteAddress; otherwise the flag keeps its prior value.
                        KeepAccountTapped(this, new EventArgs());
                    }
                }
                else
                {
                    // New entry clears both choices and disables Next until the user picks one.
                    startServiceMailingServiceNavigationPageVM.IsUpdatingMailingAddress = false;
                    startServiceMailingServiceNavigationPageVM.IsKeepingMailingAddress = false;
                    startServiceMailingServiceNavigationPageVM.IsNextButtonEnabled = false;
                }

                // Assigned after the flags are seeded, so bindings read the seeded values.
                BindingContext = startServiceMailingServiceNavigationPageVM;
            }
            catch (Exception ex)
            {
                // Any setup failure is logged with the page type and constructor name and is not
                // rethrown, so the page is still created.
                App.Telemetry.Error(ex, GetType(), ".ctor");
            }
        }

        #endregion

        #region Override Methods
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The flag updates below run only after this load completes.
            await startServiceMailingServiceNavigationPageVM.OnLoadInitializerAsync(true);

            // In edit mode with a saved choice, that choice is marked and Next is enabled; in edit
            // mode with no choice, the flags are left untouched.
            if (StartServiceManager.Instance.IsInEditMode)
            {
                if (StartServiceManager.Instance.IsStartServiceKeepAccount || StartServiceManager.Instance.IsStartServiceUpdateAccount)
                {
                    if (StartServiceManager.Instance.IsStartServiceUpdateAccount)
                    {
                        startServiceMailingServiceNavigationPageVM.IsUpdatingMailingAddress = true;
                    }
                    else if (StartServiceManager.Instance.IsStartServiceKeepAccount)
                    {
                        startServiceMailingServiceNavigationPageVM.IsKeepingMailingAddress = true;
                    }
                    else if (!StartServiceManager.Instance.IsStartServiceUpdateAccount)
                    {
                        startServiceMailingServiceNavigationPageVM.IsUpdatingMailingAddress = false;
                    }
                    else
                    {
                        startServiceMailingServiceNavigationPageVM.IsKeepingMailingAddress = false;
                    }
                    startServiceMailingServiceNavigationPageVM.IsNextButtonEnabled = true;
                }
            }
            else
            {
                startServiceMailingServiceNavigationPageVM.IsUpdatingMailingAddress = false;
                startServiceMailingServiceNavigationPageVM.IsKeepingMailingAddress = false;
                startServiceMailingServiceNavigationPageVM.IsNextButtonEnabled = false;
            }
            
            // When a mailing address exists, the manager flags override everything set above. With
            // Keep true and Update false, keeping is true, updating is false and Next is enabled;
            // with both false, Next is disabled.
            if (StartServiceManager.Instance != null && StartServiceManager.Instance.MailingAddress != null)
            {
                startServiceMailingServiceNavigationPageVM.IsUpdatingMailingAddress = StartServiceManager.Instance.IsStartServiceUpdateAccount;
                startServiceMailingServiceNavigationPageVM.IsKeepingMailingAddress = StartServiceManager.Instance.IsStartServiceKeepAccount;
                startServiceMailingServiceNavigationPageVM.IsNextButtonEnabled = StartServiceManager.Instance.IsStartServiceKeepAccount ||
                        StartServiceManager.Instance.IsStartServiceUpdateAccount;
            }
        }
        #endregion

        #region Events
        private void OnUpdateAccount(object sender, EventArgs e)
        {
            UpdateStatesWhenUpdateAddressOpted();
        }
        private void KeepAccountTapped(object sender, EventArgs e)
        {
            // Without a complete address there is nothing to keep, so the call changes nothing.
            if (!string.IsNullOrEmpty(startServiceMailingServiceNavigationPageVM.CompleteAddress))
            {
                UpdateStatesWhenKeepAddressOpted();
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Only sets the flag true; clearing it is left to the constructor and OnAppearing.
        /// </summary>
        private void UpdateStatesWhenKeepAddressOpted()
        {
            startServiceMailingServiceNavigationPageVM.IsKeepingMailingAddress = true;
        }
        private void UpdateStatesWhenUpdateAddressOpted()
        {
            startServiceMailingServiceNavigationPageVM.IsUpdatingMailingAddress = true;
        }
        #endregion
    }
}
