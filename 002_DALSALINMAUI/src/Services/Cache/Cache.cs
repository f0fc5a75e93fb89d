/*
 * Stores and reads typed objects in two key-value stores, one secure and one plain. Each store has
 * its own get, insert, remove and clear-all methods, and both get methods share one private read
 * helper. Entries are written with a time to live. Removal or clear-all affects only the store it
 * names.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Akavache;

namespace DALSALIN.MAUI.Services.Cache
{
    /// <summary>
    /// ICache over Akavache: the secure store is BlobCache.Secure and the plain one
    /// BlobCache.LocalMachine. A missing or expired entry reads as the type's default.
    /// </summary>
    public class Cache : ICache
    {
        public Task<T> GetSecureObject<T>(string key) => GetObject<T>(BlobCache.Secure, key);

        public async Task InsertSecureObject<T>(string key, T value, TimeSpan expiration) => await BlobCache.Secure.InsertObject(key, value, expiration);

        public async Task RemoveSecureObject(string key) => await BlobCache.Secure.Invalidate(key);

        public async Task SecureInvalidateAll() => await BlobCache.Secure.InvalidateAll();

        public Task<T> GetObject<T>(string key) => GetObject<T>(BlobCache.LocalMachine, key);

        public async Task InsertObject<T>(string key, T value, TimeSpan expiration) => await BlobCache.LocalMachine.InsertObject(key, value, expiration);

        public async Task RemoveObject(string key) => await BlobCache.LocalMachine.Invalidate(key);

        public async Task InvalidateAll() => await BlobCache.LocalMachine.InvalidateAll();

        private static async Task<T> GetObject<T>(IBlobCache store, string key)
        {
            try
            {
                return await store.GetObject<T>(key);
            }
            catch (KeyNotFoundException)
            {
                // Only KeyNotFoundException lands here, and other store errors propagate. The
                // default is null for reference types and 0 for int, so a stored 0 and a missing
                // key look alike.
                return default;
            }
        }
    }
}
