/*
 * Static lookup from numeric movement codes to Spanish labels, used without an instance.
 */
using System;
using System.Collections.Generic;

namespace bravovan.WSClient
{
    public class MovementDictionary
    {
        public MovementDictionary()
        {
        }

		/// <summary>
		/// Nine codes are mapped; looking up any other key with the indexer throws
		/// KeyNotFoundException.
		/// </summary>
		public static Dictionary<int, String> Map = new Dictionary<int, String> { {    2 ,             "Venta" },
		{    3 ,     "Bonos Acumulados" },
		{    5 ,    "Beneficio directo" },
		{    7 ,  "Redención de premio" },
		{    8 ,   "Entrega de premio" },
		{   10 ,  "Depreciación de bonos" },
		{   16 ,   "Entrega de premios" },
		{   27 ,    "Devolución de venta" },
		{   55 ,    "Devolución de premio" } };
    }
}
