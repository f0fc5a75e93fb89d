/*
 * Wraps a Results array as a raw Newtonsoft JArray rather than typed items.
 */
using Newtonsoft.Json.Linq;

namespace DALSALIN.MAUI.Models.Sitecore
{
    public class SitecoreDTO
    {
        public JArray Results { get; set; }
    }
}
