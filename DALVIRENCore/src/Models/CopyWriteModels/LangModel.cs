/*
 * Base type for every copy model. It carries strings shared across screens: tab captions, error
 * popups, country and property list labels and browser popups. The derived models inherit these,
 * so each screen's copy object also fills them from the same JSON.
 */
using Newtonsoft.Json;

namespace DALVIREN.Core.Models.CopyWriteModels 
{
	public class LangModel
	{
		/// <summary>
		/// The three guest tabs are read from numbered keys into named properties.
		/// </summary>
		[JsonProperty("Guest_tab1")]
		public string BookText { get; set; }

		[JsonProperty("Guest_tab2")]
		public string ReservationsText { get; set; }

		[JsonProperty("Guest_tab3")]
		public string AccountText { get; set; }

		public string Unexpected_error_popup_title { get; set; }

		public string Go_green_ok { get; set; }
		public string web_view_title_galrerel_star_rewards { get; set; }
		public string Report_defect_gallery_cancel { get; set; }
        public string Country_list_search_by_country_name { get; set; }
		public string Country_list_search_by_property_name { get; set; }
		public string Country_list_all_countries { get; set; }
		public string Country_list_frequent_countries { get; set; }
		public string Property_list_all_properties { get; set; }
		public string Navigate_to_browser_popup_title { get; set; }
		public string Navigate_to_browser_popup_message { get; set; }
		public string Webview_popup_yes { get; set; }
		public string Webview_popup_no { get; set; }


        /// <summary>
        /// These two are public fields, not properties. Newtonsoft.Json fills public fields by
        /// default, so they bind by name like the rest.
        /// </summary>
        public string Unexpected_error_popup_message;        
        public string Genric_Success_message;
		public string Application_title { get; set; }
		public string Application_No_internet_connection { get; set; }
    }
}
