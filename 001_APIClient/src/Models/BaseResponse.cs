/*
 * Defines Newtonsoft.Json shapes for reply payloads: a status envelope, gallery banners, menu
 * items, mission types, products, participation records, questions and grouped purchase items.
 * JsonProperty attributes map JSON keys that differ from property names. Properties without an
 * attribute bind by their own name, and Json.NET matches that name case-insensitively. The only
 * behaviour is MissionType.LocalIcon, which reads IconMissionDictionary by IdType to get a bundled
 * icon file name.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace APIClient.Models
{
    /// <summary>
    /// Status envelope whose Status is an int, unlike the string Status on Response in Request.cs.
    /// It has no Success flag and does not derive from Response.
    /// </summary>
    public class BaseResponse
    {
        [JsonProperty("status")]
        public int Status { get; set; }
        [JsonProperty("message")]
        public string Message { get; set; }
        [JsonProperty("code")]
        public int Code { get; set; }
        [JsonProperty("flag")]
        public int Flag { get; set; }
    }

    /// <summary>
    /// Derives from Response, so a gallery reply carries Success and the shared fields. Its banner
    /// list arrives under the JSON key "response", not "result" as in ClientMissionsRP.
    /// </summary>
    public class Gallery: Response
    {
        [JsonProperty("response")]
        public List<GalleryBanner> GalleryBanners { get; set; }
    }

    /// <summary>
    /// Most fields are strings even where the value looks boolean or numeric, such as HasButton or
    /// CatalogId, so callers parse them. The start and end dates are non-nullable DateTime: a JSON
    /// null in them makes deserialization throw, and a missing key leaves DateTime.MinValue.
    /// </summary>
    public class GalleryBanner
    {
        public string GalleryBannerId { get; set; }
        public string GalleryBannerIdentifier { get; set; }
        public string GalleryBannerStatus { get; set; }
        public DateTime GalleryBannerDateStart { get; set; }
        public DateTime GalleryBannerDateEnd { get; set; }
        public string GalleryBannerType { get; set; }
        public string GalleryBannerImgName { get; set; }
        public string GalleryBannerImgURL { get; set; }
        /// <summary>
        /// The JSON key differs from the property name, so the title binds only through this
        /// attribute.
        /// </summary>
        [JsonProperty("GalleryBanner_Titulo")]
        public string GalleryBannerTitle { get; set; }
        public string GalleryBannerShortDescription { get; set; }
        /// <summary>
        /// The long description binds from its own key here. GalleryBannerLargeDesription has no
        /// attribute, so it is filled only by a JSON key spelled like that property and stays
        /// separate from this one.
        /// </summary>
        [JsonProperty("GalleryBanner_Desc_Larga")]
        public string GalleryBannerLongDesc { get; set; }
        public string GalleryBannerLargeDesription { get; set; }
        public string GalleryBannerLinkType { get; set; }
        public string GalleryBannerHasButton { get; set; }
        public string GalleryBannerButtonLabel { get; set; }
        public string GalleryBannerButtonUrl { get; set; }
        public string GalleryBannerCatalogId { get; set; }
        public string GalleryBannerPriceId { get; set; }
        public string GalleryBannerMessageId { get; set; }
        public string GalleryBannerSectionId { get; set; }
        public string GalleryBannerExternalLink { get; set; }
        /// <summary>
        /// Non-nullable int: a JSON null here throws, and an absent key leaves 0.
        /// </summary>
        public int GalleryBannerPosition { get; set; }
    }

    /// <summary>
    /// Has no attributes, so every field binds by its property name.
    /// </summary>
    public class MenuItem
    {
        public string MenuId { get; set; }
        public string MenuType { get; set; }
        public string MenuSection { get; set; }
        public string MenuSectionUrl { get; set; }
    }

    

    /// <summary>
    /// Status is a string here, while BaseResponse uses an int status.
    /// </summary>
    public class MissionType
    {
        [JsonProperty("idType")]
        public int IdType { get; set; }
        [JsonProperty("type")]
        public string Type { get; set; }
        [JsonProperty("icon")]
        public string Icon { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }

        /// <summary>
        /// Computed on every read from IdType. Json.NET cannot set it when reading JSON, but it is
        /// written out when a MissionType is serialized. For example, IdType 2 gives
        /// ico_misiones_video.png, and IdType 0 or 6 gives an empty string.
        /// </summary>
        public string LocalIcon
        {
            get
            {
                // This guard avoids the KeyNotFoundException that the indexer below would throw
                // for an unlisted type id.
                if (!IconMissionDictionary.Map.ContainsKey(this.IdType))
                {
                    return string.Empty;
                }
                return IconMissionDictionary.Map[this.IdType];
            }
        }
    }
    public class Product
    {
        [JsonProperty("idProduct")]
        public string IdProduct { get; set; }
        [JsonProperty("product_name")]
        public string ProductName { get; set; }
        [JsonProperty("product_status")]
        public string ProductStatus { get; set; }
        [JsonProperty("product_CODE")]
        public string ProductCODE { get; set; }
        [JsonProperty("product_img")]
        public string ProductImg { get; set; }
        [JsonProperty("product_idValtevik")]
        public string ProductIdValtevik { get; set; }
    }

    /// <summary>
    /// Both dates are nullable, so a null or missing registration or review date deserializes
    /// without error, unlike the GalleryBanner dates.
    /// </summary>
    public class ParticipatedMission
    {
        [JsonProperty("participated_idUserValtevik")]
        public string IdUserValtevik { get; set; }
        [JsonProperty("participated_cardUserValtevik")]
        public string CardUserValtevik { get; set; }
        [JsonProperty("participated_nameUser")]
        public string NameUser { get; set; }
        [JsonProperty("participated_documentUser")]
        public string DocumentUser { get; set; }
        [JsonProperty("participated_operator")]
        public string Operator { get; set; }
        [JsonProperty("participated_operatorObservations")]
        public string OperatorObservations { get; set; }
        [JsonProperty("participated_registrationDate")]
        public DateTime? RegistrationDate { get; set; }
        [JsonProperty("participated_reviewDate")]
        public DateTime? ReviewDate { get; set; }
        [JsonProperty("participated_reviewStatus")]
        public string ReviewStatus { get; set; }
        [JsonProperty("participated_archive")]
        public string Archive { get; set; }
        
    }

    /// <summary>
    /// Each element of ClientMissionsRP.MissionList, with the mission nested under the JSON key
    /// "Mission".
    /// </summary>
    public class MissionResult
    {
        [JsonProperty("Mission")]
        public Mission Mission { get; set; }

    }
    /// <summary>
    /// Only the static map is used; the empty constructor creates an instance that holds nothing.
    /// </summary>
    public class IconMissionDictionary
    {
        public IconMissionDictionary()
        {
        }

        /// <summary>
        /// Types 4 and 5 map to the same icon file. The map can be changed, and every
        /// MissionType.LocalIcon read sees additions or removals.
        /// </summary>
        public static Dictionary<int, string> Map = new Dictionary<int, string>()
        {
            { 1, "ico_misiones_foto.png" },
            { 2, "ico_misiones_video.png" },
            { 3, "ico_misiones_audio.png" },
            { 4, "ico_misiones_archivo.png" },
            { 5, "ico_misiones_archivo.png" }
        };
    }
    public class QuestionObj
    {
        [JsonProperty("question")]
        public string Question { get; set; }
        [JsonProperty("answer")]
        public string Answer { get; set; }
    }

    /// <summary>
    /// TotalToBuy is a double, so a null or non-numeric JSON value for it makes deserialization
    /// throw.
    /// </summary>
    public class Unforgivable
    {
        [JsonProperty("sku")]
        public string Sku { get; set; }
        [JsonProperty("totalToBuy")]
        public double TotalToBuy { get; set; }
        [JsonProperty("prod_name")]
        public string ProductName { get; set; }
        [JsonProperty("categoria_name")]
        public string CategoryName { get; set; }
        [JsonProperty("prod_url_app")]
        public string ProductImageUrl { get; set; }
        
    }

    /// <summary>
    /// Groups starts as an empty list, so callers can add to it without a null check.
    /// UnforgivableGroup.Data has no initializer and starts as null.
    /// </summary>
    public class UnforgivableContainer
    {
        public List<UnforgivableGroup> Groups { get; set; } = new List<UnforgivableGroup>();
    }
    public class UnforgivableGroup
    {
        public List<Unforgivable> Data { get; set; }
        public GroupInfo Info { get; set; }
    }
    /// <summary>
    /// Has no attributes, so any JSON binding uses the names Id, TotalToBuy and Sku.
    /// </summary>
    public class GroupInfo
    {
        public string Id { get; set; }
        public double TotalToBuy { get; set; }
        public string Sku { get; set; }
    }
}
