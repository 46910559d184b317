using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ElsaZa.Models.Entry;
using WSClient;
using WSClient.CustomerArea.Request;
using WSClient.Model.Enum;

namespace ElsaZa.DynamicResources
{
    /// <summary>
    /// The geographic levels (states, municipalities, colonies) under a parent, asked of the
    /// customer area once and kept for the rest of the run.
    /// </summary>
    public class GeoLevelsResources
    {
        public static GeoLevelsResources Instance { get; } = new GeoLevelsResources();

        private readonly Dictionary<string, List<GeoLevelItem>> cache = new Dictionary<string, List<GeoLevelItem>>();

        private GeoLevelsResources() { }

        /// <summary>
        /// The levels of that kind under parentId (the country for states); null when the server
        /// does not answer them, and then nothing is kept.
        /// </summary>
        public async Task<List<GeoLevelItem>> GeoLevelsWithCache(long parentId, GeoLevelID level)
        {
            var key = $"{(int)level}-{parentId}";
            if (cache.TryGetValue(key, out var levels))
            {
                return levels;
            }

            var response = await new GetGeoLevelsRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                Level = (int)level,
                FatherId = parentId
            }.Send();
            if (response.AnswerCode != 0)
            {
                return null;
            }

            levels = response.GeoLevelList.Select(it => new GeoLevelItem { Id = it.Id, Name = it.Name }).ToList();
            cache[key] = levels;
            return levels;
        }
    }

    /// <summary>
    /// A geographic level as a picker option.
    /// </summary>
    public class GeoLevelItem : IPickerObjectSelected
    {
        public long Id { get; set; }
        public string Name { get; set; }

        public long GetSelectedId()
        {
            return Id;
        }

        public string GetDescription()
        {
            return Name;
        }
    }
}
