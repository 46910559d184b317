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
    /// The geographic levels (states, municipalities, colonies) under a parent, from the customer
    /// area's GetGeoLevels; each list is asked for once and kept for the rest of the run.
    /// </summary>
    public class GeoLevelsResources
    {
        public static GeoLevelsResources Instance { get; } = new GeoLevelsResources();

        private readonly Dictionary<(long, GeoLevelID), List<GeoLevel>> cache = new Dictionary<(long, GeoLevelID), List<GeoLevel>>();

        private GeoLevelsResources() { }

        /// <summary>
        /// The levels of the given kind under parentId, or null when the server does not answer
        /// (nothing is kept then).
        /// </summary>
        public async Task<List<GeoLevel>> GeoLevelsWithCache(long parentId, GeoLevelID level)
        {
            if (cache.TryGetValue((parentId, level), out var levels))
            {
                return levels;
            }
            var response = await new GetGeoLevelsRQ
            {
                Session = await TokenResource.Instance.CustomerArea(),
                Level = (int)level,
                FatherId = parentId
            }.Send();
            if (!response.Success)
            {
                return null;
            }
            return cache[(parentId, level)] = response.GeoLevelList.Select(it => new GeoLevel { Id = it.Id, Name = it.Name }).ToList();
        }
    }

    /// <summary>
    /// A geographic level as a picker option.
    /// </summary>
    public class GeoLevel : WSClient.Model.GeoLevel, IPickerObjectSelected
    {
        public string GetDescription()
        {
            return Name;
        }

        public long GetSelectedId()
        {
            return Id;
        }
    }
}
