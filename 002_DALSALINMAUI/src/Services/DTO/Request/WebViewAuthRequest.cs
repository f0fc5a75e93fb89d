namespace DALSALIN.MAUI.Services.DTO.Request
{
    /// <summary>
    /// What a signed-in web page opened in the app needs: where to go, the user's token and the account.
    /// </summary>
    public class WebViewAuthRequest
    {
        public string destination { get; set; }

        public string jwtToken { get; set; }

        public string ContractAccountId { get; set; }

        public string premiseId { get; set; }

        public string relativePath { get; set; }
    }
}
