/*
 * Message request with lowercase names: recipient fields (customerBpId, accountNumber, sendTo),
 * batch and unique ids, company code, channel, business category and subcategory, body and email
 * subject.
 */
namespace DALSALIN.MAUI.Models
{
    public class NotificationFeeback
    {     
            public string customerBpId { get; set; }
            public string accountNumber { get; set; }
            public string uniqueId { get; set; }
            public string batchId { get; set; }
            public string companyCode { get; set; }
            public string messageChannel { get; set; }
            public string sendTo { get; set; }
            public string businessCategory { get; set; }
            public string businessSubCategory { get; set; }
            public string messageBody { get; set; }
            public string emailSubject { get; set; }
    }
}
