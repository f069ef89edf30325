/*
 * Holds the health declaration form's display text as settable string properties on top of
 * LangModel, one per label, message or option. Two members compute rather than store.
 * LstAnswerDropdown assembles the select, yes and no choices from three of those properties.
 * GetAddressTitle picks one of ten numbered address captions by index. Both read the properties at
 * call time and cache nothing, so a value assigned later shows up on the next call.
 */
using DALVIREN.Core.Models.CopyWriteModels;
using System.Collections.Generic;

namespace DALVIREN.Core.Models.CopyWrite
{
    /// <summary>
    /// Every member added here is text or built from text. A property left unset stays null and is
    /// passed on as null by the computed members below.
    /// </summary>
    public class LangHealthForm : LangModel
    {
        public string Health_Declaration_Covid_description { get; set; }
        public string Health_Declaration_Reason_For_Travel { get; set; }
        public string Health_Declaration_Mandatory_Field { get; set; }
        public string Health_Declaration_Reason_For_Travel_details { get; set; }
        public string Health_Declaration_select_Reason { get; set; }
        public string Health_Declaration_Select_Reason_list { get; set; }
        public string Health_Declaration_Select_Reason1 { get; set; }
        public string Health_Declaration_Select_Reason2 { get; set; }
        public string Health_Declaration_Select_Reason3 { get; set; }
        public string Health_Declaration_Select_Reason4 { get; set; }
        public string Health_Declaration_Select_Reason_others { get; set; }
        public string Health_Declaration_Select_Reason_others_specifiy { get; set; }
        public string Health_Declaration_Select_Reason_Personal { get; set; }
        public string Health_Declaration_Select_button { get; set; }
        public string Health_Declaration_acknowledge { get; set; }

        public string Health_Declaration_Personal_Details { get; set; }
        public string Health_Declaration_Personal_Details_Description { get; set; }
        public string Health_Declaration_enter_address { get; set; }
        public string Health_Declaration_Address1 { get; set; }

        public string Health_Declaration_Travel_dates { get; set; }
        public string Health_Declaration_add_address { get; set; }

        public string Health_Declaration_Guest_Details { get; set; }
        public string Health_Declaration_Guest_Details_Descr { get; set; }

        public string Health_Declaration_declaration { get; set; }
        public string Health_Declaration_declaration1 { get; set; }
        public string Health_Declaration_declaration2 { get; set; }

        public string Health_Declaration_form_apartment { get; set; }
        public string Health_Declaration_form_city { get; set; }
        public string Health_Declaration_form_country { get; set; }
        public string Health_Declaration_form_postal { get; set; }
        public string Health_Declaration_form_street { get; set; }
        public string Health_Declaration_form_submit { get; set; }
        public string Health_Declaration_form_title { get; set; }
        public string Health_Declaration_form_Remove_button { get; set; }
        public string Health_Declaration_form_Select { get; set; }
        public string Health_Declaration_form_edit_reason { get; set; }
        public string Health_Declaration_form_Thanks { get; set; }
        public string Health_Declaration_form_Thanks_Message { get; set; }

        public string Health_Declaration_form_no_option { get; set; }
        public string Health_Declaration_form_yes_option { get; set; }

        /// <summary>
        /// Builds a fresh three-item list on every get, in the fixed order select prompt, yes, no.
        /// Index 0 is therefore always the prompt, and callers that bind by position depend on that
        /// order. The list holds the properties' current values, so an unset one appears as a null
        /// entry rather than being skipped. Editing the returned list never changes the properties.
        /// </summary>
        public List<string> LstAnswerDropdown { get { return new List<string>() { Health_Declaration_form_Select, Health_Declaration_form_yes_option, Health_Declaration_form_no_option }; } }

        public string Health_Declaration_form_please_fill_form { get; set; }
        public string Health_Declaration_form_must_be_completed { get; set; }
        public string Health_Declaration_form_submit_form { get; set; }
        public string Health_Declaration_form_start_date { get; set; }
        public string Health_Declaration_form_end_date { get; set; }
        public string Date_control_done { get; set; }
        public string Health_Declaration_form_unable_to_submit { get; set; }

        public string Health_Declaration_declaration_single_person { get; set; }
        public string Retrive_reservation_reservation_ddmmyy { get; set; }

        /// <summary>
        /// Ten numbered address captions, read by position through GetAddressTitle. An eleventh
        /// caption would also need a matching case there to be reachable.
        /// </summary>
        public string Health_declaration_address_1 { get; set; }
        public string Health_declaration_address_2 { get; set; }
        public string Health_declaration_address_3 { get; set; }
        public string Health_declaration_address_4 { get; set; }
        public string Health_declaration_address_5 { get; set; }
        public string Health_declaration_address_6 { get; set; }
        public string Health_declaration_address_7 { get; set; }
        public string Health_declaration_address_8 { get; set; }
        public string Health_declaration_address_9 { get; set; }
        public string Health_declaration_address_10 { get; set; }

        /// <summary>
        /// Maps a 1-based index to its caption: 1 returns Health_declaration_address_1 and 10
        /// returns Health_declaration_address_10. Any other index, including 0, negatives and 11,
        /// falls to the default and yields string.Empty, so an out-of-range call gets an empty
        /// caption instead of an exception. An in-range index whose property was never set returns
        /// null, not empty.
        /// </summary>
        public string GetAddressTitle(int index)
        {
            switch (index)
            {
                case 1: return Health_declaration_address_1;
                case 2: return Health_declaration_address_2;
                case 3: return Health_declaration_address_3;
                case 4: return Health_declaration_address_4;
                case 5: return Health_declaration_address_5;
                case 6: return Health_declaration_address_6;
                case 7: return Health_declaration_address_7;
                case 8: return Health_declaration_address_8;
                case 9: return Health_declaration_address_9;
                case 10: return Health_declaration_address_10;
                default: return string.Empty;

            }
        }
    }
}
