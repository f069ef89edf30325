/*
 * Enums for property lists, point purchases, web pages, service requests, reservations, room
 * preferences, device registration, push providers, card tiers and voucher tabs. Several declare
 * alias members that reuse an existing value. Two such names therefore compare equal, and a switch
 * cannot list both as separate cases because C# rejects duplicate case labels.
 */
namespace DALVIREN.Core.Configurations
{
    public enum PropertyListActionSheetTypes
    {
        Sorting,
        RateDisplay
    }

    public enum PropertyListSortingOptions
    {
        /// <summary>
        /// The values are fixed explicitly from 0 to 7, and every alias below maps onto one of
        /// these numbers.
        /// </summary>
        PropertyNameAToZ = 0,
        PropertyNameZToA = 1,
        LowestRate = 2,
        HighestRate = 3,
        CityAToZ = 4,
        CityZToA = 5,
        TotalStay = 6,
        PerNight = 7,
        Property_Name_AZ = PropertyNameAToZ,
        Property_Name_ZA = PropertyNameZToA,
        Lowest_Rate = LowestRate,
        Price_Low_To_High = LowestRate,
        Highest_Rate = HighestRate,
        Price_High_To_Low = HighestRate,
        City_Name_AZ = CityAToZ,
        City_Name_ZA = CityZToA,
        Total_Stay = TotalStay,
        /// <summary>
        /// These four aliases all equal TotalStay (6), so a stored 6 matches each of them.
        /// </summary>
        PriceForStay = TotalStay,
        PriceAscending = TotalStay,
        LowestTotalStayPrice = TotalStay,
        Per_Night = PerNight,
        NightlyRates = PerNight
    }

    public enum PropertyListType
    {
        Grouped,
        Normal,
        /// <summary>
        /// This is an alias of Grouped with value 0, which is also the default of an unset
        /// PropertyListType.
        /// </summary>
        CityLatestBookingsWithSections = Grouped
    }

    public enum PurchasePointType
    {
        Default,
        Purchased,
        Gifting,
        Maintain,
        Upgrade
    }
    public enum PurchaseType
    {
        None,
        AsGift,
        ForSelf
    }

    public enum RWDPageType
    {
        DefaultPage,
        TermsNConditionPage,
        FAQPage,
        MemberBenifitPage,
        MakePayment,
        BookingPage,
        ModifyBookingPage,
        VoucherRedeemPage,
        OfferPage,
        BuyPointsFAQ,
        JPATandC,
    }

    public enum RequestServiceSubType
    {
        None,
        Quantity,
        Expandable,
        Notes,
        DateAndNotes,
        DateRange
    }

    public enum RequestServiceView
    {
        Services,
        Status
    }

    public enum ReservationSearchType
    {
        ByName,
        ByReservationNumber
    }


    public enum ReservationType
    {
        AllReservation,
        Past,
        Cancelled,
        Upcoming,
        Current,
        // A stay looked up from the member's points history by its confirmation number.
        Rci,
        // The names the app's reservation screens use.
        UpComing = Upcoming,
        STAY = Current
    }

    public enum ResponseStatus
    {
        Success,
        Failure
    }

    public enum RoomPreferenceType
    {
        BedType,
        RoomLocation,
        SmokingPreference,
        // The names of the member's preference fields.
        SelectedRoomLocation = RoomLocation,
        SelectedSmokingPreference = SmokingPreference
    }

    public enum RegisterDeviceType
    {
        login,
        logout,
        mute,
        unmute,
        // The push-notification switch: on registers the device again, off mutes it.
        JPNotificationRegister = unmute,
        JPNotificationDeRegister = mute
    }

    public enum ServiceProvider
    {
        APNS,
        FCM,
        Baidu,
        JPUSH,
        /// <summary>
        /// JPush is an alias of JPUSH, so both names are value 3.
        /// </summary>
        JPush = JPUSH
    }

    public enum UserCardType
    {
        Classic,
        Silver,
        Gold,
        Platinum,
        /// <summary>
        /// The values follow declaration order, from Classic 0 to Diamond 4.
        /// </summary>
        Diamond
    }

    public enum VoucherType
    {
        Active,
        Past,
        // No voucher tab chosen (set while redeeming).
        None
    }
}
