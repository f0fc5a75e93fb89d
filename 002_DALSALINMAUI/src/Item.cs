/*
 * An item identified only by its string Id.
 */
namespace DALSALIN.MAUI
{
    public class Item
    {
        public string Id { get; set; }
    }
}
