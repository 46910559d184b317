/*
 * Geographic level codes 1 to 3; every other member is an alias sharing the value of ESTADO,
 * MUNICIPIO or COLONIA.
 */
using System;

namespace WSClient.Model.Enum
{
    public enum GeoLevelID
    {
        ESTADO = 1,
        MUNICIPIO = 2,
        COLONIA = 3,
        STATE = ESTADO,
        MUNICIPALITY = MUNICIPIO,
        GeoLevel1More = ESTADO,
        GeoLevel2More = MUNICIPIO,
        GeoLevel3More = COLONIA,
        State = ESTADO,
        Municipality = MUNICIPIO,
        Location = COLONIA
    }
}
