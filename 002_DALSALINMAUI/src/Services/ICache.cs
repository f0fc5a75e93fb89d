/*
 * Asynchronous key-value cache with two parallel sets of operations, secure and plain, each with
 * typed get, insert with expiration, single removal and clear-all.
 */
using System;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Services
{
    public interface ICache
    {
        Task<T> GetSecureObject<T>(string key) ;
        Task InsertSecureObject<T>(string key, T value, TimeSpan expiration) ;
        Task RemoveSecureObject(string key);
        Task SecureInvalidateAll();

        Task<T> GetObject<T>(string key);
        Task InsertObject<T>(string key, T value, TimeSpan expiration) ;
        Task RemoveObject(string key);
        Task InvalidateAll();
    }
}
