/*
 * Shows property services as rows of an icon and a localized title, both chosen from each
 * service's ServiceName. Labels come from a LangReservation fetched from the application's
 * language helper when the adapter is built. Each row's enabled state follows the service's
 * Enabled flag. The chat row shows an unread badge when the optional IPropertyAmenities
 * interaction reports unread messages. Row taps go from the holder's listener through OnClick to
 * the ItemClick event with the row position.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Droid.CustomRenderers;
using System;
using System.Collections.Generic;


namespace DALVIREN.Droid.Adapters
{ 
	public class PropertyAmenitiesAdapter : Android.Support.V7.Widget.RecyclerView.Adapter
	{
		/// <summary>
		/// This is the caller's list itself; binding indexes it by position.
		/// </summary>
		public List<PropertyServices> AmenitiesList;
		private LangReservation langReservation;
        /// <summary>
        /// The one-argument constructor leaves this null, and then the chat badge stays hidden.
        /// </summary>
        private IPropertyAmenities UnreadMessageInteraction; 
        public event EventHandler<int> ItemClick;

		public PropertyAmenitiesAdapter(List<PropertyServices> dataList)
		{
            AmenitiesList = dataList;
			// The helper gets an empty LangReservation and its result is cast back; that one
			// result supplies every label this adapter shows.
			langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
		}

        /// <summary>
        /// Works like the one-argument constructor but also keeps the interaction that decides
        /// whether the chat row shows its unread badge.
        /// </summary>
        public PropertyAmenitiesAdapter(List<PropertyServices> dataList, int maxVisibleCount, IPropertyAmenities interaction)
        {
            AmenitiesList = dataList;
            langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
            UnreadMessageInteraction = interaction;
        }

		public override int ItemCount
		{
			get { return AmenitiesList.Count; }
		}

		public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
		{
			var service = AmenitiesList[position];
            var vh = holder as PropertyAmenitiesViewHolder;

            // The service's Enabled flag is applied to the row's root layout on every bind, so
            // rebinding updates it.
            vh.ParentLinearLayout.Enabled = service.Enabled;

            // ServiceName is matched case-sensitively against fixed keys and must not be null.
            // Each branch sets the title, an accessibility description ending in "button", and
            // usually an icon. A name that matches no branch sets no text or icon here.
            if (service.ServiceName.Equals("IsMobileKeyEnabled"))
            {
                vh.AmenitiesTitleText.Text = langReservation.Checkout_mobile_key;
                vh.imageview.SetImageResource(Resource.Drawable.mobile_key_vector_icon);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Checkout_mobile_key + "button";
            }
            else if (service.ServiceName.Equals("GoGreeenEnabled"))
            {
                // This branch sets no icon, so the row keeps whatever image the layout or an
                // earlier bind gave it.
                vh.AmenitiesTitleText.Text = langReservation.Current_reservation_with_mobile_key_go_green;
                vh.AmenitiesTitleText.ContentDescription = langReservation.Current_reservation_with_mobile_key_go_green + "button";
            }
            else if (service.ServiceName.Equals("IsRedDotPaymentEnabled"))
            {
            }
            else if (service.ServiceName.Equals("IsCheckOutEnabled"))
            {
                vh.AmenitiesTitleText.Text = langReservation.Checkout_check_out;
                vh.imageview.SetImageResource(Resource.Drawable.check_out_vector_icon);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Checkout_check_out + "button";
            }
            else if (service.ServiceName.Equals("IsinHouseFeedbackEnabled"))
            {
                vh.AmenitiesTitleText.Text = langReservation.Checkout_feedback;
                vh.imageview.SetImageResource(Resource.Drawable.feedback_vector_icon);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Checkout_feedback + "button";

            }
            else if (service.ServiceName.Equals("IsEmergencyEnabled"))
            {
                vh.AmenitiesTitleText.Text = langReservation.Current_reservation_with_mobile_key_emergency_help;
                vh.imageview.SetImageResource(Resource.Drawable.emergency_help_vector_icon);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Current_reservation_with_mobile_key_emergency_help + "button";
            }
            else if (service.ServiceName.Equals("IsEventsEnabled"))
            {
                vh.AmenitiesTitleText.Text = langReservation.Events_title;
                vh.imageview.SetImageResource(Resource.Drawable.events_vector_icon);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Events_title + "button";
            }
            else if (service.ServiceName.Equals("IsSocailWallEnabled"))
            {
                vh.AmenitiesTitleText.Text = langReservation.Notification_all_social_wall;
                vh.imageview.SetImageResource(Resource.Drawable.social_vector_icon);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Notification_all_social_wall + "button";
            }

            else if (service.ServiceName.Equals("IsReportDefectsEnabled"))
            {
                vh.AmenitiesTitleText.Text = langReservation.Report_defect_status_report_defect;
                vh.imageview.SetImageResource(Resource.Drawable.report_defect_vector_icon);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Report_defect_status_report_defect + "button";
            }
            else if (service.ServiceName.Equals("IsServiceRequestEnabled"))
            {
                vh.AmenitiesTitleText.Text = langReservation.Request_service_title;
                vh.imageview.SetImageResource(Resource.Drawable.request_vector_icon);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Request_service_title + "button";
            }
            else if (service.ServiceName.Equals("IsSpecialRequestEnabled"))
            {
                // Special requests reuse the service-request title and icon, so these two rows
                // look the same.
                vh.AmenitiesTitleText.Text = langReservation.Request_service_title;
                vh.imageview.SetImageResource(Resource.Drawable.request_vector_icon);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Request_service_title + "button";
            }
            else if (service.ServiceName.Equals("IsEditGuestEnabled"))
            {
                vh.AmenitiesTitleText.Text = langReservation.Upcoming_reservation_details_edit_guest_details;
                vh.imageview.SetImageResource(Resource.Drawable.edit_ic);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Upcoming_reservation_details_edit_guest_details + "button";
            }
            else if (service.ServiceName.Equals("IsCheckinEnabled"))
            {
                vh.AmenitiesTitleText.Text = langReservation.Upcoming_reservation__check_in_day_check_in;
                vh.imageview.SetImageResource(Resource.Drawable.checkin_vector_icon);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Upcoming_reservation__check_in_day_check_in + "button";
            }
            else if (service.ServiceName.Equals("IsModifyBookingEnabled"))
            {
                vh.AmenitiesTitleText.Text = langReservation.NB_Manage_Reservtaion_manage_booking_button_text;
                vh.imageview.SetImageResource(Resource.Drawable.manage_res_ic);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Upcoming_reservation_multiple_apartments_past + "button";
            }
            else if (service.ServiceName.Equals("IsViewBillEnabled"))
            {
                vh.AmenitiesTitleText.Text = langReservation.Current_reservation_with_mobile_key_view_bill;
                vh.imageview.SetImageResource(Resource.Drawable.view_bill);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Current_reservation_with_mobile_key_view_bill + "button";

            }
            else if(service.ServiceName.Equals("IsHealthDeclarationEnabled"))
            {
                vh.AmenitiesTitleText.Text = langReservation.Checkout_HealthForm;
                vh.imageview.SetImageResource(Resource.Drawable.health_form);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Current_reservation_with_mobile_key_view_bill + "button";

            }
            else if(service.ServiceName.Equals("IsPriArrivalRequestEnabled"))
            {
                vh.AmenitiesTitleText.Text = langReservation.Edit_special_request_special_request;
                vh.imageview.SetImageResource(Resource.Drawable.request_vector_icon);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Request_service_title + "button";

            }
            else if(service.ServiceName.Equals("IsChatEnabled"))
            {
                // The badge shows only when an interaction was supplied and it reports unread
                // messages; a missing interaction counts as none. The check runs on every bind, so
                // rebinding this row refreshes the badge.
                if (UnreadMessageInteraction?.HasUnreadMessage() ?? false)
                {
                    vh.imageViewNotify.Visibility = ViewStates.Visible;
                }
                else
                {
                    vh.imageViewNotify.Visibility = ViewStates.Gone;
                }

                vh.AmenitiesTitleText.Text = langReservation.Mlg_title;
                vh.imageview.SetImageResource(Resource.Drawable.message_vector_icon);
                vh.AmenitiesTitleText.ContentDescription = langReservation.Mlg_title + "button";
            }

            // Every row, matched or not, gets a horizontally centered title.
            vh.AmenitiesTitleText.Gravity = GravityFlags.CenterHorizontal;

        }

		// Called when RecyclerView needs a new ViewHolder of the given type to represent an item.
		public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
		{
			View view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.PropertyAmenitiesItemLayout, parent, false);
			return new PropertyAmenitiesViewHolder(view, OnClick);
		}

		/// <summary>
		/// Forwards the holder's position to ItemClick subscribers, if there are any.
		/// </summary>
		void OnClick(int obj)
		{
			if (ItemClick != null)
				ItemClick(this, obj);
			
		}

		/// <summary>
		/// One view type per position means holders are not shared between positions.
		/// </summary>
		public override int GetItemViewType(int position)
		{
			return position;
		}

		/// <summary>
		/// The item id is just the position, so it follows the slot rather than the service.
		/// </summary>
		public override long GetItemId(int position)
		{
			return position;
		}


		public class PropertyAmenitiesViewHolder : Android.Support.V7.Widget.RecyclerView.ViewHolder
		{
            /// <summary>
            /// Unread-message badge; only the chat branch of OnBindViewHolder makes it visible.
            /// </summary>
            public ImageView imageViewNotify { get; set; }
            public ImageView imageview { get; set; }
			public DalvirenCustomTextView AmenitiesTitleText { get; set; }
			public RelativeLayout ParentLinearLayout { get; set; }


			/// <summary>
			/// Finds the row's views once per holder. A tap anywhere on the row reports
			/// base.Position as it stands when the tap arrives.
			/// </summary>
			public PropertyAmenitiesViewHolder(View itemview, Action<int> listener) : base(itemview)
			{
                imageview = itemview.FindViewById<ImageView>(Resource.Id.imageview);
                AmenitiesTitleText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.property_amenities_item_text);
                ParentLinearLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.parentRelativeLayout);
                imageViewNotify = itemview.FindViewById<ImageView>(Resource.Id.imageNotify);

                itemview.Click += (sender, e) => listener(base.Position);
                // The badge starts hidden, so rows other than chat never show it.
                imageViewNotify.Visibility = ViewStates.Gone;


			}
          
		}

	}
}
