/*
 * Payment amount as a string, its date and type, plus an array of type definitions.
 */
using System;

namespace DALSALIN.MAUI.Models
{
    public class PaymentFeedback
    {
        public string payment { get; set; }
        public DateTime paymentDate { get; set; }
        public string paymentType { get; set; }
        public string[] paymentTypeDef { get; set; }
    }
}
