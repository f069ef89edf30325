/*
 * Supplies JavaScript snippets as strings, either read by resource name through
 * CommonUtility.getResourceString or held inline in a field. One shared instance is created on the
 * first GetInstance call and reused afterward. The cancel-booking script is built by joining two
 * resources, and the inline script hides page elements by class name.
 */
using System;

namespace DALVIREN.Core.Helpers
{
    public class RWDJsHelper
    {

        /// <summary>
        /// Stays null until the first GetInstance call; after that, every call returns this same
        /// object.
        /// </summary>
        static RWDJsHelper _rwdInstance;
        public static RWDJsHelper GetInstance()
        {
            if (_rwdInstance == null)
            {
                _rwdInstance = new RWDJsHelper();
            }
            return _rwdInstance;
        }
        public string getBenefitsFAQJS()
        {
            return CommonUtility.getResourceString("DALVIREN.Core.Resources.JS.benefitsFaq.js");
        }

        public string getSerachJs()
        {
            return CommonUtility.getResourceString("DALVIREN.Core.Resources.JS.search.js");
        }

        public string getBookingConfirm()
        {
            return CommonUtility.getResourceString("DALVIREN.Core.Resources.JS.booking-confirmation.js");
        }

        public string getCancelBookingJs()
        {
            // The search script comes first, so when the joined string runs as one script, the
            // cancel-booking code runs after it.
            var searchJs = getSerachJs();
            var cancelJs = CommonUtility.getResourceString("DALVIREN.Core.Resources.JS.CancelBooking.js");
            return searchJs + cancelJs;
        }

        public string getPropertyistJs()
        {
            return CommonUtility.getResourceString("DALVIREN.Core.Resources.JS.PropertyList.js");
        }

        public string getRoomListJs()
        {
            return CommonUtility.getResourceString("DALVIREN.Core.Resources.JS.RoomList.js");
        }

        public string getPayment()
        {
            return CommonUtility.getResourceString("DALVIREN.Core.Resources.JS.Payment.js");
        }

        public string getPaymentConfirm()
        {
            return CommonUtility.getResourceString("DALVIREN.Core.Resources.JS.payment&Confirm.js");
        }

        /// <summary>
        /// For each listed class string, every element returned by getElementsByClassName gets
        /// display none and height 0px. An entry with spaces, such as "alert alert-info", matches
        /// only elements that carry all of those classes. As a public instance field, it can be
        /// overwritten by callers.
        /// </summary>
        public string FAQ_Benifit_TnC = "function disableElement(e){e.style.display=\"none\",e.style.height=\"0px\"}Array.prototype.forEach.call([\"icon material-icons\",\"alert alert-info\",\"sortby__item__label filter-label\",\"sortby__item sortby__filter visible-mobile-only w-50\",\"why-book-here-link\",\"navbar\",\"dft-common-carousel-banner-redesign\",\"brand-logo-modify-search\",\"dft-common-home-why-book-here-galrerel\",\"dft-common-star-rewards-galrerel\",\"dft-common-home-overview-extended-stay-galrerel\",\"dft-homepage-the-crest-colection\",\"dft-homepage-lifestyle-galrerel\",\"dft-common-social-network-r\",\"dft-common-home-page-about-us\",\"dft-common-general-announcement\",\"footer\",\"tab-navbar\",\"container-banner\",\"dft-galrerel-cookie\",\"dft-utility-bar\",\"dft-common-mb-join-dalviren section\",\"dft-common-mb-join-dalviren section\",\"dft-common-listing-filter-member-benefit section\",\"introduction\"],function(e){Array.prototype.forEach.call(document.getElementsByClassName(e),function(e){disableElement(e)})});";
    }
}
