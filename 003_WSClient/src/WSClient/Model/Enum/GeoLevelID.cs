using System;

namespace WSClient.Model.Enum
{
    /// <summary>
    /// Geographic level codes, from state down to neighbourhood.
    /// </summary>
    public enum GeoLevelID
    {
        ESTADO = 1,
        MUNICIPIO = 2,
        COLONIA = 3
    }
}
