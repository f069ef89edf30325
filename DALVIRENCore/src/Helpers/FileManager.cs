/*
 * Reads JSON files embedded as resources in this assembly and deserializes them into model objects
 * with Json.NET. A single shared instance is created on the first GetInstance call, and its
 * constructor loads the property configuration list into PropertyInformations. Most loaders read
 * their resource again on every call and return a new object, sometimes unwrapping a list from a
 * wrapper type. LoadProperties differs: it keeps its list in Properties after the first read that
 * yields items. GetDummyReservations alone installs an error handler that logs and skips bad
 * values instead of throwing.
 */
using DALVIREN.Core.Models;
using DALVIREN.Core.Configurations;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using DALVIREN.Core.Models.Output;
using AutoMapper;

namespace DALVIREN.Core.Helpers
{
    public class FileManager
    {
        public const string PropertyConfigFileName = "PropertyConfigurations.json";
        /// <summary>
        /// Holds the single instance. The constructor has no access modifier, so it is private and
        /// GetInstance is the only way to create one.
        /// </summary>
        static FileManager _fileManager = null;
        /// <summary>
        /// Filled by the constructor from PropertyConfigurations.json. It changes only if
        /// LoadPropertyConfigJson runs again or a caller assigns it.
        /// </summary>
        public List<PropertyInformation> PropertyInformations { get; set; }

        /// <summary>
        /// Cache for LoadProperties; a null or empty value makes the next call read the resource.
        /// </summary>
        public List<Property> Properties { get; set; }

        /// <summary>
        /// Creates the instance lazily. Because the constructor reads the configuration resource,
        /// the first call also pays for that read.
        /// </summary>
        public static FileManager GetInstance()
        {
            if (_fileManager == null)
            {
                _fileManager = new FileManager();
            }
            return _fileManager;
        }

        FileManager()
        {
            // Runs during construction, so PropertyInformations is already filled when GetInstance
            // first returns.
            LoadPropertyConfigJson();
        }

        /// <summary>
        /// Returns the contents of RoomServices.json as a Questions object, reading and parsing the
        /// resource anew on each call.
        /// </summary>
        public Questions LoadQuestions()
        {

            string json;
            var assembly = typeof(FileManager).GetTypeInfo().Assembly;
            // The nested usings dispose the reader first and then the stream.
            using (var stream = assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.RoomServices.json"))
            using (var reader = new StreamReader(stream))
            {
                json = reader.ReadToEnd();
                var res = Newtonsoft.Json.JsonConvert.DeserializeObject<Questions>(json);
                reader.Close();
                return res; ;
            }
        }
        /// <summary>
        /// Each call builds a fresh DALVIRENFeedMessage from the embedded media messages file.
        /// Changes a caller makes to one result are therefore not seen by later calls.
        /// </summary>
        public DALVIRENFeedMessage LoadMessageFeed()
        {
            string json;

            var assembly = typeof(FileManager).GetTypeInfo().Assembly;
            using (var stream = assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.DALVIRENMediaMessages.json"))
            using (var reader = new StreamReader(stream))
            {
                json = reader.ReadToEnd();
                var res = Newtonsoft.Json.JsonConvert.DeserializeObject<DALVIRENFeedMessage>(json);
                reader.Close();
                return res;
            }
        }

        /// <summary>
        /// Uses the same pattern for message comments: nothing is cached, and each call returns a
        /// new object.
        /// </summary>
        public DALVIRENFeedComments LoadMessageComments()
        {
            string json;

            var assembly = typeof(FileManager).GetTypeInfo().Assembly;
            using (var stream = assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.DALVIRENMediaMessageComments.json"))
            using (var reader = new StreamReader(stream))
            {
                json = reader.ReadToEnd();
                var res = Newtonsoft.Json.JsonConvert.DeserializeObject<DALVIRENFeedComments>(json);
                reader.Close();
                return res;
            }
        }

        /// <summary>
        /// Reads DalvirenMessageJoiners.json into a new EnMessageJoiners on each call.
        /// </summary>
        public EnMessageJoiners LoadMessageJoiners()
        {
            string json;

            var assembly = typeof(FileManager).GetTypeInfo().Assembly;
            using (var stream = assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.DalvirenMessageJoiners.json"))
            using (var reader = new StreamReader(stream))
            {
                json = reader.ReadToEnd();
                var res = Newtonsoft.Json.JsonConvert.DeserializeObject<EnMessageJoiners>(json);
                reader.Close();
                return res;
            }
        }

        /// <summary>
        /// Report reasons come from ReportComment.json. The whole output object is returned, not a
        /// list taken from inside it.
        /// </summary>
        public ReportReasonOutPut LoadReportReasons()
        {
            string json;
            var assembly = typeof(FileManager).GetTypeInfo().Assembly;
            using (var stream = assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.ReportComment.json"))
            using (var reader = new StreamReader(stream))
            {
                json = reader.ReadToEnd();
                var res = Newtonsoft.Json.JsonConvert.DeserializeObject<ReportReasonOutPut>(json);
                reader.Close();
                return res;
            }
        }

        /// <summary>
        /// Public, so it can be called again to re-read the configuration. Each call replaces
        /// PropertyInformations with a newly built list.
        /// </summary>
        public void LoadPropertyConfigJson()
        {
            var assembly = typeof(FileManager).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.PropertyConfigurations.json");
            string text = "";
            using (var reader = new System.IO.StreamReader(stream))
            {
                text = reader.ReadToEnd();
                PropertyInformations = JsonConvert.DeserializeObject<List<PropertyInformation>>(text);
                reader.Close();
            }
        }

        /// <summary>
        /// Returns the same configuration resource as raw text, without parsing it or updating
        /// PropertyInformations.
        /// </summary>
        public string GetPropertyConfigJson()
        {
            string jsonText;
            using (var reader = new StreamReader(typeof(FileManager).GetTypeInfo().Assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.PropertyConfigurations.json")))
            {
                jsonText = reader.ReadToEnd();
                reader.Close();
            }
            return jsonText;
        }


        /// <summary>
        /// Deserializes DalvirenOfferData.json straight into a list; nothing is kept between calls.
        /// </summary>
        public List<DalvirenOffer> GetCacheOffers()
        {
            using (var reader = new StreamReader(typeof(FileManager).GetTypeInfo().Assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.DalvirenOfferData.json")))
            {
                var json = reader.ReadToEnd();
                var result = JsonConvert.DeserializeObject<List<DalvirenOffer>>(json);
                reader.Close();
                return result;
            }
        }

        /// <summary>
        /// The file's root deserializes as a Participate object, and only its
        /// ParticipatingProperties list is returned.
        /// </summary>
        public List<ParticipatingProperty> LoadParticipates()
        {
            string json;
            var assembly = typeof(FileManager).GetTypeInfo().Assembly;
            using (var stream = assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.Participates.json"))
            using (var reader = new StreamReader(stream))
            {
                json = reader.ReadToEnd();
                var res = JsonConvert.DeserializeObject<Participate>(json);
                reader.Close();
                return res.ParticipatingProperties;

            }
        }

        /// <summary>
        /// The first call that finds Properties null or empty reads propertylist-v1.json and stores
        /// the list. Later calls return that same list instance, so changes a caller makes to it
        /// persist. If the file yields an empty list, every call reads the file again.
        /// </summary>
        public List<Property> LoadProperties()
        {
            if (Properties != null && Properties.Count > 0)
            {
                return Properties;
            }
            var assembly = typeof(FileManager).GetTypeInfo().Assembly;
            Stream stream = assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.propertylist-v1.json");
            string text = "";
            using (var reader = new System.IO.StreamReader(stream))
            {
                text = reader.ReadToEnd();
                Properties = JsonConvert.DeserializeObject<List<Property>>(text);
                reader.Close();
            }
            return Properties;

        }
        /// <summary>
        /// Upcoming and Current share one file, so both return the same reservations. Cancelled and
        /// Past each have their own file.
        /// </summary>
        public List<Reservation> GetDummyReservations(ReservationType aReservationType)
        {
            var assembly = typeof(FileManager).GetTypeInfo().Assembly;

            string fileName = "";
            switch (aReservationType)
            {
                case ReservationType.Upcoming:
                case ReservationType.Current:
                    fileName = "DALVIREN.Core.Configurations.UpcomingReservations.json";
                    break;
                case ReservationType.Cancelled:
                    fileName = "DALVIREN.Core.Configurations.CancelledReservations.json";
                    break;
                case ReservationType.Past:
                    fileName = "DALVIREN.Core.Configurations.PastReservations.json";
                    break;
            }
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(fileName)))
            {
                var settings = new JsonSerializerSettings();
                // With this handler, a value that fails to convert is logged and skipped, and
                // deserialization continues with the rest of the data.
                settings.Error = HandleDeserializationError;

                var res = JsonConvert.DeserializeObject<ReservationResponse>(reader.ReadToEnd(), settings);
                // Only the ReservationList inside the response wrapper is returned.
                return res.ReservationList;
            }
        }

        /// <summary>
        /// The message is written to the log first. Setting Handled to true then tells Json.NET to
        /// treat the error as dealt with and carry on.
        /// </summary>
        public void HandleDeserializationError(object sender, Newtonsoft.Json.Serialization.ErrorEventArgs errorArgs)
        {
            var currentError = errorArgs.ErrorContext.Error.Message;
            DALVIRENLoger.Write(currentError);
            errorArgs.ErrorContext.Handled = true;
        }
        /// <summary>
        /// Reads the registration form definition anew on each call; nothing is cached.
        /// </summary>
        public RegistrationForm GetRegisterForm()
        {
            using (var reader = new StreamReader(typeof(FileManager).GetTypeInfo().Assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.RegistrationForm.json")))
            {
                var json = reader.ReadToEnd();
                var result = JsonConvert.DeserializeObject<RegistrationForm>(json);
                reader.Close();
                return result;
            }
        }

        /// <summary>
        /// Reads ReservationCharges.json into a new ReservationChargesOutput on each call.
        /// </summary>
        public ReservationChargesOutput GetRegistrationCharges()
        {
            using (var reader = new StreamReader(typeof(FileManager).GetTypeInfo().Assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.ReservationCharges.json")))
            {
                var json = reader.ReadToEnd();
                var result = JsonConvert.DeserializeObject<ReservationChargesOutput>(json);
                reader.Close();
                return result;
            }
        }
        /// <summary>
        /// Unwraps the ProperyEvents list from its EventsOutput wrapper and discards the wrapper.
        /// </summary>
        public List<PropertyEvent> GetPropertyEvents()
        {
            using (var reader = new StreamReader(typeof(FileManager).GetTypeInfo().Assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.PropertyEvents.json")))
            {
                string json = reader.ReadToEnd();
                EventsOutput eventOutput = JsonConvert.DeserializeObject<EventsOutput>(json);
                reader.Close();
                return eventOutput.ProperyEvents;
            }
        }

        /// <summary>
        /// Reads the payment URL settings from PaymentUrl.json on each call.
        /// </summary>
        public PaymentUrlOutput GetPaymentUrl()
        {

            using (var reader = new StreamReader(typeof(FileManager).GetTypeInfo().Assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.PaymentUrl.json")))
            {
                string json = reader.ReadToEnd();
                var resultModel = JsonConvert.DeserializeObject<PaymentUrlOutput>(json);
                reader.Close();
                return resultModel;
            }
        }

        /// <summary>
        /// Unwraps MemberServiceRequests from its output wrapper, as GetPropertyEvents does for
        /// events.
        /// </summary>
        public List<MemberServiceRequest> GetMemberServiceRequests()
        {
            using (var reader = new StreamReader(typeof(FileManager).GetTypeInfo().Assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.MemberRequests.json")))
            {
                string json = reader.ReadToEnd();
                MemberServiceRequestsOutput eventOutput = JsonConvert.DeserializeObject<MemberServiceRequestsOutput>(json);
                reader.Close();
                return eventOutput.MemberServiceRequests;
            }
        }

        /// <summary>
        /// Returns the offer in OfferModel.json as one newly built object.
        /// </summary>
        public OfferModel GetCurrentOffer()
        {
            using (var reader = new StreamReader(typeof(FileManager).GetTypeInfo().Assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.OfferModel.json")))
            {
                string json = reader.ReadToEnd();
                var resultModel = JsonConvert.DeserializeObject<OfferModel>(json);
                reader.Close();
                return resultModel;
            }
        }

        /// <summary>
        /// Unwraps OfferCountryList from offerPropertList.json. Manifest resource names are matched
        /// with exact spelling and case.
        /// </summary>
        public List<OfferCountry> GetOfferProperties()
        {
            using (var reader = new StreamReader(typeof(FileManager).GetTypeInfo().Assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.offerPropertList.json")))
            {
                string json = reader.ReadToEnd();
                OfferProperties eventOutput = JsonConvert.DeserializeObject<OfferProperties>(json);
                reader.Close();
                return eventOutput.OfferCountryList;
            }
        }

        /// <summary>
        /// Unwraps ReportDefectServices from the ReportDefectOutput wrapper.
        /// </summary>
        public List<ReportDefectService> GetReportDefects()
        {
            using (var reader = new StreamReader(typeof(FileManager).GetTypeInfo().Assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.ReportDefect.json")))
            {
                string json = reader.ReadToEnd();
                var output = JsonConvert.DeserializeObject<ReportDefectOutput>(json);
                reader.Close();
                return output.ReportDefectServices;
            }
        }

        /// <summary>
        /// Unwraps MemberDefects from the MemberReportDetectOutput wrapper.
        /// </summary>
        public List<MemberDefect> GetMemberReportedDefects()
        {
            using (var reader = new StreamReader(typeof(FileManager).GetTypeInfo().Assembly.GetManifestResourceStream("DALVIREN.Core.Configurations.MemberDefects.json")))
            {
                string json = reader.ReadToEnd();
                var output = JsonConvert.DeserializeObject<MemberReportDetectOutput>(json);
                reader.Close();
                return output.MemberDefects;
            }
        }
    }
}
