using System;
using DALSALIN.MAUI.Enums;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Terms and conditions event arguments
    /// </summary>
    /// <seealso cref="System.EventArgs" />
    public class TermsAndConditionsEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public TermsAndConditionsType TCType { get; set; }
    }

}
