// Stands in for Akavache: key-value blob caches whose entries expire at their absolute expiration (read on the
// cache's scheduler clock); objects are stored as JSON. Entries live in memory for the run (the package keeps
// them in SQLite files, the Secure one encrypted).
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Text;
using Newtonsoft.Json;

namespace Akavache;

public static class Registrations
{
    /// <summary>
    /// Only stores the name, while the package's Start also initialises the SQLite provider that
    /// its persistent caches depend on.
    /// </summary>
    public static void Start(string applicationName) => BlobCache.ApplicationName = applicationName;
}

public static class BlobCache
{
    public static string ApplicationName { get; set; }
    public static IBlobCache LocalMachine { get; set; } = new InMemoryBlobCache();
    public static IBlobCache UserAccount { get; set; } = new InMemoryBlobCache();
    public static ISecureBlobCache Secure { get; set; } = new InMemoryBlobCache();
}

public interface IBlobCache
{
    IScheduler Scheduler { get; }
    IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null);
    IObservable<byte[]> Get(string key);
    IObservable<Unit> Invalidate(string key);
    IObservable<Unit> InvalidateAll();
}

public interface ISecureBlobCache : IBlobCache
{
}

public class InMemoryBlobCache : ISecureBlobCache
{
    readonly Dictionary<string, (byte[] Data, DateTimeOffset? Expiration)> entries = new();

    public InMemoryBlobCache(IScheduler scheduler = null) => Scheduler = scheduler ?? TaskPoolScheduler.Default;

    public IScheduler Scheduler { get; }

    public IObservable<Unit> Insert(string key, byte[] data, DateTimeOffset? absoluteExpiration = null)
    {
        lock (entries)
        {
            entries[key] = (data, absoluteExpiration);
        }
        return Observable.Return(Unit.Default);
    }

    public IObservable<byte[]> Get(string key)
    {
        lock (entries)
        {
            if (entries.TryGetValue(key, out var entry))
            {
                if (entry.Expiration is null || entry.Expiration > Scheduler.Now)
                {
                    return Observable.Return(entry.Data);
                }
                entries.Remove(key);
            }
        }
        return Observable.Throw<byte[]>(new KeyNotFoundException($"The given key '{key}' was not present in the cache."));
    }

    public IObservable<Unit> Invalidate(string key)
    {
        lock (entries)
        {
            entries.Remove(key);
        }
        return Observable.Return(Unit.Default);
    }

    public IObservable<Unit> InvalidateAll()
    {
        lock (entries)
        {
            entries.Clear();
        }
        return Observable.Return(Unit.Default);
    }
}

public static class JsonSerializationMixin
{
    public static IObservable<Unit> InsertObject<T>(this IBlobCache blobCache, string key, T value, DateTimeOffset? absoluteExpiration = null) =>
        blobCache.Insert(key, Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value)), absoluteExpiration);

    public static IObservable<T> GetObject<T>(this IBlobCache blobCache, string key) =>
        blobCache.Get(key).Select(data => JsonConvert.DeserializeObject<T>(Encoding.UTF8.GetString(data)));
}

public static class RelativeTimeMixin
{
    public static IObservable<Unit> InsertObject<T>(this IBlobCache blobCache, string key, T value, TimeSpan expiration) =>
        blobCache.InsertObject(key, value, blobCache.Scheduler.Now + expiration);
}
