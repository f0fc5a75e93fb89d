/*
 * Keeps one shared, lazily created object that carries a customer's start, stop or move service
 * choices across screens until it is cleared. Instance creates it on first use with double-checked
 * locking. Clear does not make a new object; it puts every member back to the state
 * InitializeMembers defines, so references to Instance held elsewhere stay valid. Inherited
 * members such as ServiceAddress and Workflow are reset there too.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.UserPreference;
using DALSALIN.MAUI.Services.DTO.Request;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Class that holds all start service related information. The whole object is sent as the
    /// saved application draft, so every member is a plain JSON-serialisable property.
    /// </summary>
    public sealed class StartServiceManager : StopStartServiceManager
    {
        /// <summary>
        /// Set once under syncRoot and never replaced afterwards, since Clear resets the existing
        /// object.
        /// </summary>
        private static StartServiceManager instance = null;
        private static readonly object syncRoot = new object();

        /// <summary>
        /// Members start in their cleared state, because navigation records visited screens from
        /// the first page on.
        /// </summary>
        private StartServiceManager()
        {
            InitializeMembers();
        }

        public static StartServiceManager Instance
        {
            get
            {
                // The outer check skips the lock once the object exists; the inner check stops a
                // thread that waited on the lock from building a second one.
                if (instance is null)
                {
                    lock (syncRoot)
                    {
                        if (instance is null)
                        {
                            instance = new StartServiceManager();
                        }
                    }
                }

                return instance;
            }
        }

        /// <summary>
        /// Resets the members of the instance.
        /// </summary>
        public static void Clear() => Instance.InitializeMembers();

        /// <summary>
        /// Gives each member its cleared value: collections and nested models become new empty
        /// objects, strings become empty or null, numbers zero and flags false.
        /// InstallationHistory, LeasedServicesScreenData, MeterAccess and the personal identifier
        /// fields go back to null, so readers must handle null for them.
        /// </summary>
        private void InitializeMembers()
        {
            ServiceAddress = new ServiceAddress();
            PremiseDetails = new PremiseInstallation();
            ActiveInstallations = new List<InstallationWrapper>();
            InstallationHistory = null;
            ResidentialInformation = new ProfileInfoMicro();
            MailingAddress = new UpdateMailingAddressInfo();
            CompleteExistingMailingAddress = string.Empty;
            ProfileInfo = new ProfileInfo();
            StartDate = DateTime.MinValue;
            // Screen 0 and an empty visited list mean no screen has been recorded yet.
            CurrentScreen = 0;
            VisitedScreens = new List<int>();
            NotificationPreference = new List<NotificationPreferenceSet>();
            // Clear swaps in a new empty collection, so anything still holding the old collection
            // no longer sees the manager's contacts.
            AddedContactCustomerList = new ObservableCollection<AuthorizedContactRequest>();
            LeasedServicesScreenData = null;
            MeterAccess = null;
            PersonalIdentifierNumber = null;
            PersonalIdentifierType = null;
            PurchaseAmountForCarbonBalance = string.Empty;
            PurchaseAmountForGreenPower = string.Empty;
            PurchaseAmountForNaturalGas = string.Empty;
            PurchaseAmountForSolarChoice = string.Empty;
            PurchaseBlocksForSolarChoice = 0;
            IsEbillingSelected = false;
            IsPaperBillingSelected = false;
            IsElectricReconnectingWithFee = false;
            IsOwner = false;
            IsInEditMode = false;
            IsStartServiceExistingAccount = false;
            IsStartServiceKeepAccount = false;
            IsStartServiceNewAccount = false;
            IsStartServiceOnlineAccount = false;
            IsStartServiceUpdateAccount = false;
            IsStopServiceExistingAccount = false;
            IsStopServiceNewAccount = false;
            IsStopServiceOnlineAccount = false;
            IsMoveServiceExistingAccount = false;
            IsMoveServiceNewAccount = false;
            IsMoveServiceOnlineAccount = false;
            bp_id = 0;
            Workflow = WorkflowType.Reset;
        }

        /// <summary>
        /// Adds to the current list; after Clear that is a new empty list, so items added before a
        /// Clear are not kept.
        /// </summary>
        public void AddActiveInstallation(InstallationWrapper installation) => ActiveInstallations.Add(installation);

        /// <summary>
        /// Removes the first entry equal to the given one, as List.Remove does; an entry that is
        /// not there leaves the list unchanged.
        /// </summary>
        public void RemoveActiveInstallation(InstallationWrapper installation) => ActiveInstallations.Remove(installation);

        public ProfileInfo ProfileInfo { get; set; }

        /// <summary>
        /// DateTime.MinValue marks that no start date has been chosen.
        /// </summary>
        public DateTime StartDate { get; set; }

        /// <summary>
        /// Screen number (Constants.PageKeyIDs) that a saved draft resumes on.
        /// </summary>
        public int CurrentScreen { get; set; }

        /// <summary>
        /// InitializeMembers leaves it an empty list, not null.
        /// </summary>
        public List<int> VisitedScreens { get; set; }

        public List<NotificationPreferenceSet> NotificationPreference { get; set; }

        public ObservableCollection<AuthorizedContactRequest> AddedContactCustomerList { get; set; }

        public TypeOfLeaseAndCharge LeasedServicesScreenData { get; set; }

        public string MeterAccess { get; set; }

        public string PersonalIdentifierNumber { get; set; }

        public string PersonalIdentifierType { get; set; }

        public string PurchaseAmountForCarbonBalance { get; set; }

        public string PurchaseAmountForGreenPower { get; set; }

        public string PurchaseAmountForNaturalGas { get; set; }

        public string PurchaseAmountForSolarChoice { get; set; }

        /// <summary>
        /// A count of blocks, kept apart from the amount text in PurchaseAmountForSolarChoice and
        /// reset to zero.
        /// </summary>
        public int PurchaseBlocksForSolarChoice { get; set; }

        public bool IsEbillingSelected { get; set; }

        public bool IsPaperBillingSelected { get; set; }

        public bool IsElectricReconnectingWithFee { get; set; }

        public bool IsOwner { get; set; }

        public bool IsInEditMode { get; set; }

        public bool IsStartServiceExistingAccount { get; set; }

        public bool IsStartServiceNewAccount { get; set; }

        public bool IsStartServiceOnlineAccount { get; set; }

        public bool IsStopServiceExistingAccount { get; set; }

        public bool IsStopServiceNewAccount { get; set; }

        public bool IsStopServiceOnlineAccount { get; set; }

        public bool IsMoveServiceExistingAccount { get; set; }

        public bool IsMoveServiceNewAccount { get; set; }

        public bool IsMoveServiceOnlineAccount { get; set; }

        /// <summary>
        /// The signed-in customer's business partner id, set when a draft is saved.
        /// </summary>
        public int bp_id { get; set; }
    }
}
