namespace DALSALIN.MAUI.Models
{
    /// <summary>
    /// The sign-in and refresh answer. The refresh call reads it with System.Text.Json, which is
    /// case-sensitive, so the property names are the JSON names.
    /// </summary>
    public class AuthResponse : IAuthResponse
    {
        public string jwtAccessToken { get; set; }

        public bool requiresSecurityQuestion { get; set; }

        public bool requiresEmailVerification { get; set; }

        public string idToken { get; set; }

        public int expiresIn { get; set; }

        public string refreshToken { get; set; }
    }
}
