using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.Authentication;
using DALSALIN.MAUI.Utilities.TimerActivities;
using System;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Timer activity that refreshes the authentication token on each scheduled run while stored
    /// credentials exist.
    /// </summary>
    public class SessionTimerActivity : ISessionTimerActivity
    {
        private IAuthenticationService authenticationService;
        private IDalsalinNavigationService navigationService;
        private ICredentialsService credentialsService;

        /// <summary>
        /// The interval is in minutes. TimerManager divides it by its 15-minute tick, so 60 gives a
        /// counter of 4 ticks. TimerManager computes the counter only at registration. That is why
        /// StartAuthenticatedSession unregisters before it changes this value: a repeat
        /// registration is ignored.
        /// </summary>
        private int desiredTimerInterval = 60;

        /// <summary>
        /// Gets the desired timer interval.
        /// </summary>
        /// <value>
        /// The desired timer interval.
        /// </value>
        public int DesiredTimerInterval { get => desiredTimerInterval; }

        /// <summary>
        /// Defining priority of the logic.
        /// </summary>
        /// <value>
        /// The priority.
        /// </value>
        public ActivityPriority Priority => ActivityPriority.Critical;

        public SessionTimerActivity(IDalsalinNavigationService navigationService,
            IAuthenticationService authenticationService, ICredentialsService credentialsService)
        {
            this.credentialsService = credentialsService;
            this.authenticationService = authenticationService;
            this.navigationService = navigationService;
        }

        /// <summary>
        /// Performs after registration of timer activity.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>
        /// On Registration status
        /// </returns>
        public Task<bool> OnRegistration(int index)
        {
            // There is nothing to prepare, so registration always reports success.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Observer at Timer side. It notify the timer activity which is time bound.
        /// Note: OnSchedule invoked externally. 
        /// </summary>
        public async Task<bool> OnScheduleAsync()
        {
            try
            {
                // Without stored credentials the run does nothing and still reports success.
                if (this.credentialsService.DoCredentialsExist)
                {
                    await this.authenticationService.RefreshAuthToken(this.credentialsService.UserName, this.credentialsService.RefreshToken);
                }

                return true;
            }
            catch (Exception ex)
            {
                // Failures are logged and returned as false instead of being thrown to the timer.
                App.Telemetry.Error(ex, this.GetType(), nameof(this.OnScheduleAsync));
                return false;
            }
        }

        /// <summary>
        /// Observer at Timer side. Perform cleanup on timer activity.
        /// </summary>
        /// <returns>On Stop status</returns>
        public bool OnStopOrCompletion()
        {
            return true;
        }

        /// <summary>
        /// Override the desired interval to max time interval for session validation.
        /// </summary>
        /// <param name="expirationTime">user session validation interval</param>
        public void StartAuthenticatedSession(int expirationTime)
        {
            // If registered before than unregister it.
            TimerManager.TimerManagerInstance.UnRegisterTimerActivity(this);

            // Overide the DesiredTimerInterval by max expiration time it has.
            desiredTimerInterval = expirationTime;

            // Register activity to spend worker moments
            TimerManager.TimerManagerInstance.RegisterTimerActivity(this);
        }
    }
}
