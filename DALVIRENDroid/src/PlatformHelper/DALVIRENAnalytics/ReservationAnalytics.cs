/*
 * Sends reservation CTA events to Adobe Analytics. A lazily created shared instance offers an
 * upcoming-reservation tracker, and a static method tracks email-invoice clicks without needing an
 * instance.
 */
using System.Collections.Generic;
using DALVIREN.Core.Models;

namespace DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics
{
    public class ReservationAnalytics
    {
        # region Properties
        private static ReservationAnalytics instance;
        # endregion
        # region Constructor and Destructors
        public ReservationAnalytics() : base()
        {
        }
        # endregion
        # region PublicMethods
        /// <summary>
        /// Created on the first call and returned afterwards.
        /// </summary>
        public static ReservationAnalytics GetAnalyticsInstance()
        {
            if (instance == null)
            {
                instance = new ReservationAnalytics();
            }
            return instance;
        }

        public void TrackCTAUpcomingReservations(string ctaName, int ctaLocation, CurrentReservation currentReservation)
        {
            Dictionary<string, string> contextData = new Dictionary<string, string>();
            contextData.Add("app.events.genericCTAClickthrough.ctaName", ctaName);
            contextData.Add("app.property.id", currentReservation.PropertyCode ?? "");
            contextData.Add("app.property.name ", currentReservation.PropertyName ?? "");
            // The brand field is filled from BasePropertyName.
            contextData.Add("app.property.brand", currentReservation.BasePropertyName ?? "");
            contextData.Add("app.property.city", currentReservation.PropertyDetails.City ?? "");
            // The room type comes from the first apartment's ApartmentType, or is empty when the
            // list is empty. ApartmentDetails itself must be non-null.
            contextData.Add("app.property.roomType", (currentReservation.PropertyDetails.ApartmentDetails.Count > 0) ? (currentReservation.PropertyDetails.ApartmentDetails[0].ApartmentType ?? "") : "");
            contextData.Add("app.property.country", currentReservation.PropertyDetails.Country ?? "");

            AdobeAnalytics.GetInstance().TrackCustomEvent("app.events.genericCTAClickthrough", contextData, ctaLocation);
        }

        /// <summary>
        /// Tracks the CTA email invoice reservations.
        /// </summary>
        /// <param name="ctaName">Cta name.</param>
        /// <param name="ctaLocation">Cta location.</param>
        public static void TrackCTAEmailInvoiceReservations(string ctaName, int ctaLocation)
        {
            Dictionary<string, string> contextData = new Dictionary<string, string>();
            contextData.Add("app.events.genericCTAClickthrough.ctaName", ctaName);
            AdobeAnalytics.GetInstance().TrackCustomEvent("app.events.genericCTAClickthrough", contextData, ctaLocation);
        }
        # endregion
    }
}
