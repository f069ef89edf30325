/*
 * Defines a data-only class that holds many independent, mutable string properties and inherits
 * everything else from LangModel. It has no methods, constructors or logic, so every value is
 * whatever a caller last assigned, and null until then. Properties are grouped by a shared name
 * prefix followed by a sub-group and an item segment, and nothing in the class links one property
 * to another. Changing behaviour here means only adding, removing or renaming properties, each of
 * which changes the class's public shape for every caller.
 */
using DALVIREN.Core.Models.CopyWriteModels;

namespace DALVIREN.Core.Models.CopyWrite
{
    /// <summary>
    /// Derives from LangModel and adds only string properties, so any shared members or behaviour
    /// come from the base type and none are overridden here.
    /// </summary>
    public class LangRequestService : LangModel
    {
        /// <summary>
        /// Each auto-property has no initializer and no validation, so it stays null until assigned
        /// and accepts any string, including empty ones.
        /// </summary>
        public string Request_service_additinal_service { get; set; }
        public string Request_service_additional_cleaning_1_full_cleaning { get; set; }
        public string Request_service_additional_cleaning_1_light_cleaning { get; set; }
        /// <summary>
        /// The additional_cleaning group numbers its sub-steps 1, 2 and 3 only inside the names.
        /// Properties with the same suffix under different numbers, such as the two full_cleaning
        /// entries, are separate and can hold different text.
        /// </summary>
        public string Request_service_additional_cleaning_1_next { get; set; }
        public string Request_service_additional_cleaning_1_title { get; set; }
        public string Request_service_additional_cleaning_2_full_cleaning { get; set; }
        public string Request_service_additional_cleaning_2_next { get; set; }
        public string Request_service_additional_cleaning_2_select_date { get; set; }
        public string Request_service_additional_cleaning_2_subjected_to_availability { get; set; }
        public string Request_service_additional_cleaning_2_will_take_2_hours { get; set; }
        public string Request_service_additional_cleaning_3_light_cleaning { get; set; }
        public string Request_service_additional_cleaning_3_select_date { get; set; }
        public string Request_service_additional_cleaning_3_subjected_to_availability { get; set; }
        public string Request_service_additional_cleaning_3_will_take_upto_30_min { get; set; }
        /// <summary>
        /// The baby_items, bathroom_amenities and bedroom_items groups each pair a bare group
        /// property with a _title property and a _next property, all of them separate values.
        /// </summary>
        public string Request_service_baby_items { get; set; }
        public string Request_service_baby_items_baby_chair { get; set; }
        public string Request_service_baby_items_baby_cot { get; set; }
        public string Request_service_baby_items_baby_cutlery { get; set; }
        public string Request_service_baby_items_bottle_steriliser { get; set; }
        public string Request_service_baby_items_next { get; set; }
        public string Request_service_baby_items_title { get; set; }
        public string Request_service_bathroom_amenities { get; set; }
        public string Request_service_bathroom_amenities_bedroom_slippers { get; set; }
        public string Request_service_bathroom_amenities_body_lotion { get; set; }
        public string Request_service_bathroom_amenities_comb { get; set; }
        public string Request_service_bathroom_amenities_conditioner { get; set; }
        public string Request_service_bathroom_amenities_cotton_bud { get; set; }
        public string Request_service_bathroom_amenities_dental_kit { get; set; }
        public string Request_service_bathroom_amenities_next { get; set; }
        public string Request_service_bathroom_amenities_razor_kit { get; set; }
        public string Request_service_bathroom_amenities_sanitary_bag { get; set; }
        public string Request_service_bathroom_amenities_sewing_kit { get; set; }
        public string Request_service_bathroom_amenities_shampoo { get; set; }
        public string Request_service_bathroom_amenities_shower_cap { get; set; }
        public string Request_service_bathroom_amenities_shower_gel { get; set; }
        public string Request_service_bathroom_amenities_soap { get; set; }
        public string Request_service_bathroom_amenities_title { get; set; }
        /// <summary>
        /// The bare property here ends in bedroom_item while its sub-properties use bedroom_items.
        /// Callers must use each exact name, because nothing maps one to the other.
        /// </summary>
        public string Request_service_bedroom_item { get; set; }
        public string Request_service_bedroom_items_clothes_rack { get; set; }
        public string Request_service_bedroom_items_extra_blankets { get; set; }
        public string Request_service_bedroom_items_extra_pillow { get; set; }
        public string Request_service_bedroom_items_next { get; set; }
        public string Request_service_bedroom_items_title { get; set; }
        /// <summary>
        /// This group has both a bare Request_service_beverage_items and a nested
        /// ..._beverage_items_beverage_items, two distinct properties. Unlike several other groups,
        /// it has no _next or _title entry.
        /// </summary>
        public string Request_service_beverage_items { get; set; }
        public string Request_service_beverage_items_beverage_items { get; set; }
        public string Request_service_beverage_items_coffee { get; set; }
        public string Request_service_beverage_items_creamer { get; set; }
        public string Request_service_beverage_items_sugar { get; set; }
        public string Request_service_beverage_items_tea { get; set; }
        public string Request_service_beverage_items_green_tea { get; set; }
        public string Request_service_beverage_items_chinese_tea { get; set; }
        public string Request_service_choose_date { get; set; }
        /// <summary>
        /// The electrical_appliances group follows the same layout as the amenity groups: a bare
        /// entry, a _title, a _next and one property per item.
        /// </summary>
        public string Request_service_electrical_appliances { get; set; }
        public string Request_service_electrical_appliances_handphone_charging_cable { get; set; }
        public string Request_service_electrical_appliances_iron_and_ironing_board { get; set; }
        public string Request_service_electrical_appliances_next { get; set; }
        public string Request_service_electrical_appliances_power_bar_extension_cords { get; set; }
        public string Request_service_electrical_appliances_rice_cooker { get; set; }
        public string Request_service_electrical_appliances_title { get; set; }
        public string Request_service_electrical_appliances_travel_adaptor { get; set; }
        /// <summary>
        /// The extra_bed group includes its own select_dates and subjected_to_availability strings.
        /// These are independent of the similarly named properties in the cleaning and others
        /// groups.
        /// </summary>
        public string Request_service_extra_bed { get; set; }
        public string Request_service_extra_bed_next { get; set; }
        public string Request_service_extra_bed_select_dates { get; set; }
        public string Request_service_extra_bed_subjected_to_availability { get; set; }
        public string Request_service_extra_bed_title { get; set; }
        /// <summary>
        /// The laundry_pickup group repeats the same field names under an _empty_ segment and a
        /// _filled_ segment. Setting one of a pair never sets its counterpart, so both must be
        /// assigned when both are used.
        /// </summary>
        public string Request_service_laundry_pickup { get; set; }
        public string Request_service_laundry_pickup_can_view_in_status_tab { get; set; }
        public string Request_service_laundry_pickup_empty_anything_we_need_to_know { get; set; }
        public string Request_service_laundry_pickup_empty_laundry_service { get; set; }
        public string Request_service_laundry_pickup_empty_next { get; set; }
        public string Request_service_laundry_pickup_empty_notes { get; set; }
        public string Request_service_laundry_pickup_empty_pickup_date { get; set; }
        public string Request_service_laundry_pickup_empty_required_fields { get; set; }
        public string Request_service_laundry_pickup_empty_time { get; set; }
        public string Request_service_laundry_pickup_filled_anything_we_need_to_know { get; set; }
        public string Request_service_laundry_pickup_filled_laundry_service { get; set; }
        public string Request_service_laundry_pickup_filled_next { get; set; }
        public string Request_service_laundry_pickup_filled_notes { get; set; }
        public string Request_service_laundry_pickup_filled_pickup_date { get; set; }
        public string Request_service_laundry_pickup_filled_required_fields { get; set; }
        public string Request_service_laundry_pickup_filled_time { get; set; }
        public string Request_service_laundry_pickup_ok { get; set; }
        /// <summary>
        /// The payment_summary properties hold text only. Amounts, tax and currency are plain
        /// strings here, and the class performs no numeric calculation or formatting.
        /// </summary>
        public string Request_service_laundry_pickup_payment_summary_amount_due { get; set; }
        public string Request_service_laundry_pickup_payment_summary_charges { get; set; }
        public string Request_service_laundry_pickup_payment_summary_confirmation { get; set; }
        public string Request_service_laundry_pickup_payment_summary_laundry_pickup { get; set; }
        public string Request_service_laundry_pickup_payment_summary_local_currency { get; set; }
        public string Request_service_laundry_pickup_payment_summary_payment_collected { get; set; }
        public string Request_service_laundry_pickup_payment_summary_tax { get; set; }
        public string Request_service_laundry_pickup_request_received { get; set; }
        /// <summary>
        /// The others group keeps two availability strings, one with and one without the confirmed_
        /// segment, as separate properties.
        /// </summary>
        public string Request_service_others { get; set; }
        public string Request_service_others_additional_requests { get; set; }
        public string Request_service_others_confirmed_ok { get; set; }
        public string Request_service_others_confirmed_request_received { get; set; }
        public string Request_service_others_confirmed_subjected_to_availability { get; set; }
        public string Request_service_others_subjected_to_availability { get; set; }
        public string Request_service_others_title { get; set; }
        public string Request_service_others_what_else_you_need { get; set; }
        public string Request_service_services { get; set; }
        /// <summary>
        /// The status group has three parallel sets under _empty_, _filled_ and _refresh_. They
        /// share suffixes such as _request, _services and _status, but each is stored on its own.
        /// </summary>
        public string Request_service_status { get; set; }
        public string Request_service_status_empty_no_request_available { get; set; }
        public string Request_service_status_empty_request { get; set; }
        public string Request_service_status_empty_services { get; set; }
        public string Request_service_status_empty_status { get; set; }
        public string Request_service_status_filled_bathroom_amenities { get; set; }
        public string Request_service_status_filled_in_progress { get; set; }
        public string Request_service_status_filled_laundry_pickup { get; set; }
        public string Request_service_status_filled_request { get; set; }
        public string Request_service_status_filled_resolved { get; set; }
        public string Request_service_status_filled_services { get; set; }
        public string Request_service_status_filled_status { get; set; }
        /// <summary>
        /// The _refresh_ set mirrors part of the _filled_ set but has no in_progress or resolved
        /// entries, so those exist only under _filled_.
        /// </summary>
        public string Request_service_status_refresh_bathroom_amenities { get; set; }
        public string Request_service_status_refresh_laundry_pickup { get; set; }
        public string Request_service_status_refresh_request { get; set; }
        public string Request_service_status_refresh_services { get; set; }
        public string Request_service_status_refresh_status { get; set; }
        public string Request_service_title { get; set; }
        /// <summary>
        /// The towels group uses the same bare, _title and _next layout as the other item groups.
        /// </summary>
        public string Request_service_towels { get; set; }
        public string Request_service_towels_bath_mat { get; set; }
        public string Request_service_towels_bath_robe { get; set; }
        public string Request_service_towels_bath_towel { get; set; }
        public string Request_service_towels_face_towel { get; set; }
        public string Request_service_towels_hand_towel { get; set; }
        public string Request_service_towels_kitchen_towel { get; set; }
        public string Request_service_towels_next { get; set; }
        public string Request_service_towels_title { get; set; }
        /// <summary>
        /// From here on, the properties sit outside the grouped layout above and use single-purpose
        /// names.
        /// </summary>
        public string Request_service_request_created { get; set; }
        public string Request_service_service_date { get; set; }
        /// <summary>
        /// This holds only a label string. Nothing in this class computes a laundry charge.
        /// </summary>
        public string Request_service_charges_calculate_laundry { get; set; }
        public string Request_service_submit { get; set; }
        public string Request_service_summary_of_charges { get; set; }
        public string Request_service_preferred_currency { get; set; }
        /// <summary>
        /// This property does not carry the Request_service_ prefix, although it is declared the
        /// same way as the others.
        /// </summary>
        public string Date_control_done {get;set;}
        /// <summary>
        /// The start and end date strings are independent. The class does not check that they are
        /// set together or that one comes before the other.
        /// </summary>
        public string Request_service_date_range_end_date { get; set; }
        public string Request_service_date_range_start_date { get; set; }
        /// <summary>
        /// This and the two Report_defect_ properties after it use prefixes of their own, yet they
        /// live on the same object as the Request_service_ strings.
        /// </summary>
        public string Current_reservation_duplucate_service_request { get; set; }
        public string Report_defect_status_completed { get; set; }
        public string Report_defect_status_submitted { get; set; }
        /// <summary>
        /// The extra_bed and laundry date-pattern properties are plain strings. The class does not
        /// parse or apply them to any date.
        /// </summary>
        public string Request_service_extra_bed_ddmmyy { get; set; }
        public string Request_service_laundry_ddmmyy { get; set; }
    }
}
