/*
 * Reads and writes Item records on a REST backend over HTTP, using one HttpClient rooted at
 * App.BackendUrl. Reads turn the JSON body into items with Newtonsoft, and writes send the item as
 * JSON and return whether the HTTP status was a success. Each call first checks
 * NetworkHelper.hasNetworkAccess. If there is no network or the input is null, the call skips the
 * server and returns the cached list, null or false. GetItemsAsync keeps the last fetched list in
 * a field, so calls without forceRefresh return it unchanged.
 */
using System.Net.Http;
using System.Text;
using System.Text.Json;
using Newtonsoft.Json;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI
{
    public class CloudDataStore : IDataStore<Item>
    {
        private HttpClient client;
        private IEnumerable<Item> items;

        public CloudDataStore()
        {            
            client = new HttpClient();
            // The trailing slash makes relative paths such as "api/item" append to the base path.
            // Without it, they would replace the base path's last segment.
            client.BaseAddress = new Uri($"{App.BackendUrl}/");

            items = new List<Item>();
        }

        public async Task<IEnumerable<Item>> GetItemsAsync(bool forceRefresh = false)
        {
            // The server is asked only when a refresh is requested and the network is up.
            // Otherwise the cached list is returned, which is empty until the first successful
            // refresh.
            if (forceRefresh && NetworkHelper.hasNetworkAccess())
            {
                var json = await client.GetStringAsync($"api/item");
                items = await Task.Run(() => JsonConvert.DeserializeObject<IEnumerable<Item>>(json));
            }

            return items;
        }


        public async Task<Item> GetItemAsync(string id)
        {
            if (id != null && NetworkHelper.hasNetworkAccess())
            {
                var json = await client.GetStringAsync($"api/item/{id}");
                return await Task.Run(() => JsonConvert.DeserializeObject<Item>(json));
            }

            return null;
        }

        public async Task<bool> AddItemAsync(Item item)
        {
            if (item == null || !NetworkHelper.hasNetworkAccess())
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);

            var response = await client.PostAsync($"api/item", new StringContent(serializedItem, Encoding.UTF8, "application/json"));

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> UpdateItemAsync(Item item)
        {
            if (item == null || item.Id == null || !NetworkHelper.hasNetworkAccess())
                return false;

            var serializedItem = JsonConvert.SerializeObject(item);
            var buffer = Encoding.UTF8.GetBytes(serializedItem);
            var byteContent = new ByteArrayContent(buffer);

            // Unlike AddItemAsync, this sends the body as raw UTF-8 bytes and sets no content type
            // header.
            var response = await client.PutAsync(new Uri($"api/item/{item.Id}", UriKind.Relative), byteContent);

            return response.IsSuccessStatusCode;
        }

        public async Task<bool> DeleteItemAsync(string id)
        {
            // An empty id is rejected here, while GetItemAsync rejects only null.
            if (string.IsNullOrEmpty(id) || !NetworkHelper.hasNetworkAccess())
                return false;

            var response = await client.DeleteAsync($"api/item/{id}");

            return response.IsSuccessStatusCode;
        }
    }
}
