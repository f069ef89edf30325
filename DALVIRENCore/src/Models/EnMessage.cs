/*
 * Models chat messages on a ticket, plus a reply holding a count and a list of them. Each
 * EnMessage carries its ids, author, body, creation time and type. Its helpers format the time for
 * the current language, decide which side of the conversation the message belongs to, and copy it
 * through a JSON round trip.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DALVIREN.Core.Helpers;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DALVIREN.Core.Models
{
  public class EnMessageResponse
  {
    [JsonProperty("count")] public int MessageCount { get; set; }

    [JsonProperty("items")] public List<EnMessage> Messages { get; set; }
  }

  [DataContract]
  public class EnMessage
  {
    public const string LEAVE_TICKET = "leave_ticket";
    public const string JOIN_TICKET =  "join_ticket";
    public const string CLOSED_TICKET = "close_ticket";
    
    [JsonProperty("_id")] public string Id { get; set; }

    [JsonProperty("verifyId")] public string VerifyId { get; set; }

    [JsonProperty("propertyId")] public string PropertyId { get; set; }

    [JsonProperty("ticketId")] public string TicketId { get; set; }

    [JsonProperty("userId")] public string UserId { get; set; }

    [JsonProperty("userName")] public string UserName { get; set; }

    [JsonProperty("fullName")] public string FullName { get; set; }

    [JsonProperty("body")] public string Body { get; set; }

    [JsonProperty("createdDate")] public DateTime? Time { get; set; }

    [JsonProperty("messageType")] public EnMessageType MessageType { get; set; }

    public JObject ToJObject()
    {
      return JObject.Parse(OtherExts.ToJson(this));
    }

    /// <summary>
    /// A null Time gives null. For a language other than EN, ZH or JA, the empty pattern makes
    /// DateTime use its general format for the current culture.
    /// </summary>
    public string DisplayDateTime => Time?.ToString(GetDateFormat());

    public bool IsInComingMessage()
    {
      // This is null if the current user, profile or memberId is unknown, and that case counts as
      // outgoing, so the method returns false. Ids are compared ignoring case.
      var isOutGoing = AppSingletonHelper.Current?.User?.profile?.memberId?.Equals(UserId, StringComparison.OrdinalIgnoreCase);
      return !(isOutGoing.HasValue ? isOutGoing.GetValueOrDefault() : true); 
    }         

    public bool IsMessageSending { get; set; }
    public EnMessage Clone()
    {
        // Deep copy through JSON. IsMessageSending has no attribute but is public, so it is copied
        // too.
        return JsonConvert.DeserializeObject<EnMessage>(JsonConvert.SerializeObject(this));
    }
    
    private string GetDateFormat()
    {
      switch (CopyWriteHelper.Instance().CurrentLanguage)
      {
        case "EN":
          return "dd MMMM yyyy, HH:mm";
        case "ZH":
        case "JA":
          return "yyyy'年'MM'月'dd'日', HH:mm";
        default:
          return string.Empty;
      }
    }
  }
}
