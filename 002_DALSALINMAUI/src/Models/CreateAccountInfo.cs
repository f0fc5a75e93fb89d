using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Services.DTO.Request;

namespace DALSALIN.MAUI.Models
{
    /// <summary>
    /// What the create-account pages collect, page by page, before the profile is created.
    /// </summary>
    public class CreateAccountInfo
    {
        public string NameAsPerBill { get; set; }

        public string AccountNumber { get; set; }

        public string EmailID { get; set; }

        public string UserName { get; set; }

        public string Password { get; set; }

        public string PhoneNumber { get; set; }

        public PhoneType PhoneType { get; set; }

        public List<SecurityQuestionResponses> SecurityModel { get; set; }

        public string DestinationNavigationPage { get; set; }
    }
}
