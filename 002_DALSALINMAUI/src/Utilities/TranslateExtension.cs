using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Devices;
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// TranslateExtension class
    /// </summary>
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        /// <summary>
        /// ci stays null on other platforms, and ResourceManager then uses the current UI culture.
        /// </summary>
        private readonly CultureInfo ci;
        private const string ResourceId = "DALSALIN.MAUI.Resx.AppResources";

        /// <summary>
        /// Initializes a new instance of the <see cref="TranslateExtension" /> class.
        /// </summary>
        public TranslateExtension()
        {
            // The culture is read once, when the extension is created. A later culture change
            // affects only extensions created afterwards.
            if (DeviceInfo.Current.Platform == DevicePlatform.iOS || DeviceInfo.Current.Platform == DevicePlatform.Android)
            {
                ci = App.Locator.Localize.GetCurrentCultureInfo();
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        /// <value>The text.</value>
        public string Text { get; set; }

        /// <summary>
        /// Provides the value.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <returns>The translated text.</returns>
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
            {
                // A null key gives an empty string instead of a lookup.
                return "";
            }
            // ResourceId must match the base name of the embedded AppResources resources in this
            // assembly.
            ResourceManager resmgr = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);
            string translation = resmgr.GetString(Text, ci);
            // A missing key falls back to the key itself, so untranslated text shows the key.
            if (translation == null)
            {
                translation = Text;
            }
            return translation;
        }
    }
}
