using System.Collections.Generic;
using DALSALIN.MAUI.Models;

namespace DALSALIN.MAUI.Utilities
{

    /// <summary>
    /// StopStartServiceManager class
    /// </summary>
    public class StopStartServiceManager
    {

        /// <summary>
        /// Prevents a default instance of the <see cref="StopStartServiceManager"/> class from being created.
        /// </summary>
        protected StopStartServiceManager()
        {
        }

        #region Properties

        /// <summary>
        /// Gets or sets the residential information.
        /// </summary>
        /// <value>
        /// The residential information.
        /// </value>
        public ProfileInfoMicro ResidentialInformation
        {
            // StopStartServiceManager has a protected constructor, so instances exist only through
            // derived classes such as StopServiceManager. StopServiceManager.Clear resets this to
            // a new ProfileInfoMicro.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the installations.
        /// </summary>
        /// <value>
        /// The installations.
        /// </value>
        public List<InstallationWrapper> ActiveInstallations
        {
            // StopServiceManager.Clear resets this to a new empty list.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the premises details.
        /// </summary>
        /// <value>
        /// The premises details.
        /// </value>
        public PremiseInstallation PremiseDetails
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the installation history.
        /// </summary>
        /// <value>
        /// The installation details.
        /// </value>
        public List<InstallationHistoryItem> InstallationHistory
        {
            // StopServiceManager.Clear does not reset this, so it stays null until it is assigned.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the address.
        /// </summary>
        /// <value>
        /// The address.
        /// </value>
        public ServiceAddress ServiceAddress
        {
            // StopServiceManager.Clear resets this to a new ServiceAddress.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the mailing address.
        /// </summary>
        /// <value>
        /// The Mailing address.
        /// </value>
        public UpdateMailingAddressInfo MailingAddress
        {
            // StopServiceManager.Clear resets this to a new UpdateMailingAddressInfo.
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether this is updating start service existing account.
        /// </summary>
        /// <value>
        /// <c>true</c> if this is updating start service existing account;
        /// otherwise, <c>false</c>.
        /// </value>
        public bool IsStartServiceUpdateAccount
        {
            // StopServiceManager.Clear does not reset this or IsStartServiceKeepAccount, so both
            // carry over between flows on the shared instance.
            get;
            set;
        }

        /// <summary>
        /// Gets a value indicating whether this is keeping start service existing account.
        /// </summary>
        /// <value>
        /// <c>true</c> if this is keeping start service existing account;
        /// otherwise, <c>false</c>.
        /// </value>
        public bool IsStartServiceKeepAccount
        {
            get;
            set;
        }
       
        /// <summary>
        /// Gets or sets the complete existing mailing address.
        /// </summary>
        /// <value>
        ///  The complete existing mailing address.
        /// </value>
        public string CompleteExistingMailingAddress
        {
            // StopServiceManager.Clear does not reset this value.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the workflow type.
        /// </summary>
        /// <value>
        /// The workflow type.
        /// </value>
        public WorkflowType Workflow
        {
            // StopServiceManager.Clear sets this to WorkflowType.Reset.
            get;
            set;
        }

        #endregion
    }
}
