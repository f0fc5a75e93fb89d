/*
 * An installation row with a name, formatted and numeric ids, and a type. Its terms flag can raise
 * a lease-dues message when it is cleared.
 */
using System;

namespace DALSALIN.MAUI.Models
{
    public class InstallationWrapper
    {
        private string? _name;
        private string? _num;
        private bool _imgsource;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string InstallationIdFormatted
        {
            get
            {
                return _num;
            }
            set
            {
                _num = value;
            }
        }

        public long InstallationId { get; set; }

        public DALSALIN.MAUI.Enums.InstallationType InstallationType { get; set; }


        /// <summary>
        /// Storing false on a LEASE installation shows the leased-equipment dues message. The value
        /// is stored first, and a dialog failure is only logged, so the set always takes effect.
        /// InstallationType is read at the moment of the set, so if InstallationType is assigned
        /// after this property, no message is shown.
        /// </summary>
        public bool IsTermsAndConditionsAccepted
        {
            get { return _imgsource; }
            set {
                _imgsource = value;
                if (!value && InstallationType == Enums.InstallationType.LEASE)
                {
                    try
                    {
                        App.Locator.DialogService.ShowMessage(Resx.AppResources.StartServiceLeasedEquipmentDuesPopupMessage, Resx.AppResources.StartServiceLeasedEquipmentDuesPopupTitle);
                    }
                    catch (Exception ex)
                    {
                        App.Telemetry.Error(ex, GetType(), nameof(IsTermsAndConditionsAccepted));
                    }
                }
            }
        }

    }
}
