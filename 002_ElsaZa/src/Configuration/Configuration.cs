/*
 * Holds the app's settings in one shared instance. SetInfo fills endpoint URLs, credentials and
 * numeric ids from one of two hard-coded sets chosen by IsTest. If the ELSAZA_SERVER environment
 * variable is set, it then rewrites several service URLs onto that server. SetWSConfiguration
 * afterwards hands selected values to bravovan.Settings and APIClient.Settings as string-keyed
 * dictionaries, so it has to run after SetInfo or those receivers get nulls and zeros. Mission
 * type and status codes are fixed constants, and ZoneDictionary reads IsTest from the same
 * instance.
 */
using System.Collections.Generic;
using ElsaZa.Models.Movements;
using WSClient.Model.Enum;

namespace ElsaZa.Configuration
{
    /// <summary>
    /// The private constructor stops other classes from creating instances, so shared state lives
    /// in Instance. Its values are mutable and are set by SetInfo, not by the constructor.
    /// </summary>
    public class Configuration
    {
        /// <summary>
        /// Created during type initialization, before SetInfo runs. Until then, strings and lists
        /// read as null and numbers as zero.
        /// </summary>
        public static Configuration Instance { get; private set; } = new Configuration();

        /// <summary>
        /// Mission type codes 1 to 5. As const values they are compiled into every assembly that
        /// uses them, so changing one requires rebuilding those callers too.
        /// </summary>
        public const int MissionTypePhoto = 1;
        public const int MissionTypeVideo = 2;
        public const int MissionTypeAudio = 3;
        public const int MissionTypeFile = 4;
        public const int MissionTypeTrivia = 5;

        /// <summary>
        /// Numeric status ids 1 to 4. The text constants that follow have one more entry,
        /// MissionStatusExpired, which has no numeric id here.
        /// </summary>
        public const int MissionIdStatusActived = 1;
        public const int MissionIdStatusInReview = 2;
        public const int MissionIdStatusApproved = 3;
        public const int MissionIdStatusNotApproved = 4; 

        /// <summary>
        /// Two of these texts are lowercase English words and three are Spanish phrases with
        /// capitals and an accent. String equality in C# is exact by default, so comparisons must
        /// match case and accents.
        /// </summary>
        public const string MissionStatusActived = "actived";
        public const string MissionStatusInReview = "En revisión";
        public const string MissionStatusApproved = "Aprobada";
        public const string MissionStatusNotApproved = "No Aprobada";
        public const string MissionStatusExpired = "expired";

        /// <summary>
        /// Private and empty, so the settable properties keep their type defaults until SetInfo
        /// assigns them.
        /// </summary>
        private Configuration() { }

        /// <summary>
        /// Read by SetInfo and by ZoneDictionary.Map, so one value selects both the settings set
        /// and the zone id map.
        /// </summary>
        public bool IsTest { get; }

        /// <summary>
        /// FNETInterfaceURL and the Terminal and BackOffice values go to bravovan.Settings through
        /// SetWSConfiguration. The URL can also be rewritten by the ELSAZA_SERVER override.
        /// </summary>
        public string FNETInterfaceURL { get; set; }
        public string TerminalOperator { get; set; }
        public string TerminalPassword { get; set; }
        public string TerminalSerial { get; set; }
        /// <summary>
        /// The Alianzas values also go to bravovan.Settings, under keys whose casing differs from
        /// these names, e.g. AlianzasidCanal for AlianzasIdCanal.
        /// </summary>
        public string AlianzasURL { get; set; }
        public long AlianzasIdCanal { get; set; }
        public long AlianzasIdPrograma { get; set; }
        public long AlianzasIdUsuario { get;set; }
		public string AlianzasOperadorWS { get; set; }
		public string AlianzasContrasenia { get; set; }
        public string ContactEmail { get; set; }
        public string ContactPhone { get; set; }
        public string BackOfficeKind { get; set; }
		public string BackOfficePassword { get; set; }
        public string BackOfficeUsername { get; set; }
        public string CustomerKind { get; set; }
        public long CustomerCampaignID { get; set; }
		public long CustomerCategoryID { get; set; }
		/// <summary>
		/// The transfer, gift card and missions values go to APIClient.Settings. ApiTransferURL and
		/// ApiMissionsURL can be rewritten by the ELSAZA_SERVER override, and there is no gift card
		/// URL property.
		/// </summary>
		public string ApiTransferURL { get; set; }
		public string ApiTransferUsername { get; set; }
		public string ApiTransferPassword { get; set; }
        public string ApiTransferProgramCode { get; set; }
        public string ApiGiftCardUsername { get; set; }
        public string ApiGiftCardPassword { get; set; }
        public string ApiGiftCardProgramCode { get; set; }
        public string ApiMissionsURL { get; set; }
        public string ApiMissionsUserName { get; set; }
        public string ApiMissionsPassword { get; set; }
        /// <summary>
        /// TRAVEL_URL, TRAVEL_USERNAME and TRAVEL_PASSWORD go to bravovan.Settings. TravelURL and
        /// TravelKey are separate values; SetWSConfiguration doesn't pass them on and the override
        /// doesn't touch them.
        /// </summary>
        public string TRAVEL_URL { get; set; }
        public string TRAVEL_USERNAME { get; set; }
        public string TRAVEL_PASSWORD { get; set; }
        public string TravelURL { get; set; }
        public string TravelKey { get; set; }
        public long GeoLevelCountry { get; set; }
        public long CountryCode { get; set; }
        /// <summary>
        /// URLFNET, TermsURL and PrivacyURL keep their branch values even when ELSAZA_SERVER is
        /// set, and SetWSConfiguration passes none of them on.
        /// </summary>
        public string URLFNET { get; set; }
        public string TermsURL { get; set; }
        public string PrivacyURL { get; set; }
        public string OneSignalAppId { get; set; }
        /// <summary>
        /// URLFElsaZa is passed to APIClient.Settings and rewritten by the override. In both
        /// branches it has no path, so after an override it becomes the server value without
        /// trailing slashes.
        /// </summary>
        public string URLFElsaZa { get; set; }
        /// <summary>
        /// TerrytoryID, SubTerrytoryID, RegionID and CEDIID are assigned in both branches, with
        /// different numbers in each.
        /// </summary>
        public long TerrytoryID { get; set; }
        public long SubTerrytoryID { get; set; }
        public long RegionID { get; set; }
        public long CEDIID { get; set; }
        public long Distributor { get; set; }
        public List<long> CategoryNotAllowed { get; set; }
        public long CategoryDynamicField { get; set; }
        public long AnniversaryDynamicField { get; set; }
        public long ColonyDynamicField { get; set; }
        public List<long> VisitHotel { get; set; }
        public long DELETE_ACCOUNT_ID { get; set; }
        public long AUTONOMUS_DELETE_ACCOUNT_ID { get; set; }
        public long WANT_TO_DELETE_ACCOUNT_ID { get; set; }
        /// <summary>
        /// The five category ids are consecutive in production, 2944 to 2948, but not in the test
        /// set, where DeveloperCategoryId is 3004.
        /// </summary>
        public long ActiveCategoryId { get; set; }
        public long DynamicCategoryId { get; set; }
        public long ExpertCategoryId { get; set; }
        public long ProfessionalCategoryId { get; set; }
        public long DeveloperCategoryId { get; set; }
        public long ProductRefrescos { get; set; }
        public long ProductNutricion { get; set; }
        public long ProductHidratacion { get; set; }
        /// <summary>
        /// Both evaluation lists are replaced with new lists on each SetInfo call, so a reference
        /// taken before the call keeps the old entries.
        /// </summary>
        public List<Evaluation> EvaluationsTracking { get; set; }
        public List<Evaluation> EvaluationsTrackingGoals { get; set; }
        /// <summary>
        /// In each branch this equals the Code of the first EvaluationsTrackingGoals entry, so
        /// changing one without the other breaks that match.
        /// </summary>
        public string EvaluationCodeUnforgivables { get; set; }
        public long DigitalCertificateCategoryId { get; set; }
        public long RechargesCategoryId { get; set; }
        public long GiftCardsCategoryId { get; set; }
        public long ServicesPayCategoryId { get; set; }
        /// <summary>
        /// Numeric ids that differ between the two sets. The exceptions are NotificationApp,
        /// NotificationPhone and NotificationEmail, which get the same three values in both.
        /// </summary>
        public long NumberOfPeopleInBusiness {get; set; }
        public long WhoAttendEmailAccountStatement { get; set; }
        public long OtherPerson { get; set; }
        public long PersonName { get; set; }
        public long PersonName2 { get; set; }
        public long PersonLastname { get; set; }
        public long PersonLastname2 { get; set; }
        public long PersonMobileNumber { get; set; }
        public long PersonEmail { get; set; }
        public long CommunicationWay { get; set; }
        public long CommunicationEmail { get; set; }
        public long CommunicationWEB { get; set; }
        public long NotificationApp { get; set; }
        public long NotificationPhone { get; set; }
        public long NotificationEmail { get; set; }
        public long ReferenceId { get; set; }
        public long DepartRoute { get; set; }
        public long PresaleRoute { get; set; }
        /// <summary>
        /// These go to APIClient.Settings and are given identical values in both branches.
        /// </summary>
        public string LideresAPIUsername { get; set; }
        public string LideresAPIPassword { get; set; }
        public long FINAL_USER_DELETE_ACCOUNT_ID { get; set; }
        public long FINAL_USER_REQUEST_DELETE_ACCOUNT_ID { get; set; }
        public long FINAL_USER_COMPLETE_DELETE_ACCOUNT_ID { get; set; }
        public long FINAL_USER_DELETE_ACCOUNT_DATE_ID { get; set; }
        public long SELLER_USER_DELETE_ACCOUNT_ID { get; set; }
        public long SELLER_USER_REQUEST_DELETE_ACCOUNT_ID { get; set; }
        public long SELLER_USER_COMPLETE_DELETE_ACCOUNT_ID { get; set; }
        public long SELLER_USER_DELETE_ACCOUNT_DATE_ID { get; set; }
        public long DISTRIBUTOR_USER_DELETE_ACCOUNT_ID { get; set; }
        public long DISTRIBUTOR_USER_REQUEST_DELETE_ACCOUNT_ID { get; set; }
        public long DISTRIBUTOR_COMPLETE_DELETE_ACCOUNT_ID { get; set; }
        public long DISTRIBUTOR_USER_DELETE_ACCOUNT_DATE_ID { get; set; }
        public long DELETE_ACCOUNT_POLL_ID { get; set; }
        public long DELETE_ACCOUNT_OTHER_ID { get; set; }
        public long DELETE_ACCOUNT_DETAIL_QUESTION_ID { get; set; }
        public long JalviRoId { get; set; }
        public long DigitalCertificateId { get; set; }
        public long ChargedShopId { get; set; }
        /// <summary>
        /// MissionDesiredSize and InitialModalBannerId are given the same value in both branches.
        /// </summary>
        public long MissionDesiredSize { get; set; }
        public string InitialModalBannerId { get; set; }
        public int PrizeWarningZone { get; set; }
        /// <summary>
        /// In both branches this holds the same number as JalviRoId.
        /// </summary>
        public int PrizeWarningCategory { get; set; }

        /// <summary>
        /// Assigns the chosen set, then applies the ELSAZA_SERVER override. A second call gives the
        /// same result as long as ELSAZA_SERVER is unchanged, because the branch first restores the
        /// original URLs and the override is then reapplied to them. Properties the branch leaves
        /// out keep whatever they held before.
        /// </summary>
        public void SetInfo()
        {
            // A property assigned in only one of the two blocks keeps its default, null or zero,
            // when the other block runs.
            if (IsTest)
            {
                // TEST ENVIROMENT
                AlianzasURL = "https://tools.loyalty-test.example/apis/core/2_6/AlliancesWS.php";
                AlianzasIdCanal = 1;
                AlianzasIdPrograma = 107;
                AlianzasOperadorWS = "<TEST_ALLIANCES_OPERATOR>";
                AlianzasContrasenia = "<TEST_ALLIANCES_PASSWORD>";
                AlianzasIdUsuario = 26622;
                ContactEmail = "incidencias@program.example";
                ContactPhone = "800 00 00 000";
                FNETInterfaceURL = "https://test.rewards.example/web/interfaces";
                TerminalOperator = "<TEST_TERMINAL_OPERATOR>";
                TerminalPassword = "<TEST_TERMINAL_PASSWORD>";
                TerminalSerial = "8435";
                BackOfficeKind = "8";
                BackOfficeUsername = "<TEST_TERMINAL_OPERATOR>";
                BackOfficePassword = "<TEST_TERMINAL_PASSWORD>";
                CustomerKind = "3";
                CustomerCampaignID = 1723;
                CustomerCategoryID = 1387;
                ApiTransferURL = "https://tools.loyalty-test.example:7723";
                ApiTransferUsername = "<TRANSFER_USERNAME>";
                ApiTransferPassword = "<TRANSFER_PASSWORD>";
                ApiTransferProgramCode = "<TEST_TRANSFER_PROGRAM_CODE>";
                ApiGiftCardUsername = "<GIFTCARD_USERNAME>";
                ApiGiftCardPassword = "<GIFTCARD_PASSWORD>";
                ApiGiftCardProgramCode = "<TEST_GIFTCARD_PROGRAM_CODE>";
                ApiMissionsURL = "https://loyalty-test.example/mx/api/";
                ApiMissionsUserName = "<TEST_MISSIONS_USERNAME>";
                ApiMissionsPassword = "<TEST_MISSIONS_PASSWORD>";
                TRAVEL_URL= "https://tools.loyalty-test.example/apis/travel/1_4/travel.php";
                TRAVEL_USERNAME = "<TEST_TRAVEL_USERNAME>";
                TRAVEL_PASSWORD = "<TEST_TRAVEL_PASSWORD>";
                TravelURL = "https://www.loyalty-test.example/mx/program/img/app/btn-vuelos.jpg";
                TravelKey = "<TEST_TRAVEL_KEY>";
                CountryCode = 4;
                URLFNET = "https://test.rewards.example";
                TermsURL = "https://www.loyalty-test.example/mx/program/tyc_app.php";
                PrivacyURL = "https://www.loyalty-test.example/mx/program/aviso_privacidad_app.php";
                OneSignalAppId = "<ONESIGNAL_APP_ID>";
                URLFElsaZa = "https://loyalty-test.example";
                Distributor = 1884;
                // The production block sets nothing for this list, Distributor or
                // CategoryDynamicField, so those stay at their defaults there.
                CategoryNotAllowed = new List<long>() { 1829 };
                CategoryDynamicField = 1470;
                ActiveCategoryId = 2984;
                DynamicCategoryId = 2985;
                ExpertCategoryId = 2986;
                ProfessionalCategoryId = 2987;
                DeveloperCategoryId = 3004;
                ProductRefrescos = 7964;
                ProductNutricion = 7966;
                ProductHidratacion = 7965;
                // Test codes are text such as MTENFRIADOR, while production codes are numeric
                // strings. In EvaluationsTracking, the Icon and Title at each position are the
                // same in both sets.
                EvaluationsTracking = new List<Evaluation>()
                {
                    new Evaluation()
                    {
                        Code = "MTENFRIADORR",
                        Icon = "ico_respeto",
                        Title = "Respeto a Enfriador"
                    },
                    new Evaluation()
                    {
                        Code = "MTENFRIADOR",
                        Icon = "ico_enfriador",
                        Title = "Llenado Enfriador"
                    },
                    new Evaluation()
                    {
                        Code = "MTPLATAFORMAS",
                        Icon = "ico_comidas",
                        Title = "Plataformas Comidas"
                    }
                };
                // The test list has the same four goals, in the same order and with the same
                // Values, as the production list. The production list differs in its codes and in
                // grouping its last entry.
                EvaluationsTrackingGoals = new List<Evaluation>()
                {
                    new Evaluation()
                    {
                        Code = "MTIMPERDONABLES",
                        Icon = "ico_imperdonable_default",
                        Title = "Portafolio de imperdonables",
                        Value = 3
                    },
                    new Evaluation()
                    {
                        Code = "MTENFRIADOR",
                        Icon = "ico_enfriador_default",
                        Title = "Llenado Enfriador",
                        Value = 3
                    },
                    new Evaluation()
                    {
                        Code = "MTENFRIADORR",
                        Icon = "ico_respeto_default",
                        Title = "Respeto del Enfriador",
                        Value = 2
                    },
                    new Evaluation()
                    {
                        Code = "MTPLATAFORMAS",
                        Icon = "ico_comidas_red_v2",
                        Title = "Plataformas Comidas",
                        Value = 2
                    }
                };
                EvaluationCodeUnforgivables = "MTIMPERDONABLES";
                DigitalCertificateCategoryId = 3169;
                RechargesCategoryId = 3159;
                GiftCardsCategoryId = 3187;
                ServicesPayCategoryId = 3188;
                LideresAPIUsername = "<API_USERNAME>";
                LideresAPIPassword = "<API_PASSWORD>";
                FINAL_USER_DELETE_ACCOUNT_ID = 2450;
                FINAL_USER_REQUEST_DELETE_ACCOUNT_ID = 3734;
                FINAL_USER_COMPLETE_DELETE_ACCOUNT_ID = 3733;
                FINAL_USER_DELETE_ACCOUNT_DATE_ID = 2451;
                DELETE_ACCOUNT_POLL_ID = 501;
                NumberOfPeopleInBusiness = 2410;
                WhoAttendEmailAccountStatement = 2411;
                OtherPerson = 3845;
                PersonName = 2412;
                PersonName2 = 2413;
                PersonLastname = 2414;
                PersonLastname2 = 2415;
                PersonMobileNumber = 2416;
                PersonEmail = 2417;
                CommunicationWay = 2454;
                CommunicationEmail = 3735;
                CommunicationWEB = 3736;
                DepartRoute = 2393;
                PresaleRoute = 2392;
                NotificationApp = 2467;
                NotificationEmail = 2468;
                NotificationPhone = 2469;
                ReferenceId = 2408;
                TerrytoryID = 2394;
                SubTerrytoryID = 2395;
                RegionID = 2409;
                CEDIID = 2396;
                JalviRoId = 3157;
                DigitalCertificateId = 3117;
                MissionDesiredSize = 4194304;
                ChargedShopId = 99809;
                InitialModalBannerId = "20";
                PrizeWarningZone = 2581;
                PrizeWarningCategory = 3157;
            }
            else
            {
                // The missions values and MissionDesiredSize come first here, unlike in the test
                // block. Order within a block doesn't matter, because each line sets an
                // independent property from a constant.
                ApiMissionsURL = "https://www.loyalty.example/mx/api/";
                ApiMissionsUserName = "<MISSIONS_USERNAME>";
                ApiMissionsPassword = "<MISSIONS_PASSWORD>";
                MissionDesiredSize = 4194304;

                //PRODUCTION
                FNETInterfaceURL = "https://rewards.example/web/interfaces";
                BackOfficeKind = "8";
                BackOfficeUsername = "<TERMINAL_OPERATOR>";
                BackOfficePassword = "<TERMINAL_PASSWORD>";
                TerminalOperator = "<TERMINAL_OPERATOR>";
                TerminalPassword = "<TERMINAL_PASSWORD>";
                TerminalSerial = "6704";
                CustomerKind = "3";
                // CustomerCampaignID differs between the sets, while CustomerKind and
                // BackOfficeKind are the same text in both.
                CustomerCampaignID = 2;
                CustomerCategoryID = 1387;
                AlianzasURL = "https://tools.loyalty.example/apis/core/2_6/AlliancesWS.php";
                AlianzasIdCanal = 1;
                AlianzasIdPrograma = 106;
                AlianzasOperadorWS = "<ALLIANCES_OPERATOR>";
                AlianzasContrasenia = "<ALLIANCES_PASSWORD>";
                AlianzasIdUsuario = 431797;
                ApiTransferURL = "https://tools.loyalty.example:7723";
                ApiGiftCardUsername = "<GIFTCARD_USERNAME>";
                ApiGiftCardPassword = "<GIFTCARD_PASSWORD>";
                ApiGiftCardProgramCode = "<GIFTCARD_PROGRAM_CODE>";
                ApiTransferUsername = "<TRANSFER_USERNAME>";
                ApiTransferPassword = "<TRANSFER_PASSWORD>";
                ApiTransferProgramCode = "<TRANSFER_PROGRAM_CODE>";
                LideresAPIUsername = "<API_USERNAME>";
                LideresAPIPassword = "<API_PASSWORD>";
                ContactEmail = "hola@program.example";
                ContactPhone = "800 00 00 000";
                CountryCode = 4;
                URLFNET = "https://rewards.example";
                TermsURL = "https://www.loyalty.example/mx/program/tyc_app.php";
                PrivacyURL = "https://www.loyalty.example/mx/program/aviso_privacidad_app.php";
                OneSignalAppId = "<ONESIGNAL_APP_ID>";
                URLFElsaZa = "https://loyalty.example";
                ProfessionalCategoryId = 2948;
                ExpertCategoryId = 2947;
                DynamicCategoryId = 2946;
                DeveloperCategoryId = 2945;
                ActiveCategoryId = 2944;
                DigitalCertificateCategoryId = 36;
                GiftCardsCategoryId = 37;
                ServicesPayCategoryId = 38;
                RechargesCategoryId = 35;
                JalviRoId = 20;
                DigitalCertificateId = 33;
                TerrytoryID = 2354;
                SubTerrytoryID = 2355;
                RegionID = 2369;
                CEDIID = 2356;
                ProductRefrescos = 24;
                ProductNutricion = 23;
                ProductHidratacion = 22;
                EvaluationsTracking = new List<Evaluation>()
                {
                    new Evaluation()
                    {
                        Code = "104",
                        Icon = "ico_respeto",
                        Title = "Respeto a Enfriador"
                    },
                    new Evaluation()
                    {
                        Code = "103",
                        Icon = "ico_enfriador",
                        Title = "Llenado Enfriador"
                    },
                    new Evaluation()
                    {
                        Code = "126",
                        Icon = "ico_comidas",
                        Title = "Plataformas Comidas"
                    }
                };
                // The last entry sets Group and lists five codes in Codes with weights 0.5, 0.5,
                // 0.4, 0.3 and 0.3. These add up to 2.0, the same as its Value. It is the only
                // entry in either branch with Group or Codes set.
                EvaluationsTrackingGoals = new List<Evaluation>()
                {
                    new Evaluation()
                    {
                        Code = "001",
                        Icon = "ico_imperdonable_default",
                        Title = "Portafolio de imperdonables",
                        Value = 3
                    },
                    new Evaluation()
                    {
                        Code = "103",
                        Icon = "ico_enfriador_default",
                        Title = "Llenado Enfriador",
                        Value = 3
                    },
                    new Evaluation()
                    {
                        Code = "104",
                        Icon = "ico_respeto_default",
                        Title = "Respeto del Enfriador",
                        Value = 2
                    },
                    new Evaluation()
                    {
                        Code = "",
                        Icon = "ico_comidas_default",
                        Title = "Plataformas Comidas",
                        Value = 2,
                        Group = true,
                        Codes = new Dictionary<string, double> {
                            {"126", 0.5},
                            {"127", 0.5},
                            {"337", 0.4},
                            {"338", 0.3},
                            {"339", 0.3},
                        }
                    }
                };
                EvaluationCodeUnforgivables = "001";
                FINAL_USER_DELETE_ACCOUNT_ID = 29;
                FINAL_USER_REQUEST_DELETE_ACCOUNT_ID = 214; 
                FINAL_USER_COMPLETE_DELETE_ACCOUNT_ID = 213;
                FINAL_USER_DELETE_ACCOUNT_DATE_ID = 30;
                DELETE_ACCOUNT_POLL_ID = 1;
                NumberOfPeopleInBusiness = 20;
                WhoAttendEmailAccountStatement = 21;
                OtherPerson = 209;
                PersonName = 22;
                PersonName2 = 23;
                PersonLastname = 24;
                PersonLastname2 = 25;
                PersonMobileNumber = 26;
                PersonEmail = 27;
                CommunicationWay = 33;
                CommunicationEmail = 215;
                CommunicationWEB = 216;
                DepartRoute = 4;
                PresaleRoute = 3;
                NotificationApp = 2467;
                NotificationEmail = 2468;
                NotificationPhone = 2469;
                ReferenceId = 19;
                TRAVEL_URL = "https://tools.loyalty.example/apis/travel/wsdl.php?wsdl&v=1.4";
                TRAVEL_USERNAME = "<TRAVEL_USERNAME>";
                TRAVEL_PASSWORD = "<TRAVEL_PASSWORD>";
                TravelURL = "https://www.loyalty-test.example/mx/program/img/app/btn-vuelos.jpg";
                TravelKey = "<TRAVEL_KEY>";
                ChargedShopId = 41;
                InitialModalBannerId = "20";
                PrizeWarningZone = 5;
                PrizeWarningCategory = 20;
            }

            // ELSAZA_SERVER (e.g. http://127.0.0.1:5080) points the app at another server: every URL
            // the service clients are given takes its scheme and host, keeping its own path.
            var server = System.Environment.GetEnvironmentVariable("ELSAZA_SERVER");
            // ELSAZA_SERVER is never parsed, only prefixed to each URL's remainder, so it has to
            // carry its own scheme and any port.
            if (!string.IsNullOrEmpty(server))
            {
                // This runs after either branch, so it replaces whichever URLs were chosen. Each
                // of these six is assigned an absolute URL in both branches, which the Uri
                // constructor in OnServer requires.
                FNETInterfaceURL = OnServer(server, FNETInterfaceURL);
                AlianzasURL = OnServer(server, AlianzasURL);
                TRAVEL_URL = OnServer(server, TRAVEL_URL);
                ApiTransferURL = OnServer(server, ApiTransferURL);
                ApiMissionsURL = OnServer(server, ApiMissionsURL);
                URLFElsaZa = OnServer(server, URLFElsaZa);
                // Assigned here rather than in SetWSConfiguration, and trimmed of trailing slashes
                // the same way OnServer trims the server.
                APIClient.Settings.AppPortalURL = server.TrimEnd('/');
            }
        }

        /// <summary>
        /// The URL with the server's scheme and host (and port) in place of its own.
        /// </summary>
        private static string OnServer(string server, string url)
        {
            // GetLeftPart(Authority) returns the scheme, '://', host and any non-default port.
            // Cutting that many characters from the front of url keeps the path, query and
            // fragment. For instance, a 28-character authority means url.Substring(28) keeps
            // everything after it, such as the query on TRAVEL_URL.
            var authority = new System.Uri(url).GetLeftPart(System.UriPartial.Authority);
            // Trimming the server's trailing slashes prevents a doubled slash, since a kept path
            // starts with '/'. A url with no path leaves nothing to append.
            return server.TrimEnd('/') + url.Substring(authority.Length);
        }

        /// <summary>
        /// Copies the current property values into two dictionaries. Later changes to the
        /// properties don't alter dictionaries already passed, so after SetInfo is called again
        /// this must run again to hand on the new values.
        /// </summary>
        public void SetWSConfiguration()
        {
            // Keys are literal strings, independent of property names, so renaming a property
            // leaves its key alone and a mistyped key isn't caught by the compiler. Long
            // properties go in boxed as long. IdDispositivo is DeviceType.IOS only when
            // RuntimePlatform is exactly "iOS"; every other platform gets DeviceType.Android.
            bravovan.Settings.SetConfiguration(new Dictionary<string, object>()
            {
                {"FNETInterfaceURL",FNETInterfaceURL},
                {"TerminalOperator",TerminalOperator},
                {"TerminalPassword",TerminalPassword},
                {"TerminalSerial",TerminalSerial},
                {"BackOfficeKind",BackOfficeKind},
                {"BackOfficePassword",BackOfficePassword},
                {"BackOfficeUsername",BackOfficeUsername},
                {"AlianzasURL",AlianzasURL},
                {"AlianzasidCanal",AlianzasIdCanal},
                {"AlianzasidPrograma",AlianzasIdPrograma},
                {"AlianzasidUsuario",AlianzasIdUsuario},
                {"AlianzasoperadorWS",AlianzasOperadorWS},
                {"Alianzascontrasenia",AlianzasContrasenia},
                {"IdDispositivo",   Xamarin.Forms.Device.RuntimePlatform == "iOS" ? DeviceType.IOS : DeviceType.Android},
                {"CustomerKind",CustomerKind},
                {"CustomerCampaignID",CustomerCampaignID },
                {"TRAVEL_URL", TRAVEL_URL },
                {"TRAVEL_USERNAME",TRAVEL_USERNAME },
                {"TRAVEL_PASSWORD",TRAVEL_PASSWORD }
            });

			// Only string values go to APIClient.Settings. AppPortalURL isn't among them, because
			// SetInfo sets it directly when ELSAZA_SERVER is present.
			APIClient.Settings.SetConfiguration(new Dictionary<string, object>()
            {
                {"ApiTransferURL", ApiTransferURL},
                { "ApiTransferUsername", ApiTransferUsername},
                { "ApiTransferPassword", ApiTransferPassword },
                { "ApiTransferProgramCode", ApiTransferProgramCode },
                {"URLFElsaZa", URLFElsaZa},
                {"LideresAPIUsername", LideresAPIUsername},
				{"LideresAPIPassword", LideresAPIPassword},
                {"ApiGiftCardProgramCode",ApiGiftCardProgramCode},
                {"ApiGiftCardUsername",ApiGiftCardUsername },
                {"ApiGiftCardPassword",ApiGiftCardPassword },
                {"ApiMissionsURL",ApiMissionsURL },
                { "ApiMissionsUserName",ApiMissionsUserName },
                { "ApiMissionsPassword",ApiMissionsPassword }
            });
        }
    }
}
