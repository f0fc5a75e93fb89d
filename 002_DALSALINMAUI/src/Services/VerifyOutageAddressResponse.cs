/*
 * Holds the addresses returned when verifying an outage location.
 */
using DALSALIN.MAUI.Models;
namespace DALSALIN.MAUI.Services;

public class VerifyOutageAddressResponse
{
    public List<LegacyVerifyAddressInfo> Addresses { get; set; }
}
