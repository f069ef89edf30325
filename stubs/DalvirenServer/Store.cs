// Stand-in for the app's backend: everything it keeps, in memory, seeded from Data/seed.json.
// Each area adds its own members to these partial classes (and its own keys to the seed).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace DalvirenServer
{
    public partial class ServerStore
    {
        public List<Member> Members { get; set; } = new List<Member>();
        public List<Property> Properties { get; set; } = new List<Property>();
        public List<Reservation> Reservations { get; set; } = new List<Reservation>();

        /// <summary>How long a token given at sign-in stays valid.</summary>
        [JsonIgnore]
        public TimeSpan TokenLifetime { get; set; } = TimeSpan.FromHours(1);

        readonly Dictionary<string, (string MemberId, DateTime Expires)> tokens = new Dictionary<string, (string, DateTime)>();

        public static ServerStore Load(string path) =>
            JsonConvert.DeserializeObject<ServerStore>(File.ReadAllText(path));

        public Member MemberById(string memberId) =>
            Members.FirstOrDefault(m => string.Equals(m.MemberId, memberId, StringComparison.OrdinalIgnoreCase));

        public Member MemberByEmail(string email) =>
            Members.FirstOrDefault(m => string.Equals(m.Email, email, StringComparison.OrdinalIgnoreCase));

        public Property PropertyByCode(string code) =>
            Properties.FirstOrDefault(p => string.Equals(p.PropertyCode, code, StringComparison.OrdinalIgnoreCase));

        /// <summary>Gives a new token for the member, valid for TokenLifetime.</summary>
        public string IssueToken(Member member)
        {
            var token = Guid.NewGuid().ToString("N");
            tokens[token] = (member.MemberId, DateTime.UtcNow + TokenLifetime);
            return token;
        }

        /// <summary>The member a token belongs to, or null when it is unknown or expired.</summary>
        public Member MemberByToken(string token)
        {
            if (token == null || !tokens.TryGetValue(token, out var entry) || entry.Expires < DateTime.UtcNow)
                return null;
            return MemberById(entry.MemberId);
        }

        public void RevokeToken(string token)
        {
            if (token != null)
                tokens.Remove(token);
        }

        /// <summary>Makes a token expire now (what time does to it).</summary>
        public void ExpireToken(string token)
        {
            if (tokens.TryGetValue(token, out var entry))
                tokens[token] = (entry.MemberId, DateTime.UtcNow.AddSeconds(-1));
        }

        int sequence = 1000;

        /// <summary>A new number, unique in this run, for ids the server makes.</summary>
        public int Next() => ++sequence;
    }

    public partial class Member
    {
        public string MemberId { get; set; }
        public string Email { get; set; }
        public string Password { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }
        public string MobileNumber { get; set; }
        public string CountryCode { get; set; }
        public string Tier { get; set; }
        public int Points { get; set; }
        public string Language { get; set; }
        public string Currency { get; set; }
        public bool Active { get; set; } = true;
    }

    public partial class Property
    {
        public string PropertyCode { get; set; }
        public string PropertyName { get; set; }
        public string City { get; set; }
        public string CountryCode { get; set; }
        public string Country { get; set; }
        public string Currency { get; set; }
        public string Address { get; set; }
        public string TimeZone { get; set; }
    }

    public partial class Reservation
    {
        public string ReservationId { get; set; }
        public string ConfirmationNumber { get; set; }
        public string MemberId { get; set; }
        public string PropertyCode { get; set; }
        public DateTime CheckIn { get; set; }
        public DateTime CheckOut { get; set; }
        /// <summary>upcoming, current, past or cancelled.</summary>
        public string Status { get; set; }
        public string GuestFirstName { get; set; }
        public string GuestLastName { get; set; }
        public string GuestEmail { get; set; }
        public string RoomTypeCode { get; set; }
        public string RatePlanCode { get; set; }
        public int Adults { get; set; } = 1;
        public int Children { get; set; }
        public decimal TotalAmount { get; set; }
    }
}
