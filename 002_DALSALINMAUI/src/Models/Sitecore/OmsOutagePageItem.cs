/*
 * Both properties carry JsonIgnore, so Newtonsoft.Json neither writes nor reads them;
 * usesStaticContent starts false.
 */
using System;

namespace DALSALIN.MAUI.Models.Sitecore
{
    public class OmsOutagePageItem : SiteCoreBaseItem
    {
        [Newtonsoft.Json.JsonIgnore]
        public DateTime lastUpdated { get; set; }

        [Newtonsoft.Json.JsonIgnore]
        public bool usesStaticContent { get; set; } = false;
    }
}
