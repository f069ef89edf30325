namespace DALVIREN.Core.Configurations
{
    /// <summary>
    /// Members without explicit values are numbered by position from 0. Inserting or reordering
    /// shifts every later value, and Newtonsoft.Json writes enums as those numbers by default.
    /// </summary>
    public enum AccountActivitySortCategory
    {
        ViewAll,
        Earned,
        Redeemed
    }
    public enum AccountActivityVoucherType
    {
        VoucherPurchase,
        VoucherGifting
    }

    /// <summary>
    /// Default is last (value 14), so default(AccountCategory) is DALVIRENPoints, not Default.
    /// </summary>
    public enum AccountCategory
    {
        DALVIRENPoints,
        TierExpiry,
        BuyPoints,
        BuyVouchers,
        AccountActivity,
        Notification,
        Voucher,
        AccountDetail,
        Preference,
        PaymentMethod,
        GeneralFeedback,
        ContactUs,
        FAQs,
        ChinaPIPL,
        Default
    }

    public enum AccountType
    {
        Member,
        Representative
    }

    public enum AddOnsPricingType
    {
        PerStay,
        PerNight,
        PerPersonPerNight,
        PerPersonPerStay,
        PerPerson,
        FlatFee,
        OneTimePerBooking = PerStay,
        OneItemPerBooking = FlatFee
    }

    /// <summary>
    /// Explicit values stay the same if members are reordered, so new members need new numbers.
    /// </summary>
    public enum BVSearchCategory
    {
        Country = 0,
        Property = 1,
        City = 2,
        VoucherName = 3
    }

    /// <summary>
    /// none is 0, so an unset EuResident reads as none rather than yes or no.
    /// </summary>
    public enum EuResident
    {
        none,
        yes,
        no
    }

    public enum FeedType
    {
        AllPost,
        MyActivity,
        Comment,
        // The names the social wall tabs use.
        AllPosts = AllPost,
        OtherPosts = AllPost,
        ActivityForYou = MyActivity
    }

    public enum FilterCategories
    {
        Brands = 0,
        PropertyType = 1,
        Facilities = 2,
        City = 3,
        RateType = 4,
        RoomType = 5,
        RoomSize = 6
    }
    public enum GuestAction
    {
        Add,
        Remove
    }

    /// <summary>
    /// GuestLogin is 0, so an unset LoginType reads as a guest login.
    /// </summary>
    public enum LoginType
    {
        GuestLogin = 0,
        RegisteredUser = 1,
        // The names the booking and buy journeys use for a member who is not signed in.
        Guest = GuestLogin,
        Others = GuestLogin,
        PreRegisteredUser = GuestLogin,
        UnRegisteredUser = GuestLogin,
        // The names the buy screens use for a guest and for a signed-in member.
        NoLogin = GuestLogin,
        NonLogged = GuestLogin,
        NonLoggedIn = GuestLogin,
        None = GuestLogin,
        Member = RegisteredUser,
        MemberLogin = RegisteredUser,
        SocialLogin = RegisteredUser,
        // The names the booking screens use for a guest and for a signed-in member.
        Anonymous = GuestLogin,
        GUEST = GuestLogin,
        GuestUser = GuestLogin,
        NotLogin = GuestLogin,
        MemberUser = RegisteredUser,
        LoginState = RegisteredUser,
        // Sign-in kinds the booking screens tell apart only for their padding.
        DALVIREN = 2,
        Facebook = 3,
        Online = 4,
        QuickBookNativeBooking = 5,
        RGG = 6,
        SingleSignOn = 7
    }

    public enum MediaChoice
    {
        Camera,
        Photos,
        RemovePhoto
    }

    public enum MobileKeyLogState
    {
        AppLaunch,
        AppClosed,
        AppBackground,
        AppForeground,
        AppLogin,
        AppLogout,
        EnteredMobileKeyPage,
        EnteredMobileKeySettingsPage,
        EnteredKeyListingPage,
        GetEndPoint,
        GetEndPointAPI,
        RegisterEndPoint,
        IssueMobileKey,
        ReadyForUnlock,
        StartUnlocking,
        UnlockingResultReceived,
        UnlockSuccess,
        UnlockFailed,
        UnlockingTimeOut,
        RemoveMobileKeyAPI,
        RemoveMobileKeyCache,
        ClearAll,
        SynchroniseAll,
        RemovingInvalidKeys,
        MobileKeyStatus,
        InitOpenCommand,
        InitOpenCommandCallFailed,
        RespondOpenCommandPayload,
        RespondOpenCommandCallOpenSuccess,
        RespondOpenCommandCallFailed,
        ApiSetupEndPointSuccess,
        EndPointResponseCarrierAssigned,
        UpdateEndPointSuccess,
        UpdateEndPointFailed,
        Retry_on_Set_timer,
        OnStopMobileKey,
        // The names the key screens use when they log that a page was shown or left.
        UnlockingFragment = EnteredMobileKeyPage,
        MOBILEKEY_APPWENTINTOSETTINGS = EnteredMobileKeySettingsPage,
        SafflockKeySettingsPageLoaded = EnteredMobileKeySettingsPage,
        KeyCount = EnteredKeyListingPage,
        Key_Count_Screen = EnteredKeyListingPage,
        ViewClose = OnStopMobileKey
    }

    public enum MobileKeyState
    {
        Unlocking,
        Retry,
        Request,
        Load,
        Unlocked,
        RequestDisabled,
        KeyReceived,
        Synchronise
    }

    public enum NativeBookingCartAction
    {
        Get = 0,
        Add = 1,
        Delete = 2,
        ShoppingCartOp = Get,
        REMOVE = Delete,
        Remove = Delete,
        RemoveAll = Delete,
        ClearCartItems = Delete
    }

    /// <summary>
    /// None is -1, so default(NativeBookingCodeType) is Corporate, not None. None has to be
    /// assigned explicitly.
    /// </summary>
    public enum NativeBookingCodeType
    {
        None = -1,
        Corporate = 0,
        Promotion = 1,
        TravelAgent = 2,
        Staff = 3,
        Voucher = 4,
        Null = None,
        none = None,
        Empty = None,
        CorporateCode = Corporate,
        CDP = Corporate,
        PromotionalCode = Promotion,
        Promo = Promotion,
        FFP = Promotion,
        VoucherCode = Voucher
    }

    public enum NativeBookingErrorScreen
    {
        None,
        ActionSheetError,
        CodeSectionError,
        SearchCriteriaCalendarError,
        GuestAndRoomsError,
        DestinationError,
        GuestError,
        RoomError,
        Search = ActionSheetError,
        NativeCodeErrorScree = CodeSectionError,
        DataAndTimeScreen = SearchCriteriaCalendarError,
        RoomsAndGuestScreen = GuestAndRoomsError,
        VoucherDestinationErrorScreen = DestinationError,
        VoucherMaxAdultsErrorScreen = GuestError,
        VoucherRoomsandNightsErrorScreen = RoomError
    }

    public enum NativeBookingJourneyType
    {
        Normal,
        BookingFromManageReservation,
        BookingFromOffers,
        BookingFromVouchers,
        // The names the offer and voucher screens use.
        Offer = BookingFromOffers,
        FromVoucher = BookingFromVouchers,
        // The names the booking screens use.
        Default = Normal,
        DirectBooking = Normal,
        ManageReservation = BookingFromManageReservation,
        ModifyBooking = BookingFromManageReservation,
        ModifyAndConfirmReservation = BookingFromManageReservation,
        ChangeDates = BookingFromManageReservation,
        UpSell = BookingFromManageReservation,
        OFFERS = BookingFromOffers,
        DealsFlow = BookingFromOffers,
        Voucher = BookingFromVouchers,
        Deeplinking,
        FlexibleVoucher,
        PreDefinedVoucher,
        PostReservation,
        PostReservationAndVoucher
    }

    public enum NativeBookingRatePlanPaymentType
    {
        Guaranteed,
        Prepaid,
        PayNow = Prepaid
    }

    public enum NativeBookingRoomErrorType
    {
        None,
        RoomNoLongerAvailable,
        RoomRateUpdated,
        Extended_Stay_Not_Available,
        Monthly_Not_Available
    }

    /// <summary>
    /// Guaranteed and Prepaid are 0 and 1, as in NativeBookingRatePlanPaymentType. The extra modes
    /// follow at 2 and 3.
    /// </summary>
    public enum NativeBookingRoomPaymentType
    {
        Guaranteed,
        Prepaid,
        CCOptional,
        FullRedeemed
    }

    public enum NativeBookingRoomRatePlanType
    {
        NP, // Normal price
        NB, // Hidden price
        NE, // Special offer
        ARB4MDSingle,
        ASP4ReturnSingle
    }

    public enum NativeBookingSearchDestination
    {
        CountryDestination,
        CityDestination,
        PropertyDestination,
        COUNTRY = CountryDestination,
        CITY = CityDestination,
        HOTEL = PropertyDestination,
        Address = PropertyDestination,
        address = PropertyDestination,
        ManageReservationSingleProperty = PropertyDestination,
        OffersSelected
    }

    /// <summary> Notification are grouped by the screen it will be directed at. </summary>
    public enum NotificationScreen
    {
        UpcomingDetails,        // Corresponds to all notifications regarding upcoming bookings directed at ViewBookingDetailsPage
        RequestService,         // Corresponds to all notifications regarding service requests directed at RequestServicePage
        ReportDefect,           // Corresponds to all notifications regarding report defect directed at ReportDefectPage
        CurrentReservation,     // Corresponds to all notifications regarding current reservations directed at CurrentReservationPage
        Broadcast,              // Corresponds to broadcasting notification
        PreArrivalProcess,      // Corresponds to all notifications regarding pre-arrival process directed at PreArrivalFlowProcessPage
        PersonalChat,           // Corresponds to personal chat notification
        SocialWall,              // Corresponds to social wall notification
        GuestSatisfactionSurvey,
        // The names the push receivers use for the same screens.
        Checkout = CurrentReservation,
        Calendar = UpcomingDetails,
        UpComingBooking = UpcomingDetails,
        ServiceRequest = RequestService,
        DefectDetails = ReportDefect,
        PreArrival = PreArrivalProcess,
        OBMENEXChat = PersonalChat,
        ObmenexLtChat = PersonalChat,
        CampaignAlert = SocialWall,
        GuestSurvey = GuestSatisfactionSurvey
    }

    /// <summary>
    /// Shares names with NotificationScreen but not numbers: RequestService is 1 there and 2 here,
    /// so casting between the two by value does not match names.
    /// </summary>
    public enum NotificationType
    {
        CheckOutAlert,
        CheckInAlert,
        RequestService,
        ReportDefect,
        Broadcast,
        PreArrivalProcess,
        PersonalChat,
        SocialWall,
        GuestSatisfactionSurvey,
        SocialWallDeletePost,
        SocialWallDeleteComment,
        SafflokRegistrationFailure,
        SafflokIssueKeyFailure,
        SafflokKeyExistSdkSuccess,
        AppliedLike,
        RemovedLike,
        // Someone liked or commented on the member's post; opens the social wall.
        DalvirenSocialLikeFeed,
        DalvirenSocialCommentFeed,
        // The names the notification list uses: CS and RWD open their web page, the others their
        // screen.
        CS = GuestSatisfactionSurvey,
        RWD = PreArrivalProcess,
        Upcoming = CheckInAlert,
        Current = CheckOutAlert,
        Defect = ReportDefect,
        Service = RequestService,
        // The names the social wall uses for the delete messages.
        PostDeleted = SocialWallDeletePost,
        AllCommentDeleted = SocialWallDeleteComment,
        // The names the local notifications (reminders and Saflok key status) use; their payload
        // Type carries the same numbers.
        ChekOutAlert = CheckOutAlert,
        PreCheckInAlert = CheckInAlert,
        PreArrivalRequest = PreArrivalProcess,
        BackgroundSaflockError = SafflokRegistrationFailure,
        BackgroundSaflockLoading = SafflokIssueKeyFailure,
        BackgroundSaflockSuccess = SafflokKeyExistSdkSuccess,
        // The names the reservation screens use: a stay about to start opens its details, a stay
        // in progress the current-stay screen.
        GetReservation = CheckInAlert,
        CurrentReservation = CheckOutAlert
    }
}
