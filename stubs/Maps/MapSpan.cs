// Stands in for Microsoft.Maui.Maps' MapSpan and Distance: a map region (centre and extent in degrees) and a
// distance in meters, with the package's conversions.
namespace Microsoft.Maui.Maps;

public class MapSpan
{
    const double EarthCircumferenceKm = 6371 * 2 * Math.PI;

    public MapSpan(Location center, double latitudeDegrees, double longitudeDegrees)
    {
        Center = center;
        // Each span is clamped to no less than 0, so a zero span is kept; MAUI clamps to a small
        // positive minimum instead, so its spans never reach zero.
        LatitudeDegrees = Math.Min(Math.Max(latitudeDegrees, 0), 90.0);
        LongitudeDegrees = Math.Min(Math.Max(longitudeDegrees, 0), 180.0);
    }

    public Location Center { get; }

    public double LatitudeDegrees { get; }

    public double LongitudeDegrees { get; }

    public Distance Radius =>
        Distance.FromKilometers(Math.Min(LatitudeDegrees / 360 * EarthCircumferenceKm, LongitudeDegrees / 360 * LatitudeCircumferenceKm(Center)) / 2);

    public static MapSpan FromCenterAndRadius(Location center, Distance radius) =>
        new MapSpan(center, 2 * radius.Kilometers / EarthCircumferenceKm * 360, 2 * radius.Kilometers / LatitudeCircumferenceKm(center) * 360);

    static double LatitudeCircumferenceKm(Location position) => EarthCircumferenceKm * Math.Cos(position.Latitude * Math.PI / 180.0);
}

public readonly struct Distance
{
    const double MetersPerMile = 1609.344;

    public Distance(double meters) => Meters = meters;

    public double Meters { get; }

    public double Kilometers => Meters / 1000;

    public double Miles => Meters / MetersPerMile;

    public static Distance FromMiles(double miles) => new Distance(miles * MetersPerMile);

    public static Distance FromKilometers(double kilometers) => new Distance(kilometers * 1000);
}
