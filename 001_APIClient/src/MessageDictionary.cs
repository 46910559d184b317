/*
 * Maps numeric result codes to Spanish display messages in one public static dictionary that the
 * whole process shares.
 */
using System.Collections.Generic;

namespace APIClient
{
    public class MessageDictionary
    {
        /// <summary>
        /// Several codes share the same text: 200, 2000 and 2001 give one message, 3005 and 3006
        /// give another, and 500 and 5000 a third. Indexing a code that is not listed, such as 404,
        /// throws KeyNotFoundException, so unknown codes need TryGetValue or ContainsKey. Both the
        /// field and the dictionary can be changed, and every later reader sees the change.
        /// </summary>
        public static Dictionary<int, string> Map = new Dictionary<int, string>()
        {
            { 200, "Transferencia exitosa" },
            { 2000, "Transferencia exitosa" },
            { 405, "Transferencia no realizada" },
            { 500, "Error interno del sistema" },
            { 401, "Error en las credenciales de acceso" },
            { 2001, "Transferencia exitosa" },
            { 3001, "El código de programa bancario es incorrecto" },
            { 3002, "El usuario no tiene permisos suficientes para acceder a ese programa bancario" },
            { 3003, "El código de programa de lealtad es incorrecto" },
            { 3004, "El usuario llegó al límite de transferencias diarias para el programa" },
            { 3005, "El crédito del programa es insuficiente para realizar la transferencia" },
            { 3006, "El crédito del programa es insuficiente para realizar la transferencia" },
            { 3007, "El número de cuenta del cliente que se proporcionó, ya está siendo usado por otro cliente" },
            { 3008, "Hubo un error en la transferencia" },
            { 3009, "Los datos obligatorios están incompletos" },
            { 3010, "Las fechas enviadas están mal estructuradas" },
            { 3011, "La fecha de fin es menor a la fecha de inicio para la búsqueda de reportes" },
            { 3012, "Error en la obtención del reporte" },
            { 3013, "El código de referencia es incorrecto" },
            { 3014, "El cliente no tiene configurados sus datos" },
            { 3015, "No se obtuvo ningún resultado con los datos proporcionados" },
            { 5000, "Error interno del sistema" }
        };
    }
}
