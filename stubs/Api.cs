/*
 * Stand-in for the host's lists server, which can't be reached here: the user's lists and the leads
 * saved to them are kept in one JSON file under App.PathRoot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Obsalin
{
    public class List
    {
        public string Id { get; set; }
        public string ProName_ { get; set; }
        public string CountryName_ { get; set; }
    }

    public class ApiResult<T>
    {
        public T Data { get; set; }

        public Task ProcInvokeToTask(Action<ApiResult<T>> action)
        {
            action(this);
            return Task.CompletedTask;
        }
    }

    public static class Api
    {
        private class Store
        {
            public List<List> Lists { get; set; } = new List<List>();
            public Dictionary<string, List<Lead>> Leads { get; set; } = new Dictionary<string, List<Lead>>();
        }

        public static string FileName => App.PathRoot + "lists.json";

        private static Store Load() => File.Exists(FileName) ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(FileName)) : new Store();

        private static void Save(Store store)
        {
            Directory.CreateDirectory(App.PathRoot);
            File.WriteAllText(FileName, JsonConvert.SerializeObject(store, Formatting.Indented));
        }

        /// <summary>The user's lists, as T.</summary>
        public static Task<ApiResult<T>> GetData<T>()
            => Task.FromResult(new ApiResult<T> { Data = JToken.FromObject(Load().Lists).ToObject<T>() });

        public static Task<List> AddList(string name, string countryName)
        {
            var store = Load();
            var list = new List { Id = Guid.NewGuid().ToString("N"), ProName_ = name, CountryName_ = countryName };
            store.Lists.Add(list);
            Save(store);
            return Task.FromResult(list);
        }

        public static void SaveLeads(IEnumerable<List> lists, IEnumerable<Lead> leads)
        {
            var store = Load();
            foreach (var list in lists)
            {
                if (!store.Leads.TryGetValue(list.Id, out var saved))
                    store.Leads[list.Id] = saved = new List<Lead>();
                saved.AddRange(leads);
            }
            Save(store);
        }
    }
}
