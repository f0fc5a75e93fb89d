using System;
using System.Collections.Generic;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Class that holds all stop service related information
    /// </summary>
    public sealed class StopServiceManager : StopStartServiceManager
    {
        /// <summary>
        /// Created on first access to StopServiceManagerInstance and null until then.
        /// </summary>
        private static StopServiceManager stopServiceManagerInstance = null;
        /// <summary>
        /// Lock object that guards the first creation of the shared instance.
        /// </summary>
        private static readonly object syncRoot = new object();

        /// <summary>
        /// The constructor is private, so the only instance is the one exposed by
        /// StopServiceManagerInstance. It does not call InitializeMembers, so members keep their
        /// default values, including null references, until Clear runs.
        /// </summary>
        private StopServiceManager()
        {
        }

        /// <summary>
        /// Instance for stop service manager class
        /// </summary>
        public static StopServiceManager StopServiceManagerInstance
        {
            get
            {
                // Double-checked creation. The outer check skips the lock once the instance
                // exists. The inner check stops a thread that waited on the lock from replacing an
                // instance created in the meantime.
                if (stopServiceManagerInstance is null)
                {
                    lock (syncRoot)
                    {
                        if (stopServiceManagerInstance is null)
                        {
                            stopServiceManagerInstance = new StopServiceManager();
                        }
                    }
                }

                return stopServiceManagerInstance;
            }
        }

        /// <summary>
        /// Resets the members of the instance.
        /// </summary>
        public static void Clear() => StopServiceManagerInstance.InitializeMembers();

        /// <summary>
        /// Initializes the stop service manager members.
        /// </summary>
        private void InitializeMembers()
        {
            // Each collection and object is replaced with a new empty one rather than cleared, so
            // any list or object handed out earlier keeps its old contents.
            ServiceAddress = new ServiceAddress();
            PremiseDetails = new PremiseInstallation();
            ActiveInstallations = new List<InstallationWrapper>();
            Installations = new List<Installation>();
            ResidentialInformation = new ProfileInfoMicro();
            CustomerProfileInformation = new ProfileInfoMicro();
            MailingAddress = new UpdateMailingAddressInfo();
            ManagePremises = new ManagePremises();
            // DateTime.MinValue marks that no date has been chosen. StopDateFrom and StopDateTo
            // below use the same marker.
            MoveInDate = DateTime.MinValue;
            ContractAccountID = string.Empty;
            Address = string.Empty;
            LetterOfCredit = false;
            StopServiceDate = string.Empty;
            BusinessAgreementID = string.Empty;
            StopDateFrom = DateTime.MinValue;
            StopDateTo = DateTime.MinValue;
            IsInEditMode = false;
            IsStopServiceOnlineAccount = false;
            IsStopServiceNewAccount = false;
            IsStopServiceExistingAccount = false;
            LeasedServicesDueAmountPaymentModeWillPayDepreciatedValues = false;
            LeasedServicesDueAmountPaymentModeWillConsultRealtor = false;
            // Clear restores WorkflowType.Reset as the neutral workflow state.
            Workflow = WorkflowType.Reset;
            SecurityDepositAmount = 0.0;
            IsStopSuccessful = false;
            FinalBillDate = string.Empty;
            FinalBillDueDate = string.Empty;
            // WarmHomeFund is nullable but is reset to 0.0, not null.
            WarmHomeFund = 0.0;
            Status = new Dictionary<string, string>();
            ServiceNames = string.Empty;
            // Clear leaves some members untouched. PaymentInstallments, BillingInstallments and
            // SecurityDeposit keep their values. So do the base-class members InstallationHistory,
            // IsStartServiceUpdateAccount, IsStartServiceKeepAccount and
            // CompleteExistingMailingAddress.
            CustomerFullInformation = string.Empty;
        }

        /// <summary>
        /// Gets or sets the stop date from.
        /// </summary>
        /// <value>
        /// The stop date from.
        /// </value>
        public DateTime StopDateFrom { get; set; }

        /// <summary>
        /// Gets or sets the stop date to.
        /// </summary>
        /// <value>
        /// The stop date to.
        /// </value>
        public DateTime StopDateTo { get; set; }

        /// <summary>
        /// Gets or sets the installations.
        /// </summary>
        /// <value>
        /// The installations.
        /// </value>
        public List<Installation> Installations { get; set; }

        /// <summary>
        /// Gets or sets the letter of credit.
        /// </summary>
        /// <value>
        /// The letter of credit.
        /// </value>
        public bool LetterOfCredit { get; set; }

        /// <summary>
        /// Gets or sets the customer profile information.
        /// </summary>
        /// <value>
        /// The customer profile information.
        /// </value>
        public ProfileInfoMicro CustomerProfileInformation { get; set; }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        public string Address { get; set; }

        /// <summary>
        /// Gets or sets the payment installements.
        /// </summary>
        /// <value>
        /// The payment installments.
        /// </value>
        public Installment PaymentInstallments { get; set; }

        /// <summary>
        /// Gets or sets the billing installements.
        /// </summary>
        /// <value>
        /// The billing installments.
        /// </value>
        public Installment BillingInstallments { get; set; }

        /// <summary>
        /// Gets or sets the security deposit.
        /// </summary>
        /// <value>
        /// The security deposit.
        /// </value>
        public string SecurityDeposit { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is stop service online account.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is stop service online account; otherwise, <c>false</c>.
        /// </value>
        public bool IsStopServiceOnlineAccount { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether this instance is stop service new account.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is stop service new account; otherwise, <c>false</c>.
        /// </value>
        public bool IsStopServiceNewAccount { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether this instance is stop service existing account.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is stop service existing account; otherwise, <c>false</c>.
        /// </value>
        public bool IsStopServiceExistingAccount { get; internal set; }

        /// <summary>
        /// Gets or sets the security deposit amount.
        /// </summary>
        /// <value>
        /// The security deposit amount.
        /// </value>
        public double SecurityDepositAmount { get; set; }

        /// <summary>
        /// Gets or sets the contract account i.d.
        /// </summary>
        /// <value>
        /// The contract account i.d.
        /// </value>
        public string ContractAccountID { get; set; }

        /// <summary>
        /// Gets or sets the stop service date.
        /// </summary>
        /// <value>
        /// The stop service date.
        /// </value>
        public string StopServiceDate { get; set; }

        /// <summary>
        /// Gets a value indicating whether [leased services due amount payment mode will pay depreciated values].
        /// </summary>
        /// <value>
        /// <c>true</c> if [leased services due amount payment mode will pay depreciated values]; otherwise, <c>false</c>.
        /// </value>
        public bool LeasedServicesDueAmountPaymentModeWillPayDepreciatedValues { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether [leased services due amount payment mode will consult realtor].
        /// </summary>
        /// <value>
        /// <c>true</c> if [leased services due amount payment mode will consult realtor]; otherwise, <c>false</c>.
        /// </value>
        public bool LeasedServicesDueAmountPaymentModeWillConsultRealtor { get; internal set; }

        /// <summary>
        /// Gets a value indicating whether this instance is in edit mode.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is in edit mode; otherwise, <c>false</c>.
        /// </value>
        public bool IsInEditMode { get; internal set; }

        /// <summary>
        /// Gets or sets the move in date.
        /// </summary>
        /// <value>
        /// The move in date.
        /// </value>
        public DateTime MoveInDate { get; set; }

        /// <summary>
        /// Gets or sets the premises.
        /// </summary>
        /// <value>
        /// The premises
        /// </value>
        public ManagePremises ManagePremises { get; set; }

        /// <summary>
        /// Gets or sets the final bill date.
        /// </summary>
        /// <value>
        /// The final bill date.
        /// </value>
        public string FinalBillDate { get; set; }

        /// <summary>
        /// Gets or sets the final bill due date.
        /// </summary>
        /// <value>
        /// The final bill due date.
        /// </value>
        public string FinalBillDueDate { get; set; }

        /// <summary>
        /// Gets or sets the warm home fund.
        /// </summary>
        /// <value>
        /// The warm home fund.
        /// </value>
        public double? WarmHomeFund { get; set; }

        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        public Dictionary<string, string> Status { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is stop successful.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is stop successful; otherwise, <c>false</c>.
        /// </value>
        public bool IsStopSuccessful { get; set; }

        /// <summary>
        /// Gets or sets the business arrangement identifier.
        /// </summary>
        /// <value>
        /// The business arrangement identifier.
        /// </value>
        public string BusinessAgreementID { get; set; }

        /// <summary>
        /// Gets or sets the service names.
        /// </summary>
        /// <value>
        /// The service names.
        /// </value>
        public string ServiceNames { get; set; }

        /// <summary>
        /// Gets or sets the full customer information.
        /// </summary>
        /// <value>
        /// The full customer information.
        /// </value>
        public string CustomerFullInformation { get; set; }
    }
}
