/*
 * Reply shape with a success flag, numeric status, message, resolution text and a list of mb_ids.
 */
using System.Collections.Generic;

namespace DALSALIN.MAUI.Models
{
    public class NotificationFeebackResponse
    {
        public bool success { get; set; }
        public int status { get; set; }
        public string message { get; set; }
        public string resolution { get; set; }

        public List<string> mb_ids { get; set; }
    }
}
