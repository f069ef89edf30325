/*
 * Keeps lists of service requests and defect requests as JSON strings in PreferenceDataHelper,
 * keyed by member and room (and, for defects, a reservation id), and turns a flat list of
 * participating properties into a nested Offers tree. The Get methods deserialize a stored list,
 * the Save methods overwrite it, and the SaveOrUpdate methods read, merge one record and write the
 * whole list back under the same key. ConvertToParticipateList builds a JSON string by hand and
 * deserializes it, with HandleDeserializationError logging and skipping member errors. One shared
 * instance is reached through GetInstance, since the constructor is private.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Output;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace DALVIREN.Core.ViewModels.RequestServiceModule
{
    public class InStayServiceManager
    {
        private static InStayServiceManager _inStayServiceManager;

        /// <summary>
        /// Creates the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static InStayServiceManager GetInstance()
        {
            if (_inStayServiceManager == null)
            {
                _inStayServiceManager = new InStayServiceManager();
            }

            return _inStayServiceManager;
        }
        #region Is-In-Stay Service
        #region new

        /// <summary>
        /// Used only as string pieces when ConvertToParticipateList assembles its JSON text.
        /// </summary>
        private string quote = "\"";
        private string comma = ",";
        private InStayServiceManager()
        {

        }
        /// <summary>
        /// Get the Requests for the memberID and RoomNumber
        /// </summary>
        /// <param name="memberId"></param>
        /// <param name="roomNo"></param>
        /// <returns></returns>
        public List<MemberServiceRequest> GetMemberServiceRequests(string memberId, string roomNo)
        {
            // The result is whatever DeserializeObject returns for the stored string, so callers
            // must allow for null, as SaveOrUpdateRequestStatus does by starting a new empty list.
            return JsonConvert.DeserializeObject<List<MemberServiceRequest>>(PreferenceDataHelper.Instance.GetStringFor(LocalStorageHelper.GetMemberRequestKey(memberId, roomNo)));
        }
        /// <summary>
        /// save the list of Reservations to store (Memory/Database)
        /// </summary>
        /// <param name="reservationStatuses"></param>
        public void SaveRequestStatuses(List<MemberServiceRequest> reservationStatuses, string memberId, string roomNo)
        {
            // Replaces the whole stored list for this member and room, so requests left out of
            // reservationStatuses are dropped from storage.
            string json = JsonConvert.SerializeObject(reservationStatuses);
            PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetMemberRequestKey(memberId, roomNo), json);
        }

        /// <summary>
        /// Save a new RegisteredService record related memberId and roomNo
        /// </summary>
        /// <param name="memberServiceRequest"></param>
        /// <param name="memberId"></param>
        /// <param name="roomNo"></param>
        public void SaveOrUpdateRequestStatus(MemberServiceRequest memberServiceRequest, string memberId, string roomNo)
        {
            var oldRequests = GetMemberServiceRequests(memberId, roomNo);
            if (oldRequests == null)
            {
                oldRequests = new List<MemberServiceRequest>();
            }

            // Matches on RequestId with Find, which returns only the first match. For an existing
            // record only RequestStatus is copied, so other changed fields on the incoming request
            // are not saved.
            var record = oldRequests.Find(x => x.RequestId == memberServiceRequest.RequestId);
            if (record != null)
            {
                record.RequestStatus = memberServiceRequest.RequestStatus;
            }
            else
            {
                oldRequests.Add(memberServiceRequest);
            }

            // Writes the full merged list back under the key it was read from, so this is a read,
            // merge and overwrite of one stored value.
            string json = JsonConvert.SerializeObject(oldRequests);
            PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetMemberRequestKey(memberId, roomNo), json);
        }

        /// <summary>
        /// Get the Requests for the memberID and RoomNumber or/ And PMSReservationId
        /// </summary>
        /// <param name="memberId"></param>
        /// <param name="roomNo"></param>
        /// <returns></returns>
        public List<MemberDefect> GetMemberDefectRequests(string memberId, string roomNo,string pmsResId)
        {
            // The key also includes pmsResId, so one member and room with different reservation
            // ids keep separate defect lists.
            return JsonConvert.DeserializeObject<List<MemberDefect>>(PreferenceDataHelper.Instance.GetStringFor(LocalStorageHelper.GetMemberDefectRequestKey(memberId, roomNo,pmsResId)));
        }
        /// <summary>
        /// save the list of Reservations to store (Memory/Database)
        /// </summary>
        /// <param name="reservationStatuses"></param>
        public void SaveDefectRequestStatuses(List<MemberDefect> reservationStatuses, string memberId, string roomNo, string pmsResId)
        {
            string json = JsonConvert.SerializeObject(reservationStatuses);
            PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetMemberDefectRequestKey(memberId, roomNo,pmsResId), json);
        }

        /// <summary>
        /// Save a new RegisteredService record related memberId and roomNo
        /// </summary>
        /// <param name="memberDefectRequest"></param>
        /// <param name="memberId"></param>
        /// <param name="roomNo"></param>
        public void SaveOrUpdateDefectRequestStatus(MemberDefect memberDefectRequest, string memberId, string roomNo,string pmsResId)
        {
            var oldRequests = GetMemberDefectRequests(memberId, roomNo,pmsResId);
            if (oldRequests == null)
            {
                oldRequests = new List<MemberDefect>();
            }

            // Defects are matched on RegisteredRequestId rather than RequestId, and as above only
            // RequestStatus is updated on a match.
            var record = oldRequests.Find(x => x.RegisteredRequestId == memberDefectRequest.RegisteredRequestId);
            if (record != null)
            {
                record.RequestStatus = memberDefectRequest.RequestStatus;
            }
            else
            {
                oldRequests.Add(memberDefectRequest);
            }

            string json = JsonConvert.SerializeObject(oldRequests);
            PreferenceDataHelper.Instance.SetStringFor(LocalStorageHelper.GetMemberDefectRequestKey(memberId, roomNo, pmsResId), json);
        }

        public Offers ConvertToParticipateList(List<ParticipatingProperty> participates)
        {
            try
            {


                var result = "{\"OfferProperties\": [";
                // Removes entries with an empty or null RegionName from the caller's own list, so
                // the caller sees them gone after this call.
                participates.RemoveAll(t => string.IsNullOrEmpty(t.RegionName));
                // Sorting before grouping makes the region groups come out in alphabetical order,
                // because GroupBy keeps first-appearance order. The same sort-then-group pattern
                // is used for countries, cities and properties.
                var regions = participates.OrderBy(t => t.RegionName).GroupBy(reservation => new { RegionName = reservation.RegionName }).ToList();

                // A single counter numbers every level, so ids are unique across the tree. For
                // example, with two regions where the first has one country with one city, the ids
                // are region 1, country 2, city 3, and the next region 4. Ids are written as
                // quoted strings.
                var regionId = 1;
                foreach (var regName in regions)
                {
                    result += "{\"region\":" + quote + regName.Key.RegionName + quote + comma + quote + "Id\":" + quote + regionId++ + quote + comma + quote + "countryList\": [";

                    var countries = regName.ToList().OrderBy(t => t.CountryName).GroupBy(reservation => new { CountryName = reservation.CountryName }).ToList();
                    foreach (var country in countries)
                    {
                        result += "{" + quote + "country" + quote + ":" + quote + country.Key.CountryName + quote + comma + quote + "Id\":" + quote + regionId++ + quote + comma + quote + "cityList\": [";

                        var cities = country.ToList().OrderBy(t => t.CityName).GroupBy(reservation => new { CityName = reservation.CityName }).ToList();

                        foreach (var city in cities)
                        {
                            result += "{" + quote + "city" + quote + ":" + quote + city.Key.CityName + quote + comma + quote + "Id\":" + quote + regionId++ + quote + comma + quote + "propertyList\": [";


                            // Ordered by PropertyName but grouped by PropertyCode, so entries
                            // sharing a code collapse into one property, named after the first
                            // entry in that group.
                            var properties = city.ToList().OrderBy(t => t.PropertyName).GroupBy(reservation => new { PropertyCode = reservation.PropertyCode }).ToList();

                            foreach (var property in properties)
                            {
                                result += "{" + quote + "propertyCode" + quote + ":" + quote + property.Key.PropertyCode + quote + comma + quote + "propertyName" + quote + ":" + quote + property.ToList()[0].PropertyName + quote + "},";
                            }
                            // Every object is written with a trailing comma, including the last
                            // one in each array, and the array is then closed.
                            result += "]},";

                        }
                        result += "]},";

                    }
                    result += "]},";
                }
                result += "]}";
                // The Error handler marks each error as handled, so a member that fails to convert
                // is skipped and deserialization carries on.
                return JsonConvert.DeserializeObject<Offers>(result, new JsonSerializerSettings
                {
                    Error = HandleDeserializationError
                });

            }
            catch (Exception ex)
            {
                // Any exception, such as a null participates list, ends in a null result rather
                // than a partial tree.
                return null;
            }
        }

        /// <summary>
        /// Logs the error message with isCacheFile set to false, then sets Handled so Json.NET
        /// continues instead of throwing.
        /// </summary>
        public void HandleDeserializationError(object sender, ErrorEventArgs errorArgs)
        {
            DALVIRENLoger.Write(errorArgs.ErrorContext.Error.Message, isCacheFile: false);
            errorArgs.ErrorContext.Handled = true;
        }
        #endregion

        #endregion
    }
}
