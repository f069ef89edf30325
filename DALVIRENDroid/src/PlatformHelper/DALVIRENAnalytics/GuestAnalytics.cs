/*
 * Sends guest-facing analytics events to Adobe Analytics through
 * AdobeAnalytics.GetInstance().TrackCustomEvent. Each method builds a fresh string dictionary of
 * context data, with the keys for the CTA name, promotion, service, form or property fields, and
 * passes an event key together with a location or screen id; the fixed-key methods send -1. A
 * lazily created shared instance holds two fields across calls. currency is refreshed from the
 * member dashboard preferences by TrackCTAReservations and TrackInAppServices and then reused by
 * TrackCTAForm. actionKey is chosen per call in TrackCTAForm.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics
{
    public class GuestAnalytics : IASRAnalyticsEventInteraction
    {
        # region Properties
        /// <summary>
        /// Created on the first GetAnalyticsInstance call and returned on every later call. The
        /// constructor is public, so callers can still create separate instances with their own
        /// currency and actionKey.
        /// </summary>
        private static GuestAnalytics instance = null;
        string actionKey = "";
        /// <summary>
        /// TrackCTAForm does not refresh this value itself. It reports whatever the last
        /// reservation or service call on the same instance stored, or an empty string if none has
        /// run yet.
        /// </summary>
        string currency = "";
        # endregion
        # region Constructor and Destructors
        public GuestAnalytics() : base()
        {
        }
        # endregion
        # region PublicMethods
        public static GuestAnalytics GetAnalyticsInstance()
        {
            if (instance == null)
            {
                instance = new GuestAnalytics();
            }
            return instance;
        }
        /// <summary>
        /// Tracks the generic CTA.
        /// </summary>
        /// <param name="ctaName">Cta name.</param>
        /// <param name="ctaLocation">Cta location.</param>
        public void TrackGenericCTAScreen(string ctaName, int ctaLocation)
        {
            // Only the CTA name is sent; ctaLocation goes to the tracker as the location argument.
            Dictionary<string, string> contextData = new Dictionary<string, string>();
            contextData.Add("app.events.genericCTAClickthrough.ctaName", ctaName);

            AdobeAnalytics.GetInstance().TrackCustomEvent("app.events.genericCTAClickthrough", contextData, ctaLocation);
        }

        /// <summary>
        /// Tracks the CTA offers CTA voucher.
        /// </summary>
        /// <param name="ctaName">Cta name.</param>
        /// <param name="ctaLocation">Cta location.</param>
        /// <param name="selectedOffer">Selected offer.</param>
        /// <param name="voucher">Voucher.</param> 
        public void TrackCTAOfferVoucher(string ctaName, int ctaLocation, DalvirenOffer selectedOffer = null, VoucherModal voucher = null, string index = "", string count = "")
        {

            Dictionary<string, string> contextData = new Dictionary<string, string>();
            contextData.Add("app.events.genericCTAClickthrough.ctaName", ctaName);
            // A non-null offer takes precedence and the voucher is ignored. When no offer is
            // given, voucher must be non-null because its fields are read without a null check.
            if (selectedOffer != null)
            {
                contextData.Add("app.promo.type", "Promo");
                contextData.Add("app.promo.id", selectedOffer.PromotionCode ?? "");
                contextData.Add("app.promo.name", selectedOffer.Title ?? "");
                contextData.Add("app.promo.desc", selectedOffer.SubTitle ?? "");
            }
            else
            {
                contextData.Add("app.promo.type", "Voucher");
                contextData.Add("app.promo.id", voucher.promoCode ?? "");
                contextData.Add("app.promo.name", voucher.voucherTitle ?? "");
                contextData.Add("app.promo.desc", voucher.description ?? "");
            }

            // Position is added only when both values are non-empty; for example, index "2" and
            // count "5" give "2/5".
            if (index != string.Empty && count != string.Empty)
            {
                contextData.Add("app.promo.position", index + "/" + count);
            }

            AdobeAnalytics.GetInstance().TrackCustomEvent("app.events.genericCTAClickthrough", contextData, ctaLocation);
        }

        public void TrackCTAReservations(string ctaName, int ctaLocation, CurrentReservation currentReservation)
        {
            Dictionary<string, string> contextData = new Dictionary<string, string>();
            // The currency is stored in the shared field, not in a local, so later TrackCTAForm
            // calls reuse it. If the helper or its preferences are null, the value becomes null
            // and is sent as an empty string.
            currency = PreferenceDataHelper.Instance?.GetMemberDashboardPreferences()?.currency;
            contextData.Add("app.events.genericCTAClickthrough.ctaName", ctaName);
            contextData.Add("app.property.id", currentReservation.PropertyCode ?? "");
            contextData.Add("app.property.name", currentReservation.PropertyName ?? "");
            contextData.Add("app.property.brand", currentReservation.BrandName ?? "");
            // PropertyDetails must be non-null, since City and Country are read from it without a
            // null check.
            contextData.Add("app.property.city", currentReservation.PropertyDetails.City ?? "");
            contextData.Add("app.property.roomType", currentReservation.ApartmentName ?? "");
            contextData.Add("app.property.country", currentReservation.PropertyDetails.Country ?? "");
            // The state is always sent empty.
            contextData.Add("app.property.state", "");
            contextData.Add("app.property.currency", currency ?? "");

            AdobeAnalytics.GetInstance().TrackCustomEvent("app.events.genericCTAClickthrough", contextData, ctaLocation);

        }

        /// <summary>
        /// Tracks the in app services on property hub
        /// </summary>
        /// <param name="ctaName">Cta name.</param>
        /// <param name="screenId">Screen id.</param>
        /// <param name="currentReservation">Current reservation.</param>
        /// <param name="category">Category.</param>
        /// <param name="detail">Detail.</param>
        /// <param name="detail2">Detail2.</param>
        public void TrackInAppServices(string ctaName, int screenId, CurrentReservation currentReservation, string category = "", string detail = "", string detail2 = "")
        {
            Dictionary<string, string> contextData = new Dictionary<string, string>();
            currency = PreferenceDataHelper.Instance?.GetMemberDashboardPreferences()?.currency;
            // ctaName is recorded both as the service type and as the CTA name. The optional
            // category and details default to empty strings.
            contextData.Add("app.service.type", ctaName);
            contextData.Add("app.service.category", category);
            contextData.Add("app.service.details1", detail);
            contextData.Add("app.service.details2", detail2 );
            contextData.Add("app.events.genericCTAClickthrough.ctaName", ctaName);
            contextData.Add("app.property.id", currentReservation.PropertyCode ?? "");
            contextData.Add("app.property.name", currentReservation.PropertyName ?? "");
            contextData.Add("app.property.brand", currentReservation.BrandName ?? "");
            contextData.Add("app.property.city", currentReservation.PropertyDetails.City ?? "");
            contextData.Add("app.property.roomType", currentReservation.ApartmentName ?? "");
            contextData.Add("app.property.country", currentReservation.PropertyDetails.Country ?? "");
            contextData.Add("app.property.state", "");
            contextData.Add("app.property.currency", currency ?? "");
            // Sent as "app.events.serviceUsed" with location -1, so screenId is not used.
            AdobeAnalytics.GetInstance().TrackCustomEvent("app.events.serviceUsed", contextData, -1);

        }

        /// <summary>
        /// Tracks the Form.
        /// </summary>
        /// <param name="action">Action.</param>
        /// <param name="screenId">Screen id.</param>
        /// <param name="reservation">Reservation.</param>
        public void TrackCTAForm(string action, string formType, string formName, int screenId, Reservation reservation = null, int consent = -1, string buypoints = "", string events = "", string errorField = null)
        {
            Dictionary<string, string> contextData = new Dictionary<string, string>();
            contextData.Add("app.form.formType", formType);
            contextData.Add("app.form.formName", formName);

            // Each optional field is left out at its default value: consent -1, an empty buypoints
            // string or a null errorField.
            if (consent != -1)
            {
                contextData.Add("app.form.marketingConsent", consent.ToString());
            }

            if (buypoints != string.Empty)
            {
                contextData.Add("app.purchasedPoints", buypoints);
            }

            if (errorField != null)
            {
                contextData.Add("app.form.formErrorFields", errorField);
            }
            if (reservation != null)
            {
                // ReservationPropertyDetails must be non-null. currency here comes from the shared
                // field, not from the reservation.
                contextData.Add("app.property.id", reservation.PropertyCode ?? "");
                contextData.Add("app.property.name", reservation.PropertyName ?? "");
                contextData.Add("app.property.brand", reservation.BrandName ?? "");
                contextData.Add("app.property.city", reservation.ReservationPropertyDetails.City ?? "");
                contextData.Add("app.property.roomType", reservation.ApartmentName ?? "");
                contextData.Add("app.property.country", reservation.ReservationPropertyDetails.Country ?? "");
                contextData.Add("app.property.state", "");
                contextData.Add("app.property.currency", currency ?? "");
            }

            // Each known action selects an event key and prefixes events with a fixed event tag;
            // for example, "submitted" with events "x" gives "event10:x". For any other action,
            // actionKey keeps its value from the previous call (empty on the first call) and no
            // "&&events" entry is added.
            if (action == "loaded")
            {
                actionKey = "app.events.formLoad";

                contextData.Add("&&events", "event4:" + events);

            }
            else if (action == "started")
            {
                actionKey = "app.events.formStart";

                contextData.Add("&&events", "event6:" + events);
            }
            else if (action == "submitted")
            {
                actionKey = "app.events.formSubmit";

                contextData.Add("&&events", "event10:" + events);
            }

            else if (action == "error")
            {
                actionKey = "app.events.formError";

                contextData.Add("&&events", "event8:" + events);

            }

            AdobeAnalytics.GetInstance().TrackCustomEvent(actionKey, contextData, screenId);
        }

        public void TrackPreferences(string preferenceType, string details)
        {
            Dictionary<string, string> contextData = new Dictionary<string, string>();
            contextData.Add("app.preferences.type", preferenceType);
            contextData.Add("app.preferences.details", details);
            AdobeAnalytics.GetInstance().TrackCustomEvent("app.events.preferencesChanged", contextData, -1);
        }
        /// <summary>
        /// ex must be non-null. Its full ToString text, including the stack trace, goes into the
        /// context data.
        /// </summary>
        public void TraceCrashes(Exception ex)
        {
            Dictionary<string, string> contextData = new Dictionary<string, string>();
            contextData.Add("app.error.activity", ex.ToString() ?? "");
            AdobeAnalytics.GetInstance().TrackCustomEvent("app.events.error", contextData, -1);
        }
        # endregion

    }
}
