/*
 * Defines one CommunityToolkit ValueChangedMessage subclass per view model type, each carrying a
 * view model instance as its Value. The messenger routes by message type, so a distinct class per
 * view model lets a recipient register for exactly one view model's message without receiving the
 * others. Every constructor only forwards its argument to the base, so the payload is whatever the
 * sender passes, null included.
 */
using CommunityToolkit.Mvvm.Messaging.Messages;
using DALSALIN.MAUI.ViewModels;

namespace DALSALIN.MAUI.Messages
{
    /// <summary>
    /// Value holds the HomeViewModel given to the constructor; nothing here checks it.
    /// </summary>
    public class HomeVM_Message : ValueChangedMessage<HomeViewModel>
    {
        public HomeVM_Message(HomeViewModel value)
        : base(value)
        {

        }
    }
    public class MyAccountVM_Message : ValueChangedMessage<MyAccountViewModel>
    {
        public MyAccountVM_Message(MyAccountViewModel value)
        : base(value)
        {

        }
    }
    public class AccountInformationVM_Message : ValueChangedMessage<AccountInformationViewModel>
    {
        public AccountInformationVM_Message(AccountInformationViewModel value)
        : base(value)
        {

        }
    }
    public class NotificationsVM_Message : ValueChangedMessage<NotificationsViewModel>
    {
        public NotificationsVM_Message(NotificationsViewModel value)
        : base(value)
        {

        }
    }
    public class BillSettingsVM_Message : ValueChangedMessage<BillSettingsViewModel>
    {
        public BillSettingsVM_Message(BillSettingsViewModel value)
        : base(value)
        {

        }
    }
    public class BillingAndPaymentVM_Message : ValueChangedMessage<BillingAndPaymentViewModel>
    {
        public BillingAndPaymentVM_Message(BillingAndPaymentViewModel value)
        : base(value)
        {

        }
    }
    public class ManageMyPremisesVM_Message : ValueChangedMessage<ManageMyPremisesViewModel>
    {
        public ManageMyPremisesVM_Message(ManageMyPremisesViewModel value)
        : base(value)
        {

        }
    }
    public class DetailedBillVM_Message : ValueChangedMessage<DetailedBillViewModel>
    {
        public DetailedBillVM_Message(DetailedBillViewModel value)
        : base(value)
        {

        }
    }
    public class ContactUsFormVM_Message : ValueChangedMessage<ContactUsFormViewModel>
    {
        public ContactUsFormVM_Message(ContactUsFormViewModel value)
        : base(value)
        {

        }
    }
    public class ManageApplicationsVM_Message : ValueChangedMessage<ManageApplicationsViewModel>
    {
        public ManageApplicationsVM_Message(ManageApplicationsViewModel value)
        : base(value)
        {

        }
    }
    /// <summary>
    /// Separate from ManageApplicationsVM_Message above, so a subscriber to one of these types does
    /// not receive the other.
    /// </summary>
    public class ManageApplicationInfoVM_Message : ValueChangedMessage<ManageApplicationInfoViewModel>
    {
        public ManageApplicationInfoVM_Message(ManageApplicationInfoViewModel value)
        : base(value)
        {

        }
    }
}
