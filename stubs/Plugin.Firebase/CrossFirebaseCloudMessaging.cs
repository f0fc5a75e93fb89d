// Stands in for Plugin.Firebase's cloud messaging: the device's push registration. Its token is set by the
// host or a test on CrossFirebaseCloudMessaging.Current; unset, registering mints one, as Firebase does on a first run.
namespace Plugin.Firebase.CloudMessaging;

public static class CrossFirebaseCloudMessaging
{
    public static FirebaseCloudMessaging Current { get; set; } = new FirebaseCloudMessaging();
}

public class FirebaseCloudMessaging
{
    public string Token { get; set; }

    public Task<string> GetTokenAsync() =>
        Task.FromResult(Token ??= Convert.ToBase64String(Guid.NewGuid().ToByteArray()).TrimEnd('='));
}
