/*
 * Deserialization target for a list of device locations.
 */
namespace DALSALIN.MAUI.Services;

public class DeviceLocationsResponse
{
    public List<DeviceLocation> deviceLocations { get; set; }
}
