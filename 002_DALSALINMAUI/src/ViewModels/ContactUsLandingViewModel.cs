using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Services.UserPreference;
using System;
using System.Net.Mail;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.ViewModels
{
    public class ContactUsLandingViewModel : ExtendedViewModelBase
    {
        INotificationService _notificationService;
        IHelper _helper;
        private string gasSmellBullettedContent;
        public string GasSmellBullettedContent
        {
            get => gasSmellBullettedContent;
            set => SetProperty(ref gasSmellBullettedContent, value);
        }

        private string powerOutageBullettedContent;
        public string PowerOutageBullettedContent
        { 
            get => powerOutageBullettedContent; 
            set => SetProperty(ref powerOutageBullettedContent, value); 
        }

        private string anyEmergencyBullettedContent;
        public string AnyEmergencyBullettedContent 
        {
            get => anyEmergencyBullettedContent;
            set => SetProperty(ref anyEmergencyBullettedContent, value); 
        }

        private string urgentComplaintBullettedContent;
        public string UrgentComplaintBullettedContent 
        {
            get => urgentComplaintBullettedContent;
            set => SetProperty(ref urgentComplaintBullettedContent, value); 
        }

        private MobContactPageItem _ContactModel = new MobContactPageItem();
        public MobContactPageItem ContactModel
        {
            get => _ContactModel;
            set
            {
                SetProperty(ref _ContactModel, value);
                // Re-splits on every assignment so the bullets track the current model. If the
                // model itself is null this line throws outside the try. A null WarningLabel2 is
                // caught and logged inside the split method.
                SplitMultiLineSitecoreContentIntoIndividualLines(_ContactModel.WarningLabel2);
            }
        }
        public RelayCommand LaunchContactFormCommand { get; set; }
        public RelayCommand<object> LaunchPhoneNumberCommand { get; set; }
        public ContactUsLandingViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, INotificationService  notificationService,IHelper helper) : base(navigationService, dialogService)
        {
            // Assigns through the property rather than the field so the setter fills the bullet
            // properties during construction.
            ContactModel = App.SitecoreContent.MobContactPageItem;
            _notificationService = notificationService;
            _helper = helper;
            LaunchContactFormCommand = new RelayCommand(async () => await NavigateToContactUsFormPageAsync());
            // The command parameter is cast to string, so binding any other type throws
            // InvalidCastException inside the async lambda.
            LaunchPhoneNumberCommand = new RelayCommand<object>(async (object obj) => await LaunchPhoneCallAsync(obj));
        }

        private async Task LaunchPhoneCallAsync(object obj)
        {
            string phoneNumber = (string)obj;
            await _helper.OpenUrlAsync("tel://" + phoneNumber);
        }

        public async Task NavigateToContactUsFormPageAsync()
        {
            await navigationService.NavigateToAsync("ContactUsFormPage");
        }

        public void SplitMultiLineSitecoreContentIntoIndividualLines(string bulletedContent)
        {
            try
            {
                var splitSitecoreContent = new[]
                {
                    "\r\n"
                };
                // StringSplitOptions.None keeps empty entries, so a blank line in the content
                // still takes a slot and shifts the bullets after it.
                var contentList = bulletedContent.Split(splitSitecoreContent, StringSplitOptions.None);
                // With fewer than three lines, all four bullet properties keep their previous
                // values. For example, "A\r\nB\r\nC" sets power outage to A, gas smell to B and
                // any emergency to C, and leaves urgent complaint unchanged. Lines past the fourth
                // are ignored.
                if (contentList is { Length: > 2 })
                {
                    PowerOutageBullettedContent = contentList[0];
                    GasSmellBullettedContent = contentList[1];
                    AnyEmergencyBullettedContent = contentList[2];
                    if (contentList.Length > 3)
                    {
                        UrgentComplaintBullettedContent = contentList[3];
                    }
                }
            }
            catch (Exception exception)
            {
                // Any exception is logged and swallowed, leaving the bullet properties as they
                // were.
                App.Telemetry.Error(exception, GetType(),nameof(SplitMultiLineSitecoreContentIntoIndividualLines));
            }
        }
    }
}
