/*
 * Holds a registration form's JSON payload through Newtonsoft.Json: a property logo, a list of
 * field descriptors with visibility and mandatory flags, and terms text in English, local and
 * generic forms. The CanShow flags are marked JsonIgnore, so they never travel in the JSON and
 * stay false unless code sets them after deserialization.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.Output
{
    public class RegistrationForm
    {
        [JsonProperty("propertyLogo")]
        public string PropertyLogo { get; set; }

        [JsonProperty("fieldList")]
        public List<RegistrationFormField> FieldList { get; set; }

        [JsonProperty("englishTnC")]
        public string EnglishTnC { get; set; }

        [JsonProperty("localTnC")]
        public string LocalTnC { get; set; }
        [JsonProperty("TnC")]
        public string TnC { get; set; }
        [JsonProperty("localLanguage")]
        public string LocalLanguage { get; set; }
        [JsonIgnore] public bool CanShowPersonalDetails { get; set; }
        [JsonIgnore] public bool CanShowContactInformation { get; set; }
        [JsonIgnore] public bool CanShowPassportInformation { get; set; }
        [JsonIgnore] public bool CanShowAddress { get; set; }
        [JsonIgnore] public bool CanShowEmergencyContact { get; set; }
    }

    public class RegistrationFormField
    {
        /// <summary>
        /// Each entry describes one form field; IsVisible and IsMandatory are separate flags, and
        /// FieldValue carries any value as text.
        /// </summary>
        [JsonProperty("fieldName")]
        public string FieldName { get; set; }

        [JsonProperty("isVisible")]
        public bool IsVisible { get; set; }

        [JsonProperty("isMandatory")]
        public bool IsMandatory { get; set; }

        [JsonProperty("fieldValue")]
        public string FieldValue { get; set; }

    }
}
