/*
 * Keeps items in one private list for the life of the object. Each method finishes at once and
 * wraps its result with Task.FromResult.
 */
namespace DALSALIN.MAUI
{
    /// <summary>
    /// In-memory item store, registered instead of CloudDataStore while App.UseMockDataStore is on.
    /// </summary>
    public class MockDataStore : IDataStore<Item>
    {
        private readonly List<Item> items = new List<Item>();

        public Task<bool> AddItemAsync(Item item)
        {
            if (item == null)
                return Task.FromResult(false);

            items.Add(item);
            return Task.FromResult(true);
        }

        public Task<bool> UpdateItemAsync(Item item)
        {
            // Only the first item with a matching Id is replaced.
            int index = items.FindIndex(i => i.Id == item?.Id);
            if (index < 0)
                return Task.FromResult(false);

            items[index] = item;
            return Task.FromResult(true);
        }

        /// <summary>
        /// Removes every item with that Id and returns true if at least one was removed.
        /// </summary>
        public Task<bool> DeleteItemAsync(string id) => Task.FromResult(items.RemoveAll(i => i.Id == id) > 0);

        public Task<Item> GetItemAsync(string id) => Task.FromResult(items.FirstOrDefault(i => i.Id == id));

        /// <summary>
        /// ToList hands back a copy, so later changes do not alter a returned list.
        /// </summary>
        public Task<IEnumerable<Item>> GetItemsAsync(bool forceRefresh = false) => Task.FromResult<IEnumerable<Item>>(items.ToList());
    }
}
