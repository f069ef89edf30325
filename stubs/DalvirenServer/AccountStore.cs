// Stand-in for the app's backend: what the account area keeps besides the members' base fields
// (profile, preferences, photo, refresh tokens, devices, launch config and consent copy).
using System;
using System.Collections.Generic;
using System.Linq;
using DALVIREN.Core.Models;

namespace DalvirenServer
{
    public partial class ServerStore
    {
        public LaunchConfig LaunchConfig { get; set; } = new LaunchConfig();
        public List<Interest> Interests { get; set; } = new List<Interest>();
        public List<DeviceRegistration> Devices { get; set; } = new List<DeviceRegistration>();

        /// <summary>Refresh token -> the member and the access token it was given with.</summary>
        readonly Dictionary<string, (string MemberId, string Token)> refreshTokens = new Dictionary<string, (string, string)>();

        public string IssueRefreshToken(Member member, string token)
        {
            var refreshToken = Guid.NewGuid().ToString("N");
            refreshTokens[refreshToken] = (member.MemberId, token);
            return refreshToken;
        }

        /// <summary>The member of a refresh token, used up by this call; null when it is unknown.</summary>
        public Member UseRefreshToken(string refreshToken)
        {
            if (refreshToken == null || !refreshTokens.TryGetValue(refreshToken, out var entry))
                return null;
            refreshTokens.Remove(refreshToken);
            return MemberById(entry.MemberId);
        }

        /// <summary>Ends one sign-in: the token and the refresh tokens given with it.</summary>
        public void EndSession(string token)
        {
            if (token == null)
                return;
            RevokeToken(token);
            foreach (var refreshToken in refreshTokens.Where(r => r.Value.Token == token).Select(r => r.Key).ToList())
                refreshTokens.Remove(refreshToken);
        }

        /// <summary>Ends every sign-in of the member.</summary>
        public void EndSessions(Member member)
        {
            foreach (var token in tokens.Where(t => t.Value.MemberId == member.MemberId).Select(t => t.Key).ToList())
                RevokeToken(token);
            foreach (var refreshToken in refreshTokens.Where(r => r.Value.MemberId == member.MemberId).Select(r => r.Key).ToList())
                refreshTokens.Remove(refreshToken);
        }

        /// <summary>A member by mobile number, given as the app writes it ("code|number") or as the number alone.</summary>
        public Member MemberByMobile(string mobileNumber) =>
            string.IsNullOrEmpty(mobileNumber) ? null : Members.FirstOrDefault(m => m.MobileNumber == mobileNumber.Split('|').Last());
    }

    public partial class Member
    {
        public string DisplayName { get; set; }
        public string Dob { get; set; }
        public string Gender { get; set; }
        public string Nationality { get; set; }
        /// <summary>The dialling code of MobileNumber, e.g. "+65".</summary>
        public string MobileCode { get; set; }
        public string CompanyName { get; set; }
        public string CompanyEmailAddress { get; set; }
        public string EuResident { get; set; }
        /// <summary>Member or Representative.</summary>
        public string AccountType { get; set; } = "Member";
        public string JoinDate { get; set; }
        /// <summary>A data URI, or empty when the member has none.</summary>
        public string ProfilePhoto { get; set; } = "";
        public string TierExpiryDate { get; set; }
        public List<ExpiringPoint> ExpiringPoints { get; set; } = new List<ExpiringPoint>();
        public List<string> EventsAndActivities { get; set; } = new List<string>();
        public List<string> Offers { get; set; } = new List<string>();
        public List<string> RoomPreferences { get; set; } = new List<string>();
        public string BedType { get; set; }
        public bool Unsubscribe { get; set; }
        public bool AppNotification { get; set; }

        /// <summary>The mobile as the app shows and sends it: "code|number"; setting null keeps it.</summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Mobile
        {
            get => string.IsNullOrEmpty(MobileCode) || string.IsNullOrEmpty(MobileNumber) ? MobileNumber : MobileCode + "|" + MobileNumber;
            set
            {
                if (value == null)
                    return;
                var parts = value.Split('|');
                MobileCode = parts.Length > 1 ? parts[0] : MobileCode;
                MobileNumber = parts.Last();
            }
        }
    }

    /// <summary>What getapplaunchconfig and getmarketingconsent answer.</summary>
    public class LaunchConfig
    {
        public string AppVersion { get; set; }
        /// <summary>An app older than this is told to update.</summary>
        public string MinAppVersion { get; set; }
        public string AppTncVersion { get; set; }
        public string AppTncContent { get; set; }
        public string TncVersion { get; set; }
        public string TncUrl { get; set; }
        public TncConfig TncConfig { get; set; }
        public bool IsRWDEnabled { get; set; }
        public int StatusRetry { get; set; }
        public bool BuyPointsBlocked { get; set; }
        public bool BuyVouchersEnabled { get; set; }
        public string ConsentForLoginOrJoinAndBook { get; set; }
        public string ConsentForBookAsGuest { get; set; }
    }

    public class Interest
    {
        public string Code { get; set; }
        public string Description { get; set; }
    }

    /// <summary>A device registered for push notifications.</summary>
    public class DeviceRegistration
    {
        public string RegistrationId { get; set; }
        public string MemberId { get; set; }
        public string DeviceOs { get; set; }
        public string Provider { get; set; }
        /// <summary>login, logout, mute or unmute.</summary>
        public string NotificationStatus { get; set; }
        public string Channel { get; set; }
    }
}
