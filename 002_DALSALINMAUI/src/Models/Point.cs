/*
 * A latitude and longitude pair, used for outage outlines and bounding boxes.
 */
namespace DALSALIN.MAUI.Models
{
    public class Point
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
