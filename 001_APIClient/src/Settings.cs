using System.Collections.Generic;

namespace APIClient
{
    /// <summary>
    /// Process-wide static configuration shared by every request. SetConfiguration must run before
    /// any Send.
    /// </summary>
    public class Settings
    {
        public static string ApiTransferURL { get; set; }
        public static string ApiTransferUsername { get; set; }
        public static string ApiTransferPassword { get; set; }
        public static string ApiTransferProgramCode { get; set; }
        public static string ApiGiftCardProgramCode { get; set; }
        public static string URLFElsaZa { get; set; }
        public static string LideresAPIUsername { get; set; }
        public static string LideresAPIPassword { get; set; }
        public static string ApiGiftCardUsername { get; set; }
        public static string ApiGiftCardPassword { get; set; }
        public static string ApiMissionsURL { get; set; }
        public static string ApiMissionsUserName { get; set; }
        public static string ApiMissionsPassword { get; set; }
        /// <summary>
        /// Host of ConfigRQ, VersionRQ and MenuRQ. SetConfiguration changes it only when the key
        /// is present.
        /// </summary>
        public static string AppPortalURL { get; set; } = "https://www.loyalty-portal.example";
        /// <summary>
        /// Basic credentials of ConfigRQ and VersionRQ. SetConfiguration changes them only when
        /// their keys are present.
        /// </summary>
        public static string AppPortalUsername { get; set; } = "YOUR_APP_USER";
        public static string AppPortalPassword { get; set; } = "YOUR_APP_PASSWORD";

        /// <summary>
        /// Every key but AppPortalURL, AppPortalUsername and AppPortalPassword must be present and
        /// hold a string. A missing key throws KeyNotFoundException, and a non-string value throws
        /// InvalidCastException. Values set before the throw stay set.
        /// </summary>
        public static void SetConfiguration(Dictionary<string, object> data)
        {
            ApiTransferURL = (string)data["ApiTransferURL"];
            ApiTransferUsername = (string)data["ApiTransferUsername"];
            ApiTransferPassword = (string)data["ApiTransferPassword"];
            ApiTransferProgramCode = (string)data["ApiTransferProgramCode"];
            URLFElsaZa = (string)data["URLFElsaZa"];
            LideresAPIUsername = (string)data["LideresAPIUsername"];
            LideresAPIPassword = (string)data["LideresAPIPassword"];
            ApiGiftCardProgramCode = (string)data["ApiGiftCardProgramCode"];
            ApiGiftCardPassword = (string)data["ApiGiftCardPassword"];
            ApiGiftCardUsername = (string)data["ApiGiftCardUsername"];
            ApiMissionsURL = (string)data["ApiMissionsURL"];
            ApiMissionsUserName = (string)data["ApiMissionsUserName"];
            ApiMissionsPassword = (string)data["ApiMissionsPassword"];
            if (data.ContainsKey("AppPortalURL")) AppPortalURL = (string)data["AppPortalURL"];
            if (data.ContainsKey("AppPortalUsername")) AppPortalUsername = (string)data["AppPortalUsername"];
            if (data.ContainsKey("AppPortalPassword")) AppPortalPassword = (string)data["AppPortalPassword"];
        }
    }
}
