/*
 * Static settings of the SOAP services: fixed XML namespaces for each service, plus URLs,
 * credentials and numeric ids that SetConfiguration copies from a dictionary in one pass. Until
 * SetConfiguration runs, the string properties are null and the numbers zero; a second call
 * overwrites every value.
 */
using System;
using System.Collections.Generic;

namespace bravovan
{
    /// <summary>
    /// Process-wide static configuration of the SOAP services. SetConfiguration must run before
    /// any Send.
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// The constants whose names end in 2 are the data namespace under the same service path as
        /// the constant before them.
        /// </summary>
        public const string CUSTOMER_AREA_NS = "http://ws.rewards.example/customerArea";
        public const string TERMINAL_AREA_NS = "http://ws.rewards.example/terminal";
        public const string TERMINAL_AREA_NS2 = "http://ws.rewards.example/terminal/data";
        public const string BACK_OFFICE_NS = "http://ws.rewards.example/backOffice";
        public const string BACK_OFFICE_NS2 = "http://ws.rewards.example/backOffice/data";
        public const string ALIANZAS_NS = "http://ws.rewards.example/alliances";
        public const string TRAVEL_NS = "http://ws.rewards.example/travel";

        /// <summary>
        /// Endpoint URLs: three are built from one base URL, while the alliances and travel URLs
        /// are taken whole from the dictionary.
        /// </summary>
        public static string CUSTOMER_AREA_URL { get; set; }
        public static string TERMINAL_URL { get; set; }
        public static string BACK_OFFICE_URL { get; set; }
        public static string ALIANZAS_URL { get; set; }
        public static string TRAVEL_URL { get; set; }
        public static string TRAVEL_USERNAME { get; set; }
        public static string TRAVEL_PASSWORD { get; set; }

        public static string TerminalOperator { get; set; }
        public static string TerminalPassword { get; set; }
        public static string TerminalSerial { get; set; }
        public static string BackOfficeKind { get; set; }
        public static string BackOfficePassword { get; set; }
        public static string BackOfficeUsername { get; set; }
        public static string CustomerKind { get; set; }
        public static long CustomerCampaignID { get; set; }

        /// <summary>
        /// Alliances ids are read through Convert, so the dictionary may hold them as any
        /// convertible type, such as an int or a numeric string.
        /// </summary>
        public static long AlianzasidCanal { get; set; }
        public static long AlianzasidPrograma { get; set; }
        public static long AlianzasIdUsuario { get; set; }
        public static string AlianzasoperadorWS { get; set; }
        public static string Alianzascontrasenia { get; set; }

        /// <summary>
        /// Number of the device type, sent as it is, like the deviceType of the other requests.
        /// </summary>
        public static int IdDispositivo { get; set; }

        /// <summary>
        /// Every key must be present. The customer-area, terminal and back-office URLs are the
        /// FNETInterfaceURL with the service's path added.
        /// </summary>
        public static void SetConfiguration(Dictionary<string, object> data)
        {
            // A missing key throws KeyNotFoundException and a non-string value throws
            // InvalidCastException, so the properties assigned before it keep their new values and
            // the rest keep their old ones.
            var interfaces = (string)data["FNETInterfaceURL"];
            // The paths are joined by plain concatenation, so the base must not end in a slash; a
            // null base gives just the path, such as "/customerArea".
            CUSTOMER_AREA_URL = interfaces + "/customerArea";
            TERMINAL_URL = interfaces + "/terminal";
            BACK_OFFICE_URL = interfaces + "/backOffice";
            TerminalOperator = (string)data["TerminalOperator"];
            TerminalPassword = (string)data["TerminalPassword"];
            TerminalSerial = (string)data["TerminalSerial"];
            BackOfficeKind = (string)data["BackOfficeKind"];
            BackOfficePassword = (string)data["BackOfficePassword"];
            BackOfficeUsername = (string)data["BackOfficeUsername"];
            ALIANZAS_URL = (string)data["AlianzasURL"];
            // Convert.ToInt64 turns null into 0 and parses numeric strings, but throws
            // FormatException on other text.
            AlianzasidCanal = Convert.ToInt64(data["AlianzasidCanal"]);
            AlianzasidPrograma = Convert.ToInt64(data["AlianzasidPrograma"]);
            AlianzasIdUsuario = Convert.ToInt64(data["AlianzasidUsuario"]);
            AlianzasoperadorWS = (string)data["AlianzasoperadorWS"];
            Alianzascontrasenia = (string)data["Alianzascontrasenia"];
            // Convert.ToInt32 throws OverflowException past the int range, for example on
            // 3000000000.
            IdDispositivo = Convert.ToInt32(data["IdDispositivo"]);
            CustomerKind = (string)data["CustomerKind"];
            CustomerCampaignID = Convert.ToInt64(data["CustomerCampaignID"]);
            TRAVEL_URL = (string)data["TRAVEL_URL"];
            TRAVEL_USERNAME = (string)data["TRAVEL_USERNAME"];
            TRAVEL_PASSWORD = (string)data["TRAVEL_PASSWORD"];
        }
    }
}
