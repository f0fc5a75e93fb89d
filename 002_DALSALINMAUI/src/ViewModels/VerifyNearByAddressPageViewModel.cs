/*
 * Turns a list of nearby address candidates into display rows and sizes the list view from their
 * count. NextButtonCommand maps the chosen row back to its entry in AddressList and navigates to
 * the outage report page with a copy that carries the session and transaction ids. For that lookup
 * to work, AddressList and SelectedAddress must be set first.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace DALSALIN.MAUI.ViewModels
{
    public class VerifyNearByAddressPageViewModel : ExtendedViewModelBase
    {
        ObservableCollection<VerifyAddressInfoFormattedAddressMapper> items = new();
        public ObservableCollection<VerifyAddressInfoFormattedAddressMapper> Items
        {
            get => items;
            set => items = value;
        }


		VerifyAddressInfoFormattedAddressMapper? selectedAddress;
		bool isSelectButtonVisible;
		List<LegacyVerifyAddressInfo>? addressList;
		int listViewHeight;

        public VerifyNearByAddressPageViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
        {
			// Keeps the service on the member that OnTextChangedClickedAsync uses to navigate.
			this.navigationService = navigationService;
            NextButtonCommand = new Command(async () => await OnTextChangedClickedAsync());
        }
        public async Task OnTextChangedClickedAsync()
        {
            var address = new LegacyVerifyAddressInfo();
            address.SessionId = AppSession.SessionIDForUnauthenticated;
            address.TransactionId = AppSession.TransactionID;
            // The original entry is found by Id rather than taken from the row. If several entries
            // share an Id, Find returns the first.
            var selectedAddress = AddressList.Find(q => q.Id == SelectedAddress.VerifyAddressInfo.Id);
            address.Id = selectedAddress.Id;
            // Only Line1, Line2, City and ZipOrPostalCode are copied into a new address object.
            address.Address = new LegacyAddressInfo() { Line1 = selectedAddress.Address.Line1, Line2 = selectedAddress.Address.Line2, City = selectedAddress.Address.City, ZipOrPostalCode = selectedAddress.Address.ZipOrPostalCode };
            await navigationService.NavigateToAsync("ReportPhoneNumberOutagePage", address);
		}

		public VerifyAddressInfoFormattedAddressMapper SelectedAddress
		{
			get => selectedAddress;
			set
			{
				SetProperty(ref selectedAddress, value);
			}
		}
		public bool IsSelectButtonVisible
		{
			get => isSelectButtonVisible;
			set
			{
				SetProperty(ref isSelectButtonVisible, value);
			}
		}

		public List<LegacyVerifyAddressInfo>? AddressList
		{
			get => addressList;
			set
			{
				SetProperty(ref addressList, value);

				// Items is rebuilt in place on every set, so a null list leaves it empty.
				Items.Clear();
				addressList?.ForEach(q =>
				{
					// For example, "1 Main St", "Apt 2", "Springfield" and "12345" format as "1
					// Main St Apt 2, Springfield, 12345".
					Items.Add(new VerifyAddressInfoFormattedAddressMapper()
					{
						VerifyAddressInfo = q,
						FormattedAddress = q.Address.Line1 + " " + q.Address.Line2 + ", " + q.Address.City + ", " + q.Address.ZipOrPostalCode
					});
				});



				// Each row counts as 40, so three addresses give a height of 120.
				if (addressList != null) ListViewHeight = addressList.Count * 40;
				else ListViewHeight = 0;
			}
		}

		public int ListViewHeight
		{
			get => listViewHeight;
			set
			{
				SetProperty(ref listViewHeight, value);
			}
		}

		public ICommand NextButtonCommand { get; set; }
	}
}
