/*
 * One payment: its amount, the date applied and a description.
 */
namespace DALSALIN.MAUI.Models
{
    public class Payment
    {
        public double Amount { get; set; }

        public DateTime DateApplied { get; set; }

        public string Description { get; set; }
    }
}
