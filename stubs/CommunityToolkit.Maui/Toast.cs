// Stands in for CommunityToolkit.Maui's Toast: the message goes to the Toast.Shown event, where the host shows it, instead of the platform's toast.
namespace CommunityToolkit.Maui.Core
{
    public enum ToastDuration
    {
        Short,
        Long
    }

    public interface IToast
    {
        string Text { get; }
        ToastDuration Duration { get; }
        Task Show(CancellationToken token = default);
    }
}

namespace CommunityToolkit.Maui.Alerts
{
    using CommunityToolkit.Maui.Core;

    public class Toast : IToast
    {
        public static event Action<IToast> Shown;

        public string Text { get; private init; }
        public ToastDuration Duration { get; private init; }

        public static IToast Make(string message, ToastDuration duration = ToastDuration.Short) =>
            new Toast { Text = message, Duration = duration };

        public Task Show(CancellationToken token = default)
        {
            token.ThrowIfCancellationRequested();
            Shown?.Invoke(this);
            return Task.CompletedTask;
        }
    }
}
