/*
 * Describes a media asset read by DataContract names, and derives a small-thumbnail URL and an
 * absolute URL from its Url.
 */
using System;
using System.Runtime.Serialization;
using DALVIREN.Core.Configurations;

namespace DALVIREN.Core.Models
{
    [DataContract]
    public class EnAsset
    {
        [DataMember(Name = "assetId", EmitDefaultValue = false)]
        public string AssetId { get; set; }

        [DataMember(Name = "publicId", EmitDefaultValue = false)]
        public string PublicId { get; set; }

        [DataMember(Name = "mimeType", EmitDefaultValue = false)]
        public string MimeType { get; set; }

        [DataMember(Name = "url", EmitDefaultValue = false)]
        public string Url { get; set; }

        /// <summary>
        /// Adds thumbnail=small once, using "&amp;" when a query already exists: "a.jpg" becomes
        /// "a.jpg?thumbnail=small", and "a.jpg?v=1" becomes "a.jpg?v=1&amp;thumbnail=small". A null
        /// or empty Url comes back unchanged.
        /// </summary>
        public string ThumbnailUrl
        {
            get
            {
                if (!string.IsNullOrEmpty(Url))
                    if (!Url.Contains("thumbnail=small"))
                        return Url + (Url.Contains("?") ? "&" : "?") + "thumbnail=small";

                return Url;
            }
        }

        public string FullUrl
        {
            get
            {
                if (Url.Contains("https://"))
                    return Url;
                return DalvirenConfig.ChatHost + Url;
            }
        }
    }
}
