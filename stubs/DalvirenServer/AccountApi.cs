// Stand-in for the app's backend: the account area (the CPRV sign-in actions; ODX launch config,
// marketing consent, dashboard, profile, preferences, interests, photo, devices, deactivation).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using Microsoft.AspNetCore.Builder;
using PI = DALVIREN.Core.Models.Output.ProfileInformation;

namespace DalvirenServer
{
    public static class AccountApi
    {
        public static void Map(WebApplication app, ServerStore store)
        {
            Gateway.Cprv("login", Login);
            Gateway.Cprv("refreshToken", RefreshToken);
            Gateway.Cprv("register", Register);
            Gateway.Cprv("changePassword", ChangePassword);
            Gateway.Cprv("forgotPassword", ForgotPassword);
            Gateway.Cprv("checkUserExist", CheckUserExist);
            Gateway.Cprv("logout", Logout);

            Gateway.Odx("getapplaunchconfig", LaunchConfig);
            Gateway.Odx("getmarketingconsent", MarketingConsent);
            Gateway.Odx("getmemberdashboard", Dashboard);
            Gateway.Odx("getmemberprofile", MemberProfile);
            Gateway.Odx("getmemberpreferences", MemberPreferences);
            Gateway.Odx("updatememberpreferences", UpdatePreferences);
            Gateway.Odx("updatememberprofile", UpdateProfile);
            Gateway.Odx("uploadmemberphoto", UploadPhoto);
            Gateway.Odx("getlistofinterests", Interests);
            Gateway.Odx("registerdevice", RegisterDevice);
            Gateway.Odx("deactivatememberaccount", Deactivate);
        }

        static ApiError Unauthorized(string code, string message) =>
            new ApiError(HttpStatusCode.Unauthorized, new { errorCode = code, errorMessage = message });

        static object Success(string messageId = null) => new { messageId, status = "success" };

        #region CPRV gateway

        static object Login(Call call)
        {
            var input = call.As<LoginInput>();
            var member = call.Store.MemberByEmail(input.email);
            if (member == null || member.Password != input.password)
                throw ApiError.Bad("1500", "Invalid email or password");
            if (!member.Active)
                throw ApiError.Bad("1506", "Account deactivated");
            return SignIn(call.Store, member);
        }

        static object RefreshToken(Call call)
        {
            var input = call.As<RefreshTokenInputModel>();
            var member = call.Store.UseRefreshToken(input.refreshToken);
            if (member == null || !member.Active)
                throw Unauthorized("1502", "Invalid refresh token");
            return SignIn(call.Store, member);
        }

        static UserInfo SignIn(ServerStore store, Member member)
        {
            var token = store.IssueToken(member);
            return new UserInfo
            {
                token = token,
                refreshToken = store.IssueRefreshToken(member, token),
                tokenExpiry = (DateTime.Now + store.TokenLifetime).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture),
                profile = new UserProfile
                {
                    memberId = member.MemberId,
                    email = member.Email,
                    salutation = member.Title,
                    firstName = member.FirstName,
                    lastName = member.LastName,
                    displayName = member.DisplayName,
                    dob = member.Dob,
                    genderCode = member.Gender,
                    nationality = member.Nationality,
                    countryOfResidence = member.CountryCode,
                    mobileNumber = member.Mobile,
                    contactNumber = member.Mobile,
                    companyName = member.CompanyName,
                    companyEmailAddress = member.CompanyEmailAddress,
                    accountType = member.AccountType,
                    joinDate = member.JoinDate,
                    euResident = member.EuResident,
                }
            };
        }

        static object Register(Call call)
        {
            var input = call.As<RegisterInput>();
            if (string.IsNullOrEmpty(input.email) || string.IsNullOrEmpty(input.password))
                throw ApiError.Bad("1400", "Email and password are required");
            if (call.Store.MemberByEmail(input.email) != null)
                throw ApiError.Bad("1501", "A member with this email already exists");
            var member = new Member
            {
                MemberId = (100000 + call.Store.Next()).ToString(),
                Email = input.email,
                Password = input.password,
                Title = input.salutation,
                FirstName = input.firstName,
                LastName = input.lastName,
                DisplayName = input.displayName,
                Dob = input.dob,
                CountryCode = input.countryOfResidence,
                Nationality = input.nationality,
                CompanyName = input.companyName,
                CompanyEmailAddress = input.companyEmailAddress,
                EuResident = input.euResident,
                AccountType = input.registrationType ?? "Member",
                JoinDate = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                TierExpiryDate = $"{DateTime.Today.Year + 1}-12-31",
                Tier = CultureInfo.InvariantCulture.TextInfo.ToTitleCase(call.Store.TierLevels.OrderBy(t => t.Threshold).FirstOrDefault()?.TierCode ?? "classic"),
                Language = "EN",
                Currency = "SGD",
                Offers = input.offers ?? new List<string>(),
                Mobile = input.mobileNumber ?? input.contactNumber,
            };
            call.Store.Members.Add(member);
            return new { memberId = member.MemberId, status = "success" };
        }

        static object ChangePassword(Call call)
        {
            var input = call.As<ChangePassInput>();
            var member = call.Store.MemberByToken(input.token);
            if (member == null || !string.Equals(member.Email, input.email, StringComparison.OrdinalIgnoreCase))
                throw Unauthorized("1502", "Invalid token");
            if (member.Password != input.oldPassword)
                throw ApiError.Bad("1500", "The old password is wrong");
            if (string.IsNullOrEmpty(input.newPassword))
                throw ApiError.Bad("1400", "A new password is required");
            member.Password = input.newPassword;
            return Success();
        }

        static object ForgotPassword(Call call)
        {
            if (call.Store.MemberByEmail(call.Str("email")) == null)
                throw ApiError.Bad("1404", "No member with this email");
            return Success();
        }

        static object CheckUserExist(Call call)
        {
            var email = call.Str("email");
            var member = email != null ? call.Store.MemberByEmail(email) : call.Store.MemberByMobile(call.Str("mobileNumber"));
            return new UserExistenceOutput { exist = member != null, activated = member?.Active ?? false, memberId = member?.MemberId };
        }

        static object Logout(Call call)
        {
            call.Store.EndSession(call.As<LogoutInput>().token);
            return Success();
        }

        #endregion

        #region ODX

        static object LaunchConfig(Call call)
        {
            var input = call.As<AppConfigInput>();
            var config = call.Store.LaunchConfig;
            return new AppConfigOutput
            {
                messageId = input.messageId,
                appOS = input.appOS,
                Language = input.language,
                appVersion = config.AppVersion,
                forceUpdateApp = IsOlder(input.appVersion, config.MinAppVersion),
                appTncVersion = config.AppTncVersion,
                appTncContent = config.AppTncContent,
                tncVersion = config.TncVersion,
                tncURL = config.TncUrl,
                TncConfig = config.TncConfig,
                IsRWDEnabled = config.IsRWDEnabled,
                StatusRetry = config.StatusRetry,
                IsBuyPointsBlocked = config.BuyPointsBlocked,
                IsBuyVouchersBlocked = config.BuyVouchersEnabled,
            };
        }

        static bool IsOlder(string version, string minimum) =>
            double.TryParse(version, NumberStyles.Float, CultureInfo.InvariantCulture, out var current)
            && double.TryParse(minimum, NumberStyles.Float, CultureInfo.InvariantCulture, out var least)
            && current < least;

        static object MarketingConsent(Call call)
        {
            var input = call.As<MarketingConsentRequest>();
            var config = call.Store.LaunchConfig;
            return new MarketingConsentResponse
            {
                MessageId = input.MessageId,
                MemberId = input.MemberId,
                Content = new MarketingConsentContent
                {
                    MarketingConsentForLoginOrJoinAndBookCase = config.ConsentForLoginOrJoinAndBook,
                    MarketingConsentForBookAsGuestCase = config.ConsentForBookAsGuest,
                }
            };
        }

        /// <summary>
        /// Tier progress counts points against the tier thresholds; the amounts are what the points
        /// still missing cost, in the member's currency.
        /// </summary>
        static object Dashboard(Call call)
        {
            var member = call.RequireMember();
            var store = call.Store;
            // The amounts are in the member's own currency, the one the answer's preference names
            // and the app labels them with (at sign-in the app asks in its default currency).
            var currency = member.Currency ?? call.Str("currency");
            var levels = store.TierLevels.OrderBy(t => t.Threshold).ToList();
            var index = levels.FindIndex(t => string.Equals(t.TierCode, member.Tier, StringComparison.OrdinalIgnoreCase));
            var current = index >= 0 ? levels[index] : new TierLevel();
            var next = index >= 0 && index + 1 < levels.Count ? levels[index + 1] : current;
            Func<TierLevel, double> cost = t => Math.Round(Math.Max(t.Threshold - member.Points, 0) * t.PricePerPoint * store.SgdRate(currency), 2);
            return new MemberDashboardOutput
            {
                messageId = call.Str("messageId"),
                memberDashboard = new MemberDashboard
                {
                    ProfilePicture = member.ProfilePhoto,
                    memberPointsandTier = new List<MemberPointsandTier>
                    {
                        new MemberPointsandTier
                        {
                            tierCode = member.Tier,
                            points = member.Points,
                            tierExpiryDate = member.TierExpiryDate,
                            currentSpend = member.Points,
                            beginAmount = current.Threshold,
                            spendToNextTier = next.Threshold,
                            nextTierAmount = cost(next),
                            MaintainTierAmount = cost(current),
                            percentageCompletion = next.Threshold > 0 ? Math.Min(100, member.Points * 100.0 / next.Threshold) : 100,
                        }
                    },
                    expiringPoints = member.ExpiringPoints,
                    card = new List<Card>(),
                    preference = new List<Preference> { PreferenceOf(member) },
                    voucher = new List<object>(),
                    PurchasePointDetail = PurchasedPoints(member),
                    IsRWDEnabled = store.LaunchConfig.IsRWDEnabled,
                }
            };
        }

        static PurchasedPoint PurchasedPoints(Member member)
        {
            var balance = member.PointsPurchases.Where(p => p.PointsType == "pointspurchase").Sum(p => p.Points);
            return new PurchasedPoint { PointsPurchasedBalance = balance, DisplayStatus = balance > 0 };
        }

        static Preference PreferenceOf(Member member) => new Preference
        {
            language = member.Language,
            currency = member.Currency,
            eventsAndActivities = member.EventsAndActivities,
            offers = member.Offers,
            RoomPrefernces = member.RoomPreferences,
            BedType = member.BedType,
            unsubscribe = member.Unsubscribe,
            AppNotification = member.AppNotification,
        };

        static object MemberPreferences(Call call)
        {
            var member = call.RequireMember();
            return new AccountPreference { messageId = call.Str("messageId"), memberId = member.MemberId, preference = new List<Preference> { PreferenceOf(member) } };
        }

        static object MemberProfile(Call call)
        {
            var member = call.RequireMember();
            return new PI.ProfileInfo
            {
                Profile = new PI.Profile
                {
                    MessageId = call.Str("messageId"),
                    Personal = new PI.Personal
                    {
                        MemberId = member.MemberId,
                        Salutation = member.Title,
                        FirstName = member.FirstName,
                        LastName = member.LastName,
                        Dob = member.Dob,
                        Gender = member.Gender,
                        Nationality = member.Nationality,
                        JoinDate = member.JoinDate,
                        AccountType = member.AccountType,
                    },
                    ContactDetails = new PI.ContactDetails
                    {
                        Email = member.Email,
                        MobileNumber = member.Mobile,
                        ContactNumber = member.Mobile,
                        CountryOfResidence = member.CountryCode,
                    },
                    CompanyDetails = new PI.CompanyDetails { CompanyName = member.CompanyName, CompanyEmailAddress = member.CompanyEmailAddress },
                }
            };
        }

        /// <summary>The app sends the whole preference; a field it leaves null stays as it was.</summary>
        static object UpdatePreferences(Call call)
        {
            var member = call.RequireMember();
            var input = call.As<UpdateAccountPreferenceInput>();
            member.Language = input.language ?? member.Language;
            member.Currency = input.currencyCode ?? member.Currency;
            member.EventsAndActivities = input.eventsAndActivities?.ToList() ?? member.EventsAndActivities;
            member.Offers = input.offers?.ToList() ?? member.Offers;
            member.RoomPreferences = input.roomPreferences ?? member.RoomPreferences;
            member.BedType = input.bedType ?? member.BedType;
            member.Unsubscribe = input.unsubscribe;
            member.AppNotification = input.appNotification;
            return Success(input.messageId);
        }

        /// <summary>Each screen sends its own fields; the others come as null and stay as they were.</summary>
        static object UpdateProfile(Call call)
        {
            var member = call.RequireMember();
            var input = call.As<AccountDetailsIntput>();
            member.DisplayName = input.displayName ?? member.DisplayName;
            member.Title = input.salutation ?? member.Title;
            member.FirstName = input.firstName ?? member.FirstName;
            member.LastName = input.lastName ?? member.LastName;
            member.Dob = input.dateOfBirth ?? member.Dob;
            member.Mobile = input.mobileNumber;
            member.CompanyName = input.companyName ?? member.CompanyName;
            member.CompanyEmailAddress = input.companyEmailAddress ?? member.CompanyEmailAddress;
            member.CountryCode = input.countryOfResidence ?? member.CountryCode;
            member.Nationality = input.nationality ?? member.Nationality;
            member.EuResident = input.euResident ?? member.EuResident;
            return Success(input.messageId);
        }

        /// <summary>A data URI with nothing after the comma removes the photo.</summary>
        static object UploadPhoto(Call call)
        {
            var member = call.RequireMember();
            var image = call.As<UploadProfielmageInput>().base64Image ?? "";
            member.ProfilePhoto = image.Substring(image.IndexOf(',') + 1).Length == 0 ? "" : image;
            return Success(call.Str("messageId"));
        }

        static object Interests(Call call)
        {
            var member = call.RequireMember();
            return new InterestPreferenceResponse
            {
                MessageId = call.Str("messageId"),
                MemberId = member.MemberId,
                LstInterestPreferences = call.Store.Interests.Select(i => new InterestPreference(i.Description, false) { Code = i.Code }).ToList(),
            };
        }

        /// <summary>Signed in or not (a device is also registered at sign-out), keyed by its push token.</summary>
        static object RegisterDevice(Call call)
        {
            var input = call.As<RegisterDeviceInput>();
            var device = call.Store.Devices.FirstOrDefault(d => d.RegistrationId == input.RegistrationId);
            if (device == null)
                call.Store.Devices.Add(device = new DeviceRegistration { RegistrationId = input.RegistrationId });
            device.MemberId = call.Member?.MemberId ?? input.MemberId;
            device.DeviceOs = input.DeviceOs;
            device.Provider = input.Provider;
            device.NotificationStatus = input.NotificationStatus;
            device.Channel = input.Channel;
            return Success(input.MessageId);
        }

        static object Deactivate(Call call)
        {
            var member = call.RequireMember();
            member.Active = false;
            call.Store.EndSessions(member);
            return Success(call.Str("messageId"));
        }

        #endregion
    }
}
