/*
 * Persists app settings through Preferences.Default. Each property's getter and setter pass the
 * property's own name as the key through CallerMemberName. A getter returns its typed default
 * while the key is absent.
 */
using System;
using System.Runtime.CompilerServices;
using DALSALIN.MAUI.Utilities;
using Microsoft.Maui.Storage;

namespace DALSALIN.MAUI.Helpers
{
    /// <summary>
    /// IAppSettings kept in Preferences under the property names, so values last across launches.
    /// </summary>
    public class Settings : IAppSettings
    {
        /// <summary>
        /// Missing keys read as an empty string, never null.
        /// </summary>
        public string UserName { get => Get(string.Empty); set => Set(value); }

        public string PreviousUserName { get => Get(string.Empty); set => Set(value); }

        public bool IsOptedForRememberMe { get => Get(false); set => Set(value); }

        /// <summary>
        /// Reads DateTime.MinValue until it is first set.
        /// </summary>
        public DateTime EnteredBackgroundTime { get => Get(DateTime.MinValue); set => Set(value); }

        public string LastViewedContractAccount { get => Get(string.Empty); set => Set(value); }

        public string UserFullName { get => Get(string.Empty); set => Set(value); }

        public bool IsUserNameUpdated { get => Get(false); set => Set(value); }

        public string AppVersionInFullFormat { get => Get(string.Empty); set => Set(value); }

        public string CreateAccountUserName { get => Get(string.Empty); set => Set(value); }

        public string CreateAccountPhoneNumber { get => Get(string.Empty); set => Set(value); }

        public string CreateAccountPhoneType { get => Get(string.Empty); set => Set(value); }

        public bool IsPhoneNumberUpdatedInCreateAccount { get => Get(false); set => Set(value); }

        public string PendingEmailVerification { get => Get(string.Empty); set => Set(value); }

        public bool IsDeviceRegisteredForPush { get => Get(false); set => Set(value); }

        public bool IsBiometricAuthEnabled { get => Get(false); set => Set(value); }

        public bool BiometricAuthSettingsDisplayed { get => Get(false); set => Set(value); }

        public bool BiometricAuthComplete { get => Get(false); set => Set(value); }

        public bool IsNavigateFromSignIn { get => Get(false); set => Set(value); }

        /// <summary>
        /// The key is the calling property's name, so renaming a property changes its key and
        /// values saved under the old name are no longer read.
        /// </summary>
        private static T Get<T>(T defaultValue, [CallerMemberName] string key = null) => Preferences.Default.Get(key, defaultValue);

        /// <summary>
        /// Writes under the same name-derived key that Get reads, so each property round-trips its
        /// value.
        /// </summary>
        private static void Set<T>(T value, [CallerMemberName] string key = null) => Preferences.Default.Set(key, value);
    }
}
