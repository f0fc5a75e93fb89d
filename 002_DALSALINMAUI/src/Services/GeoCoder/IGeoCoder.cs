/*
 * Geocoding lookups: address text to a sequence of Location values, and a text input to a list of
 * locality strings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.Maui.Devices.Sensors;


namespace DALSALIN.MAUI.Services.GeoCoder
{
    public interface IGeoCoder
    {
        Task<IEnumerable<Location>> GetPositionForAddressAsync(string searchText);
        Task<List<string>> GetLocalityFromCoordinates(string searchText);

    }
}
