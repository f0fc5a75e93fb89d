using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Devices.Sensors;

namespace DALSALIN.MAUI.Services.GeoCoder
{
    /// <summary>
    /// IGeoCoder over the platform geocoder.
    /// </summary>
    public class GeoCode : IGeoCoder
    {
        public async Task<IEnumerable<Location>> GetPositionForAddressAsync(string searchText) =>
            await Geocoding.Default.GetLocationsAsync(searchText);

        /// <summary>
        /// Takes the coordinates as "latitude,longitude" and returns the locality of each place
        /// found there.
        /// </summary>
        public async Task<List<string>> GetLocalityFromCoordinates(string searchText)
        {
            var parts = searchText.Split(',');
            var placemarks = await Geocoding.Default.GetPlacemarksAsync(
                double.Parse(parts[0], CultureInfo.InvariantCulture),
                double.Parse(parts[1], CultureInfo.InvariantCulture));
            return placemarks?.Select(p => p.Locality).ToList() ?? new List<string>();
        }
    }
}
