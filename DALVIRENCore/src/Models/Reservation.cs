/*
 * Models one reservation as read from JSON, and adds display and lookup members marked JsonIgnore
 * so they are never serialized. Property and apartment names are resolved lazily. The first read
 * searches the saved properties from ReservationManager for a SynxisCode equal to PropertyCode,
 * caches any match in ReservationPropertyDetails and ReservationApartmentDetails, and otherwise
 * falls back to the names sent in the JSON. Date strings go through CommonUtility on every read.
 * The constructor builds an AutoMapper mapper that ConvertToCurrentReservation uses to copy this
 * object into a CurrentReservation.
 */
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.ReservationModule;
using AutoMapper;
using System;
using System.Collections.Generic;

using Newtonsoft.Json;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Core.Configurations;

namespace DALVIREN.Core.Models
{
	public class Reservation
	{
        /// <summary>
        /// ReservationPropertyDetails also acts as the cache that PropertyName and ApartmentName
        /// fill on their first successful lookup.
        /// </summary>
        [JsonIgnore]
		public PropertyDetails ReservationPropertyDetails { set; get; }

        [JsonIgnore]
		public MapperConfiguration AutoMapconfig { get; set; }

        [JsonIgnore]
		public ReservationStatusCheck ReservationStatusCheck { set; get; }

        [JsonIgnore]
		public BubbleType ReservationBubble { set; get; }

        [JsonIgnore]
		public NavigationScreen ReservationNavigation { set; get; }

        [JsonIgnore]
		public ReservationNotificationDate NotificationDate { set; get; }

        [JsonIgnore]
		public string BubbleMessage { set; get; }

        [JsonIgnore]
		public IMapper ReservationMapper { get; set; }

        /// <summary>
        /// GoGreenPropertyEnabled reads the "goGreenParticipation" key and GoGreenUserAccepted
        /// reads "goGreenEnabled", so match them by key, not by name.
        /// </summary>
        [JsonProperty("goGreenParticipation")]
		public bool GoGreenPropertyEnabled { set; get; }

        [JsonProperty("goGreenEnabled")]
		public bool GoGreenUserAccepted { set; get; }

        [JsonProperty("voucherRedeemable")]
		public bool IsVoucherRedeemable { set; get; }

        /// <summary>
        /// Guests starts as an empty list, and ReservationStatusCheck is set, so neither is null
        /// right after construction. Each instance builds its own configuration, which holds only
        /// the Reservation to CurrentReservation map.
        /// </summary>
        public Reservation()
		{
			Guests = new List<Guest>();
			AutoMapconfig = new MapperConfiguration(cfg =>
			{
				cfg.CreateMap<Reservation, CurrentReservation>();
			});
			ReservationStatusCheck = new ReservationStatusCheck();
			ReservationMapper = AutoMapconfig.CreateMapper();
		}

		/// <summary>
		/// Returns the cached property's name when one is set. Otherwise it searches the saved
		/// properties for one whose SynxisCode, as a string, equals PropertyCode, and caches that
		/// result. If nothing matches, it returns BasePropertyName from the JSON. A miss is not
		/// cached, so each later read repeats the search. For example, PropertyCode "1234" matching
		/// an entry with SynxisCode 1234 is looked up once and then served from the cache.
		/// </summary>
		[JsonIgnore]
		public string PropertyName
        {
            get
            {
                if (ReservationPropertyDetails != null)
                    return ReservationPropertyDetails.PropertyName;
                else
                    ReservationPropertyDetails = ReservationManager.GetInstance().GetSavedPropertiesInfo().Find(x => x.PropertyDetails.SynxisCode.ToString() == this.PropertyCode)?.PropertyDetails;
                if (ReservationPropertyDetails != null)
                    return ReservationPropertyDetails?.PropertyName;
                else
                    return BasePropertyName;
            }
        }

        /// <summary>
		/// Gets or sets the value of ApartmentImageURL
		/// </summary>
		[JsonIgnore]
		public Uri ApartmentHighResImageUrl { get; set; }

        /// <summary>
        /// Gets or sets the value of ApartmentImageURL
        /// </summary>
        [JsonIgnore]
        public Uri ApartmentLowResImageUrl { get; set; }

        [JsonProperty("confirmationNumber")]
		public string ConfirmationNumber { get; set; }

        [JsonProperty("channelConnectNumber")]
		public string ChannelConnectNumber { get; set; }

        [JsonProperty("apartmentMaxOccupants")]
		public string ApartmentMaxOccupants { get; set; }

        [JsonProperty("propertyConfigVersion")]
		public string PropertyConfigVersion { get; set; }

        [JsonProperty("pmsResId")]
		public string PmsResId { get; set; }

        [JsonProperty("registerationFormUploaded")]
		public bool RegisterationFormUploaded { get; set; }

        [JsonProperty("propertyCode")]
		public string PropertyCode { get; set; }

        [JsonProperty("propertyName")]
		public string BasePropertyName { get; set; }

        [JsonProperty("brandName")]
		public string BrandName { get; set; }

        [JsonProperty("apartmentType")]
		public string ApartmentType { get; set; }

        [JsonIgnore]
		public ApartmentDetail ReservationApartmentDetails { get; set; }

		/// <summary>
		/// Reuses cached apartment details when set. Otherwise it loads the property details the
		/// same way PropertyName does, then takes the first apartment whose ApartmentType equals
		/// this reservation's ApartmentType. It falls back to BaseApartmentName when the property,
		/// its apartment list or a match is missing. A read here can also fill
		/// ReservationPropertyDetails for PropertyName.
		/// </summary>
		[JsonIgnore]
		public string ApartmentName
        {
            get
            {
                if (ReservationApartmentDetails != null)
                    return ReservationApartmentDetails.ApartmentName;

                if (ReservationPropertyDetails == null)
                {
                    ReservationPropertyDetails = ReservationManager.GetInstance().GetSavedPropertiesInfo().Find(x => x.PropertyDetails.SynxisCode.ToString() == this.PropertyCode)?.PropertyDetails;
                }
                ReservationApartmentDetails = ReservationPropertyDetails?.ApartmentDetails?.Find(x => x.ApartmentType == this.ApartmentType);

                if (ReservationApartmentDetails != null)
                    return ReservationApartmentDetails.ApartmentName;
                else
                    return BaseApartmentName;
            }
        }

        [JsonProperty("apartmentName")]
		public string BaseApartmentName { get; set; }

		[JsonIgnore]
		public bool IsRMS { get; set; }
        [JsonIgnore]
        public bool InProgressReservation { get; set; }

        [JsonIgnore]
        public bool CanShowReservationDetails { get; set; }

        [JsonProperty("checkinDate")]
		public string CheckInDate { get; set; }

        [JsonProperty("checkoutDate")]
		public string CheckOutDate { get; set; }
        [JsonProperty("pmsMemberID")]
		public string PmsMemberID { get; set; }

        [JsonProperty("isObmenex")]
		public bool IsObmenex { get; set; }

        /// <summary>
        /// Lowercases what CommonUtility returns for the "(hh:mmtt)" pattern, and passes a null
        /// CheckInDate on as an empty string.
        /// </summary>
        [JsonIgnore]
		public string CheckInDispalyTime
        {
            get { return CommonUtility.GetFormattedDateWithTime(CheckInDate ?? string.Empty, "(hh:mmtt)").ToLower(); }
        }

        [JsonIgnore]
		public string CheckOutDisplayTime
        {
            get { return CommonUtility.GetFormattedDateWithTime(CheckOutDate.ToString(), "(hh:mmtt)").ToLower(); }
        }

        [JsonProperty("reservationStatus")]
		public string ReservationStatus { get; set; }

        [JsonProperty("roomNumber")]
		public string RoomNumber { get; set; }

        [JsonProperty("mobileKeyRoomNumber")]
		public string KeyRoomNumber { get; set; }

        /// <summary>
        /// Prefers the mobile-key room number and falls back to RoomNumber when that is null or
        /// empty. For example, KeyRoomNumber "" with RoomNumber "1205" gives "1205".
        /// </summary>
        [JsonIgnore]
		public string MobileKeyRoomNumber
        {
            get
            {
                if (!string.IsNullOrEmpty(KeyRoomNumber))
                {
                    return KeyRoomNumber;
                }
                else
                {
                    return RoomNumber;
                }
            }
        }
        [JsonProperty("pointsRedeemed")]
		public string PointsRedeemed { get; set; }

        [JsonProperty("amountredeemed")]
		public string Amountredeemed { get; set; }

        [JsonProperty("estimatedPoints")]
		public string EstimatedPoints { get; set; }
        [JsonProperty("memberType")]
		public string MemberType { get; set; }

        [JsonIgnore]
		public bool CanShowReadyToCheckInBubble { set; get; }

        [JsonIgnore]
		public bool IsBubbleShownForHeader { set; get; }

        [JsonProperty("isRetrievedReservation")]
		public bool IsRetrievedReservation { set; get; }
		[JsonProperty("mobileKeyVendor")]
		public string MobileKeyVendor { set; get; }
		[JsonProperty("isManageCTA")]
		public bool? IsManageCTA { set; get; }

		[JsonProperty("isAppReservation")]
		public bool? IsAppReservation { set; get; }
		/// <summary>
		/// Compares against the Saflok enum name ignoring case. Any other value, including null,
		/// maps to AssaAbloy, so only those two names are ever returned.
		/// </summary>
		[JsonIgnore]
		public string MobileKeyVendorType
		{
			get
			{
				if (MobileKeyVendor?.ToLower() == MobileKeyVenderType.Saflok.ToString().ToLower())
				{
					return MobileKeyVenderType.Saflok.ToString();
				}
				else
				{
					return MobileKeyVenderType.AssaAbloy.ToString();
				}
			}
		}
		[JsonIgnore]
		public ReservationType ReservationType { set; get; }

        [JsonProperty("Guests")]
		public List<Guest> Guests { set; get; }

        [JsonProperty("reservationSync")]
		public bool ReservationSync { get; set; }

        /// <summary>
        /// Parsed through CommonUtility on every read, with a null CheckInDate replaced by an empty
        /// string first.
        /// </summary>
        [JsonIgnore]
        public DateTime CheckInDateTime { get { return CommonUtility.GetDateFromString(this.CheckInDate ?? string.Empty); } }

        [JsonIgnore]
        public DateTime CheckOutDateTime { get { return CommonUtility.GetDateFromString(this.CheckOutDate); } }

        /// <summary>
        /// Drops the time of day by printing the short date in the current culture and parsing it
        /// back, so 14:30 on a given day becomes midnight of that day.
        /// </summary>
        [JsonIgnore]
        public DateTime CheckInShortDate { get { return Convert.ToDateTime(CheckInDateTime.ToShortDateString()); } }

        [JsonIgnore]
        public string CheckInDisplayDate
        {
            get { return CommonUtility.GetFormattedDate(CheckInDate, "dd MMM yyyy"); }
        }

        [JsonIgnore]
        public string CheckOutDisplayDate
        {
            get { return CommonUtility.GetFormattedDate(CheckOutDate, "dd MMM yyyy"); }
        }

        [JsonIgnore]
		public bool IsSelectedForCheckIn { get; set; }

		/// <summary>
		/// AutoMapper copies the same-named members. CurrentReservation members that have no
		/// matching source keep their defaults.
		/// </summary>
		public CurrentReservation ConvertToCurrentReservation()
		{
            return ReservationMapper.Map<Reservation, CurrentReservation>(this);
        }
	}
}
