/*
 * Response exposing GeoLevelList and Pagination as public fields, not properties. Both start null.
 */
using System.Collections.Generic;
using WSClient.Model;

namespace WSClient.CustomerArea.Response
{
    public class GetGeoLevelsRP:bravovan.Response
    {
        public List<GeoLevel> GeoLevelList;
        public bravovan.Model.Pagination Pagination;

        public GetGeoLevelsRP():base(true)
        {

        }
    }
}
