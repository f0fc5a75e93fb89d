/*
 * Timer activity that can also start an authenticated session with an expiration time.
 */
namespace DALSALIN.MAUI.Interfaces
{
    public interface ISessionTimerActivity : ITimerActivity
    {
        void StartAuthenticatedSession(int expirationTime);
    }
}
