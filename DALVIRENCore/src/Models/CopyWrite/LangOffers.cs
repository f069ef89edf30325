/*
 * Stores offer, booking and dashboard text as settable members of a LangModel subclass. Most
 * properties bind by their own names. Three use Json.NET's JsonProperty attribute so that
 * differently named JSON keys map onto them. One member is a public field rather than a property.
 */
using DALVIREN.Core.Models.CopyWriteModels;
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.CopyWrite
{
    public class LangOffers : LangModel
    {
        public string Learn_more_title { get; set; }
        public string Learn_more_book { get; set; }
        public string Learn_more_offer_ends { get; set; }
        public string Learn_more_participating_properties { get; set; }
        public string Learn_more_stay_from_to { get; set; }
        public string Learn_more_t_and_c { get; set; }
        public string Learn_more_view_participating_properties { get; set; }
        public string Select_destination_select_property { get; set; }
        public string Tnc_galrerel_tnc_title { get; set; }
        public string Guest_home_book_title { get; set; }

        /// <summary>
        /// Json.NET reads and writes this property under the key Guest_home_book_place_placeholder
        /// rather than PlaceholderText, and the next two work the same way. The C# names can change
        /// freely, but the attribute strings must keep matching the JSON keys or these properties
        /// stay null.
        /// </summary>
        [JsonProperty("Guest_home_book_place_placeholder")]
        public string PlaceholderText { get; set; }

        [JsonProperty("Guest_reservation_join")]
        public string JoinNowText { get; set; }

        [JsonProperty("Book_title")]
        public string HelloText { get; set; }
        public string Dashboard_member_account_classic_dalviren_points { get; set; }
        public string Dashboard_Gold { get; set; }
        public string Dashboard_Classic { get; set; }
        public string Dashboard_Platinum { get; set; }
        public string Dashboard_Silver { get; set; }
        public string Book_view_join_now { get; set; }
        public string Continue_as_guest_first_offer_title { get; set; }
        public string Continue_as_guest_first_offer_subtitle { get; set; }

        public string Buy_points_Book_view_shop { get; set; }
        public string Buy_points_Book_reached_max_points { get; set; }
        public string Buy_points_Book_not_available { get; set; }

        /// <summary>
        /// A public field rather than a property. Json.NET's default contract still binds public
        /// fields by name, so it is read and written like its neighbours.
        /// </summary>
        public string Book_points;
        public string Comp_rep_account { get; set; }
        public string NB_Company_Representative_Booking_Restriction_popup_title { get; set; }
        public string NB_Company_Representative_Booking_Restriction_popup_desc { get; set; }
        public string NB_Company_Representative_Booking_Restriction_popup_Ok { get; set; }
        public string Account_view_diamond_tier { get; set; }

    }
}
