/*
 * Gathers string key names as compile-time constants, most of them in lower camel case. The class
 * is static and holds only constants, so it has no state and no call order. Code reads a key as
 * KEY.Name, and the compiler writes the literal into the calling code. Three keys are public and
 * reachable from other assemblies; the rest are internal to this one.
 */
using System;

namespace DALVIREN.Core.Configurations
{
    #region Key
    /// <summary>
    /// Declared static, so it cannot be instantiated or inherited, and every member is reached
    /// through the type name.
    /// </summary>
    public static class KEY
    {
        /// <summary>
        /// Public consts are copied into each using assembly at compile time. Changing PostId,
        /// CommentId or NotificationType therefore needs those assemblies rebuilt before they see
        /// the new value.
        /// </summary>
        public const string PostId = "postId";
        public const string CommentId = "commentId";
        /// <summary>
        /// Through KEY.NotificationType, and by simple name inside KEY, this means the string key,
        /// not the NotificationType enum of the same namespace, because member lookup inside the
        /// class finds the constant first.
        /// </summary>
        public const string NotificationType = "notificationType";
        /// <summary>
        /// The field name and its value differ: birthday holds "dob", so a text search for uses of
        /// this key must look for "dob".
        /// </summary>
        internal const string birthday = "dob";
        internal const string AuthorId = "authorId";
        /// <summary>
        /// Username ("username") and UserName ("userName") are separate keys whose values differ
        /// only in letter case; an ordinal string comparison treats them as different.
        /// </summary>
        internal const string Username = "username";
        internal const string TextSearch = "textSearch";
        internal const string Id = "id";
        internal const string PropertyId = "propertyId";
        internal const string RmsPropertyId = "rmsPropertyId";
        internal const string LangCode = "langCode";
        internal const string TicketStatus = "ticketStatus";
        internal const string Skip = "skip";
        internal const string Count = "count";
        internal const string Limit = "limit";
        internal const string IsUp = "isUp";
        internal const string FirstPostId = "firstPostId";
        internal const string LastPostId = "lastPostId";
        internal const string Mute = "mute";
        internal const string Content = "content";
        internal const string OwnerId = "ownerId";
        internal const string IsComment = "isComment";
        internal const string TotalOldComment = "totalOldComment";
        internal const string FirstDate = "firstDate";
        internal const string LastDate = "lastDate";
        internal const string UploadAssetSuccess = "uploadAssetSuccess";
        internal const string HasAssets = "hasAssets";
        internal const string LocalTempId = "localTempId";
        internal const string IsSelftDelete = "isSelftDelete";
        internal const string ReasonId = "reasonId";
        internal const string ReasonContent = "reasonContent";
        internal const string RationaleId = "rationaleId";
        internal const string IsGuestPost = "isGuestPost";
        internal const string IsGuestComment = "isGuestComment";
        internal const string PostDeactive = "postDeactive";
        internal const string IsRepublish = "isRepublish";
        /// <summary>
        /// HasAsset ("hasAsset") and HasAssets ("hasAssets") are separate keys whose values differ
        /// by the trailing s.
        /// </summary>
        internal const string HasAsset = "hasAsset";
        internal const string IsLoadMore = "isLoadMore";
        internal const string TotalLoadedPost = "totalLoadedPost";
        internal const string TotalLoadedComment = "totalLoadedComment";
        internal const string EncriptedId = "encriptedId";
        internal const string IsViewPrevious = "isViewPrevious";
        internal const string Type = "type";
        internal const string FirstReportDate = "firstReportDate";
        internal const string LastReportDate = "lastReportDate";
        internal const string IsPost = "isPost";
        internal const string MessageId = "messageId";
        internal const string TicketId = "ticketId";
        internal const string OnAppNotiContent = "onAppNotiContent";
        internal const string Status = "status";
        internal const string PicGuard = "picGuard";
        internal const string CheckBox = "checkBox";
        internal const string LiteResponse = "liteResponse";
        internal const string Password = "password";
        internal const string NewPassword = "newPassword";
        internal const string OldPassword = "oldPassword";
        internal const string FromDate = "fromDate";
        internal const string ToDate = "toDate";
        internal const string NumberOfGuest = "numberOfGuest";
        internal const string RoomId = "roomId";
        internal const string DestinationCurrencyCode = "destinationCurrencyCode";
        internal const string CurrencyCode = "currencyCode";
        /// <summary>
        /// CodeType ("codeType") and Codetype ("codetype") differ only in the case of one letter
        /// and are distinct keys. The field names differ the same way, so pick by the exact value
        /// needed.
        /// </summary>
        internal const string CodeType = "codeType";
        internal const string Codetype = "codetype";
        internal const string Code = "code";
        internal const string StartDate = "startDate";
        internal const string EndDate = "endDate";
        internal const string UtcUserStartDate = "utcUserStartDate";
        internal const string UtcUserEndDate = "utcUserEndDate";
        internal const string ShowPastEvent = "showPastEvent";
        /// <summary>
        /// Index, Page and PageIndex are three separate keys with their own values, not aliases of
        /// one another.
        /// </summary>
        internal const string Index = "index";
        internal const string Size = "size";
        internal const string Page = "page";
        internal const string PageIndex = "pageIndex";
        internal const string Email = "email";
        internal const string MobileNumber = "mobileNumber";
        internal const string ProviderId = "providerId";
        internal const string SocialId = "socialId";
        internal const string SocialToken = "socialToken";
        internal const string FirstName = "firstName";
        internal const string LastName = "lastName";
        internal const string UserName = "userName";
        internal const string FullName = "fullName";
        internal const string MemberId = "memberId";
        internal const string MemberIdEncryptedMB = "memberIdEncryptedMB";
        internal const string GuardUserName = "guardUserName";
        internal const string GuardFullName = "guardFullName";
        internal const string ListGuards = "listGuards";
        internal const string Assign = "assign";
        internal const string MemberEmail = "memberEmail";
        internal const string IsTokenExisted = "isTokenExisted";
        internal const string PayerId = "payerId";
        internal const string MerchantId = "merchantId";
        internal const string CreateTransactionUrlRequestDto = "createTransactionUrlRequestDto";
        internal const string OrderId = "orderId";
        internal const string ReservationDtos = "reservationDtos";
        internal const string ReservationId = "reservationId";
        internal const string ReservationIds = "reservationIds";
        /// <summary>
        /// The value is "resevationId", one letter short of ReservationId's "reservationId". The
        /// two are distinct keys, and neither stands in for the other.
        /// </summary>
        internal const string ResevationId_wrong = "resevationId";
        internal const string Token = "token";
        internal const string CprvToken = "cprvToken";
        internal const string Tk = "tk";
        internal const string Otlc = "otlc";
        internal const string TokenId = "tokenId";
        internal const string PaymentType = "paymentType";
        internal const string IsMobile = "isMobile";
        /// <summary>
        /// Authorization and TimeStamp are the only values here that begin with a capital letter,
        /// so they break the camel-case pattern the other values share; copy the value rather than
        /// deriving it from the field name.
        /// </summary>
        internal const string Authorization = "Authorization";
        internal const string TimeStamp = "TimeStamp";
        internal const string TransactionId = "transactionId";
        internal const string CreateTokenUrlRequestDto = "createTokenUrlRequestDto";
        internal const string AdditionalInformation = "additionalInformation";
        internal const string BackUrl = "backUrl";
        internal const string SuccessUrl = "successUrl";
        internal const string RequestMemberShip = "requestMemberShip";
        internal const string Hashtag = "hashtag";
        internal const string PoolId = "poolId";
        internal const string ReleaseMode = "releaseMode";
        internal const string GuestDto = "guestDto";
        internal const string GuestDtos = "guestDtos";
        /// <summary>
        /// ResId and ResIds ("resId", "resIds") are distinct from ReservationId and ReservationIds;
        /// the short and long names are not aliases.
        /// </summary>
        internal const string ResId = "resId";
        internal const string ResIds = "resIds";
        internal const string VoucherNumber = "voucherNumber";
        internal const string GuardId = "guardId";
        internal const string GuestId = "guestId";
        internal const string FromObmenex = "fromObmenex";
        internal const string AllUpcoming = "allUpcoming";
        internal const string ProceedPaymentRequestDto = "proceedPaymentRequestDto";
        /// <summary>
        /// CheckInDate/CheckOutDate ("checkInDate", "checkOutDate") and CheckinDate/CheckoutDate
        /// ("checkinDate", "checkoutDate") are two pairs that differ only in the case of the letter
        /// after Check; each value is its own key.
        /// </summary>
        internal const string CheckInDate = "checkInDate";
        internal const string CheckOutDate = "checkOutDate";
        internal const string CheckinDate = "checkinDate";
        internal const string CheckoutDate = "checkoutDate";
        internal const string IsDashboard = "isDashboard";
        internal const string ConfirmationNo = "confirmationNo";
        internal const string UserId = "userId";
        internal const string Action = "action";
        internal const string IsJoin = "isJoin";
        internal const string UserIds = "userIds";
        internal const string GuestName = "guestName";
        internal const string RegistrationFormDtoRequest = "registrationFormDtoRequest";
        internal const string NotificationId = "notificationId";
        internal const string IsGuest = "isGuest";
        internal const string ChargeAmount = "chargeAmount";
        internal const string ChargeCcy = "chargeCcy";
        internal const string RmsClientId = "rmsClientId";
        internal const string CityId = "cityId";
        internal const string VerifiedGuest = "verifiedGuest";
        internal const string DisplayCurrency = "displayCurrency";
        internal const string YourStayDto = "yourStayDto";
        /// <summary>
        /// IsFromObmenex ("isFromObmenex") and FromObmenex ("fromObmenex") are separate keys, because the "is"
        /// prefix is part of the sent name.
        /// </summary>
        internal const string IsFromObmenex = "isFromObmenex";
        internal const string IsConfirm = "isConfirm";
        internal const string UnderAgeId = "underAgeId";
        /// <summary>
        /// IsGuestApp and GuestApp, like IsGuard and GuardApp, are four distinct values; the
        /// is-prefixed and app-suffixed forms are not interchangeable.
        /// </summary>
        internal const string IsGuestApp = "isGuestApp";
        internal const string IsGuard = "isGuard";
        internal const string GuestApp = "guestApp";
        internal const string GuardApp = "guardApp";
        internal const string IsEasyCheckIn = "isEasyCheckIn";
        internal const string Currency = "currency";
        internal const string Language = "language";
        internal const string RecheckRes = "recheckRes";
        internal const string DeviceType = "deviceType";
        internal const string DeviceId = "deviceId";
        internal const string PushToken = "pushToken";
        internal const string AccessId = "accessId";
        /// <summary>
        /// Several keys come in singular and plural pairs, such as AccessId/AccessIds and
        /// KeyCredentialId/KeyCredentialIds, whose values differ only by the trailing s.
        /// </summary>
        internal const string AccessIds = "accessIds";
        internal const string VendorCode = "vendorCode";
        internal const string CreateTime = "createTime";
        internal const string RoomNumbers = "roomNumbers";
        internal const string IsModify = "isModify";
        internal const string RatePlanCode = "ratePlanCode";
        internal const string RoomNumber = "roomNumber";
        internal const string CategoryId = "categoryId";
        internal const string Title = "title";
        internal const string Description = "description";
        internal const string Doors = "doors";
        internal const string AssignedRoomNumber = "assignedRoomNumber";
        internal const string DoorAssigned = "doorAssigned";
        internal const string CheckedOut = "checkedOut";
        internal const string KeyCredentialIds = "keyCredentialIds";
        internal const string VisionlineIds = "visionlineIds";
        internal const string RemoveAll = "removeAll";
        /// <summary>
        /// MemberIdOfOther, UnderAgeMemberId, UnderId and UnderAgeId carry four different values;
        /// none is an alias of another.
        /// </summary>
        internal const string MemberIdOfOther = "memberIdOfOther";
        internal const string UnderAgeMemberId = "underAgeMemberId";
        internal const string UnderId = "underId";
        internal const string IsKiosk = "isKiosk";
        internal const string ExcludeProfile = "excludeProfile";
        internal const string KeyCredentialId = "keyCredentialId";
        internal const string RemoveReason = "removeReason";
        internal const string Block = "block";
        internal const string Dto = "dto";
        internal const string AssignToMe = "assignToMe";
        internal const string Tab = "tab";
        internal const string Time = "time";
        /// <summary>
        /// The value is all lower case ("timezone"), not "timeZone" as the field name suggests.
        /// </summary>
        internal const string TimeZone = "timezone";
        internal const string LastViewMomment = "lastViewMomment";
        internal const string Message = "message";
        /// <summary>
        /// Member order carries no meaning: each constant stands alone, so new keys may go anywhere
        /// in the class.
        /// </summary>
        internal const string CacheKey = "cacheKey";
    }
    #endregion
}
