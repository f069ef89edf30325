/*
 * Models the property information payload: a versioned wrapper around PropertyDetails, which
 * carries address, times, cards, apartments and feature flags. PropertyDetails and ApartmentDetail
 * choose a display name or address by the current language from CopyWriteHelper, and fall back to
 * English when the localized text is empty. The PropertyDetails constructor turns the flags into a
 * PropertyServices list. Several classes add JsonIgnore members for state set by code, such as
 * card selection. The reservation types at the end wrap a list of bookings and a set of status
 * flags.
 */
using DALVIREN.Core.Helpers;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace DALVIREN.Core.Models
{
    public class PropertyInformation
    {
        [JsonProperty("version")]
        public string Version { get; set; }

        [JsonProperty("PropertyDetails")]
        public PropertyDetails PropertyDetails { get; set; }

    }

    /// <summary>
    /// BasicProperty and PropertyServices carry no attributes, so they bind and serialize under
    /// their C# property names.
    /// </summary>
    public class BasicProperty
    {
        public string PropertyCode { get; set; }

        public string PropConfigVersion { get; set; }
    }

    public class PropertyServices
    {
        public string ServiceName { get; set; }
        public string DisplayName { get; set; }
        public bool Enabled { get; set; }
        public bool HasPendingNotification { get; set; }
    }

    public class PropertyDetails
    {
        /// <summary>
        /// Backing field for PropertyServices. JsonIgnore on the property keeps the list out of
        /// JSON, so it comes only from GetServices or the setter.
        /// </summary>
        private List<PropertyServices> _propertyServices;

        [JsonIgnore]
        public List<PropertyServices> PropertyServices
        {
            get { return _propertyServices; }
            set { _propertyServices = value; }
        }

        /// <summary>
        /// Newtonsoft calls this parameterless constructor before it sets any property. The list
        /// built here therefore sees every flag still false, and only IsModifyBookingEnabled is
        /// true. Values read from JSON reach PropertyServices only if GetServices is called again
        /// after the object is filled and its result is assigned.
        /// </summary>
        public PropertyDetails()
        {
            this.PropertyServices = GetServices();
        }

        /// <summary>
        /// Returns the Chinese or Japanese name when the current language is ZH or JA and that name
        /// is non-empty. Every other case, including a missing translation, gives PropertyName_En,
        /// which may itself be null.
        /// </summary>
        [JsonIgnore]
        public string PropertyName
        {
            get
            {
                if (CopyWriteHelper.Instance().CurrentLanguage == "ZH" && !string.IsNullOrEmpty(PropertyName_Zh))
                {
                    return PropertyName_Zh;
                }
                else if (CopyWriteHelper.Instance().CurrentLanguage == "JA" && !string.IsNullOrEmpty(PropertyName_Ja))
                {
                    return PropertyName_Ja;
                }
                else
                {
                    return PropertyName_En;
                }
            }
        }

        [JsonProperty("propertyName")]
        public string PropertyName_En { get; set; }

        [JsonProperty("propertyName_zh")]
        public string PropertyName_Zh { get; set; }

        /// <summary>
        /// The key starts with a capital P, unlike propertyName_zh. Reading matches it
        /// case-insensitively, but serializing writes this exact key.
        /// </summary>
        [JsonProperty("PropertyName_ja")]
        public string PropertyName_Ja { get; set; }

        [JsonProperty("SynxisCode")]
        public string SynxisCode { get; set; }

        [JsonProperty("PMSName")]
        public string PmsName { get; set; }

        [JsonIgnore]
        public bool IsRMS
        {
            // Uses an exact, case-sensitive comparison, so "rms" or a null PmsName gives false.
            get { return PmsName == "RMS"; }
        }

        [JsonProperty("emergencyHelp")]
        public string EmergencyHelpNumber { get; set; }


        /// <summary>
        /// Has no attribute, so it binds to a JSON key named PmsCode, matched case-insensitively.
        /// </summary>
        public string PmsCode { get; set; }

        [JsonProperty("PMSID")]
        public string Pmsid { get; set; }

        /// <summary>
        /// Follows the same ZH/JA rule and English fallback as PropertyName. LocalAddress is never
        /// chosen here.
        /// </summary>
        [JsonIgnore]
        public string Address
        {
            get
            {
                if (CopyWriteHelper.Instance().CurrentLanguage == "ZH" && !string.IsNullOrEmpty (Address_Zh))
                {
                    return Address_Zh;
                }
                else if (CopyWriteHelper.Instance().CurrentLanguage == "JA" && !String.IsNullOrEmpty(Address_Ja))
                {
                    return Address_Ja;
                }
                else
                {
                    return Address_En;
                }
            }
        }

        [JsonProperty("address")]
        public string Address_En { get; set; }

        [JsonProperty("address_zh")]
        public string Address_Zh { get; set; }

        [JsonProperty("address_ja")]
        public string Address_Ja { get; set; }

        [JsonProperty("localAddress")]
        public string LocalAddress { get; set; }

        [JsonProperty("City")]
        public string City { get; set; }

        [JsonProperty("timezone")]
        public string TimeZone { get; set; }

        [JsonProperty("Country")]
        public string Country { get; set; }

        [JsonProperty("ApartmentDetails")]
        public List<ApartmentDetail> ApartmentDetails { get; set; }

        [JsonProperty("cardSupported")]
        public List<CardSupported> CardsSupported { get; set; }

        /// <summary>
        /// Check-in, check-out and checkout-enabled times stay strings, and nothing here parses
        /// them.
        /// </summary>
        [JsonProperty("checkInTime")]
        public string CheckInTime { get; set; }

        [JsonProperty("checkOutTime")]
        public string CheckOutTime { get; set; }

        [JsonProperty("checkoutEnabledTime")]
        public string checkoutEnabledTime { get; set; }

        [JsonProperty("isMobileKeyEnabled")]
        public bool IsMobileKeyEnabled { get; set; }

        [JsonProperty("isCheckinEnabled")]
        public bool IsCheckinEnabled { get; set; }

        [JsonProperty("isHealthDeclarationEnabled")]
        public bool IsHealthDeclarationEnabled { get; set; }  

        [JsonProperty("isEditGuestEnabled")]
        public bool IsEditGuestEnabled { get; set; }  

        /// <summary>
        /// Bound from the key isSpecialRequestEnabled, which differs from the property name.
        /// </summary>
        [JsonProperty("isSpecialRequestEnabled")]
        public bool IsPriArrivalRequestEnabled { get; set; } 

        [JsonProperty("isServiceRequestEnabled")]
        public bool IsServiceRequestEnabled { get; set; }  

        [JsonProperty("isReportDefectsEnabled")]
        public bool IsReportDefectsEnabled { get; set; }   

        [JsonProperty("isSocailWallEnabled")]
        public bool IsSocailWallEnabled { get; set; }     

        [JsonProperty("isEventsEnabled")]
        public bool IsEventsEnabled { get; set; }    

        [JsonProperty("isChatEnabled")]
        public bool IsChatEnabled { get; set; }     

        [JsonProperty("isEmergencyEnabled")]
        public bool IsEmergencyEnabled { get; set; }

        [JsonProperty("isinHouseFeedbackEnabled")]
        public bool IsinHouseFeedbackEnabled { get; set; }

        [JsonProperty("isCheckOutEnabled")]
        public bool IsCheckOutEnabled { get; set; }

        [JsonProperty("isRedDotPaymentEnabled")]
        public bool IsRedDotPaymentEnabled { get; set; }

        [JsonProperty("goGreeenEnabled")]
        public bool GoGreeenEnabled { get; set; }

        [JsonProperty("isDALVIRENEnabled")]
        public bool IsDALVIRENEnabled { get; set; }

        [JsonProperty("housekeepingSystem")]
        public string HousekeepingSystem { get; set; }

        [JsonProperty("isSightingRequired")]
        public bool IsSightingRequired { get; set; }

        [JsonProperty("isQRCodeEnabled")]
        public bool IsQRCodeEnabled { get; set; }

        [JsonProperty("brandName")]
        public string BrandName { get; set; }

        /// <summary>
        /// Builds a new list of 20 entries in a fixed order. Each entry takes Enabled from its flag
        /// as it stands at the time of the call and leaves HasPendingNotification false.
        /// DisplayName is a fixed string and is empty for several entries.
        /// </summary>
        public List<PropertyServices> GetServices()
        {

            List<PropertyServices> services = new List<PropertyServices>();
            PropertyServices sightOuting = new PropertyServices { ServiceName = "IsSightingRequired", Enabled = IsSightingRequired, DisplayName = "" };
            services.Add(sightOuting);

            PropertyServices isDALVIRENEnabled = new PropertyServices { ServiceName = "IsDALVIRENEnabled", Enabled = IsDALVIRENEnabled, DisplayName = "" };
            services.Add(isDALVIRENEnabled);

            PropertyServices isMobileKeyEnabled = new PropertyServices { ServiceName = "IsMobileKeyEnabled", Enabled = IsMobileKeyEnabled, DisplayName = "Checkout_mobile_key" };
            services.Add(isMobileKeyEnabled);

            PropertyServices goGreeen = new PropertyServices { ServiceName = "GoGreeenEnabled", Enabled = GoGreeenEnabled, DisplayName = "Current_reservation_with_mobile_key_go_green" };
            services.Add(goGreeen);

            PropertyServices isRedDotPaymentEnabled = new PropertyServices { ServiceName = "IsRedDotPaymentEnabled", Enabled = IsRedDotPaymentEnabled, DisplayName = string.Empty };
            services.Add(isRedDotPaymentEnabled);

            PropertyServices isCheckOutEnabled = new PropertyServices { ServiceName = "IsCheckOutEnabled", Enabled = IsCheckOutEnabled, DisplayName = "Checkout_check_out" };
            services.Add(isCheckOutEnabled);

            PropertyServices isinHouseFeedbackEnabled = new PropertyServices { ServiceName = "IsinHouseFeedbackEnabled", Enabled = IsinHouseFeedbackEnabled, DisplayName = "Checkout_feedback" };
            services.Add(isinHouseFeedbackEnabled);

            PropertyServices isEmergencyEnabled = new PropertyServices { ServiceName = "IsEmergencyEnabled", Enabled = IsEmergencyEnabled, DisplayName = string.Empty };
            services.Add(isEmergencyEnabled);

            PropertyServices isChatEnabled = new PropertyServices { ServiceName = "IsChatEnabled", Enabled = IsChatEnabled, DisplayName = string.Empty };
            services.Add(isChatEnabled);

            PropertyServices isEventsEnabled = new PropertyServices { ServiceName = "IsEventsEnabled", Enabled = IsEventsEnabled, DisplayName = string.Empty };
            services.Add(isEventsEnabled);

            PropertyServices isSocailWallEnabled = new PropertyServices { ServiceName = "IsSocailWallEnabled", Enabled = IsSocailWallEnabled, DisplayName = "Notification_all_social_wall" };
            services.Add(isSocailWallEnabled);

            PropertyServices isReportDefectsEnabled = new PropertyServices { ServiceName = "IsReportDefectsEnabled", Enabled = IsReportDefectsEnabled, DisplayName = "Report_defect_status_report_defect" };
            services.Add(isReportDefectsEnabled);

            PropertyServices isServiceRequestEnabled = new PropertyServices { ServiceName = "IsServiceRequestEnabled", Enabled = IsServiceRequestEnabled, DisplayName = "Request_service_title" };
            services.Add(isServiceRequestEnabled);

            PropertyServices isPriArrivalRequestEnabled = new PropertyServices { ServiceName = "IsPriArrivalRequestEnabled", Enabled = IsPriArrivalRequestEnabled, DisplayName = "Edit_special_request_special_request" };
            services.Add(isPriArrivalRequestEnabled);

            PropertyServices isEditGuestEnabled = new PropertyServices { ServiceName = "IsEditGuestEnabled", Enabled = IsEditGuestEnabled, DisplayName = "Upcoming_reservation_details_edit_guest_details" };
            services.Add(isEditGuestEnabled);

            PropertyServices isCheckinEnabled = new PropertyServices { ServiceName = "IsCheckinEnabled", Enabled = IsCheckinEnabled, DisplayName = "Upcoming_reservation__check_in_day_check_in" };
            services.Add(isCheckinEnabled);

            // Always enabled, since no flag in this class controls it.
            PropertyServices isModifyBookingEnabled = new PropertyServices { ServiceName = "IsModifyBookingEnabled", Enabled = true, DisplayName = "Upcoming_reservation_multiple_apartments_past" };
            services.Add(isModifyBookingEnabled);

            // Enabled follows IsCheckinEnabled, because this class has no separate view-bill flag.
            PropertyServices ViewBill = new PropertyServices { ServiceName = "IsViewBillEnabled", Enabled = IsCheckinEnabled, DisplayName = "Current_reservation_with_mobile_key_view_bill" };
            services.Add(ViewBill);

            PropertyServices isHealthDeclarationEnabled = new PropertyServices { ServiceName = "IsHealthDeclarationEnabled", Enabled = IsHealthDeclarationEnabled, DisplayName = string.Empty };
            services.Add(isHealthDeclarationEnabled);
            
            PropertyServices isQRCodeEnabled = new PropertyServices { ServiceName = "IsHealthDeclarationEnabled", Enabled = IsQRCodeEnabled, DisplayName = string.Empty };
            services.Add(isQRCodeEnabled);

            return services;
        }
    }

    public class CardSupported
    {
        [JsonProperty("cardType")]
        public string CardType { get; set; }

        [JsonProperty("RMSID")]
        public string Rmsid { get; set; }

        /// <summary>
        /// IsSelectedCard and ErrorMessage are kept out of JSON and hold per-card state set by
        /// code.
        /// </summary>
        [JsonIgnore]
        public bool IsSelectedCard { get; set; }

		/// <summary>
		/// Starts as true, so a card stays enabled unless code or JSON sets it otherwise. IsEnabled
		/// has no attribute and binds under its own name.
		/// </summary>
		[JsonIgnore]
		private bool isenable = true;
        public bool IsEnabled 
        {
	        get { return isenable; }
	        set { isenable = value; }
        }

        [JsonIgnore]
        public string ErrorMessage { get; set; }
    }


    public class ApartmentDetail
    {
        [JsonProperty("apartmentType")]
        public string ApartmentType { get; set; }

        [JsonProperty("apartmentName")]
        public string ApartmentName_En { get; set; }

        [JsonProperty("apartmentName_zh")]
        public string ApartmentName_Zh { get; set; }

        [JsonProperty("apartmentName_ja")]
        public string ApartmentName_Ja { get; set; }

        /// <summary>
        /// Follows the same ZH/JA rule with English fallback as PropertyDetails.PropertyName.
        /// </summary>
        [JsonIgnore]
        public string ApartmentName
        {
            get
            {
                if (CopyWriteHelper.Instance().CurrentLanguage == "ZH" && !string.IsNullOrEmpty(ApartmentName_Zh))
                {
                    return ApartmentName_Zh;
                }
                else if (CopyWriteHelper.Instance().CurrentLanguage == "JA" && !string.IsNullOrEmpty(ApartmentName_Ja))
                {
                    return ApartmentName_Ja;
                }
                else
                {
                    return ApartmentName_En;
                }
            }
        }

        /// <summary>
        /// Newtonsoft converts the URL strings into Uri objects while reading.
        /// </summary>
        [JsonProperty("ApartmentHighResImageURL")]
        public Uri ApartmentHighResImageUrl { get; set; }

        [JsonProperty("ApartmentLowResImageURL")]
        public Uri ApartmentLowResImageUrl { get; set; }

        [JsonProperty("occupancy")]
        public string Occupancy { get; set; }

    }

    public class CurrentReservation : Reservation
    {
        /// <summary>
        /// Has no attribute, so it binds to a PropertyDetails key by name. IsSelected and
        /// HasUnreadMessageFromGuard are kept out of JSON and set by code.
        /// </summary>
        public PropertyDetails PropertyDetails { get; set; }

        [JsonIgnore]
        public bool IsSelected { get; set; }

        [JsonIgnore]
        public bool HasUnreadMessageFromGuard { get; set; }

    }


    public class ReservationResponse
    {
        [JsonProperty("messageId")]
        public string MessageId { get; set; }

        [JsonProperty("memberId")]
        public string MemberId { get; set; }

        /// <summary>
        /// Items are created as Reservation, not CurrentReservation, so the members
        /// CurrentReservation adds are not filled from this list.
        /// </summary>
        [JsonProperty("reservations")]
        public List<Reservation> ReservationList { get; set; }
    }

    /// <summary>
    /// Holds plain flags and ids with no attributes, bound and written under their C# names.
    /// </summary>
    public class ReservationStatusCheck
    {
        public bool RegistrationFormSubmited { get; set; }
        public bool PaymentCompleted { get; set; }
        public bool ReadyForCheckIn { get; set; }

        public string ConfirmationNumber { get; set; }
        public string PmsResId { get; set; }
    }
}
