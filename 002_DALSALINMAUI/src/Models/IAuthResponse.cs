/*
 * Sign-in response shape: access, id and refresh tokens, an int expiry, and two follow-up flags.
 */
namespace DALSALIN.MAUI.Models
{
    public interface IAuthResponse
    {
        string jwtAccessToken { get; set; }

        bool requiresSecurityQuestion { get; set; }

        bool requiresEmailVerification { get; set; }

        string idToken { get; set; }

        int expiresIn { get; set; }

        string refreshToken { get; set; }
    }
}
