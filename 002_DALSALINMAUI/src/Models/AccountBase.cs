/*
 * Holds an account's number, flags and addresses, and builds display text from the unformatted
 * service address. AccountDescription and UnitNumberDescription both read UnitNumber, which is
 * that address's second line. All three are computed on every read, so they follow any later
 * change to unFormattedAddress.
 */
using DALSALIN.MAUI.Resx;

namespace DALSALIN.MAUI.Models
{
    public class AccountBase
    {
        public string AccountNumber { get; set; }

        public bool BankruptcyIndicator { get; set; }

        public string SecurityHash { get; set; }

        public string ServiceAddress { get; set; }

        public AddressInfo unFormattedAddress { get; set; }

        public AddressInfo MailingAddressUnFormatted { get; set; }

        public string AccountDescription
        {
            get
            {
                // Each part is appended only when it is non-empty, so a null address yields just
                // the account number; e.g. number 123, line_1 "5 Elm St", city "dallas", line_2
                // "Apt 4" gives "123", a line break, then "5 Elm St, DALLAS Apt 4".
                string accountDetails = AccountNumber;
                var line_1 = unFormattedAddress?.line_1;

                if (!string.IsNullOrEmpty(line_1))
                {
                    accountDetails = $"{accountDetails}\n{line_1}";
                }

                var city = unFormattedAddress?.city;
                if (!string.IsNullOrEmpty(city))
                {
                    accountDetails = $"{accountDetails}, {city.ToUpper()}";
                }

                var unitNumber = UnitNumber;
                if (!string.IsNullOrEmpty(unitNumber))
                {
                    accountDetails = $"{accountDetails} {unitNumber}";
                }

                return accountDetails;
            }
        }

        public string UnitNumberDescription
        {
            get
            {
                // UnitNumber never returns null, so this one comparison covers both a missing
                // address and an empty second line; otherwise the AppResources label is put in
                // front, e.g. the label then "Apt 4".
                if (UnitNumber == string.Empty)
                {
                    return string.Empty;
                }

                return $"{AppResources.UnitNumber} {UnitNumber}";
            }
        }

        public string UnitNumber
        {
            get
            {
                // Null-conditional access turns a missing address into an empty string instead of
                // an exception.
                if (!string.IsNullOrEmpty(unFormattedAddress?.line_2))
                {
                    return unFormattedAddress?.line_2;
                }

                return string.Empty;
            }
        }
    }
}
