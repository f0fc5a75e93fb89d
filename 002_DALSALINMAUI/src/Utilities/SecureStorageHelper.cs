using System;
using Microsoft.Maui.Storage;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Helpers over SecureStorage for data that outlives a sign-in.
    /// </summary>
    public static class SecureStorageHelper
    {
        private const string DeviceTokenForPushKey = "DeviceTokenForPush";
        private const string OutageMapDefaultUserSelectionKey = "OutageMapDefaultUserSelection";

        /// <summary>
        /// Wipes SecureStorage, used when it can no longer be read. Only the push token and the
        /// outage map selection are kept.
        /// </summary>
        public static void ClearNonEssentialData()
        {
            try
            {
                var deviceToken = SecureStorage.Default.GetAsync(DeviceTokenForPushKey).GetAwaiter().GetResult();
                var outageMapSelection = SecureStorage.Default.GetAsync(OutageMapDefaultUserSelectionKey).GetAwaiter().GetResult();
                SecureStorage.Default.RemoveAll();
                if (!string.IsNullOrEmpty(deviceToken))
                    SecureStorage.Default.SetAsync(DeviceTokenForPushKey, deviceToken).GetAwaiter().GetResult();
                if (!string.IsNullOrEmpty(outageMapSelection))
                    SecureStorage.Default.SetAsync(OutageMapDefaultUserSelectionKey, outageMapSelection).GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                // The essentials could not be read either, so nothing is kept.
                SecureStorage.Default.RemoveAll();
            }
        }

        /// <summary>
        /// The outage map filter the user chose as default, or null when none is stored.
        /// </summary>
        public static Constants.OutageTypes? GetOutageMapDefaultUserSelection()
        {
            var value = SecureStorage.Default.GetAsync(OutageMapDefaultUserSelectionKey).GetAwaiter().GetResult();
            return Enum.TryParse(value, out Constants.OutageTypes selection) ? selection : null;
        }

        public static void SetOutageMapDefaultUserSelection(Constants.OutageTypes selection)
        {
            SecureStorage.Default.SetAsync(OutageMapDefaultUserSelectionKey, selection.ToString()).GetAwaiter().GetResult();
        }
    }
}
