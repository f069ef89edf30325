/*
 * Turns a list of selected rooms, each paired with its rate plan, into cards. The constructor
 * keeps the view model and the list. OnCreateViewHolder inflates a card and wires its delete icon
 * to OnClick, which raises ItemClick with the card's position. OnBindViewHolder fills each card
 * using the view model for localized text, currency formatting and the divider's last-row count,
 * and the rate plan for tags, policies and error state. The list and the view model are shared
 * with the caller, so changes to either show up on the next bind.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// Shows one card per selected room, with its charges, booking policies, non-refundable tag and
    /// any unavailability message.
    /// </summary>
    public class NativeBookingCancellationPolicyAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Used only to build the inflater for tag views during bind.
        /// </summary>
        Context context;
        NativeBookingViewModel nativebookingviewmodel;
        public event EventHandler<int> ItemClick;
        /// <summary>
        /// Held by reference: ItemCount and OnBindViewHolder read it on each call, so the caller
        /// must notify the adapter after changing it.
        /// </summary>
        List<KeyValuePair<Apartments, RatePlan>> SelectedRoomList;
        public NativeBookingCancellationPolicyAdapter(Context context, NativeBookingViewModel nativebookingviewmodel1, List<KeyValuePair<Apartments, RatePlan>> SelectedRoomList1)
        {
            this.context = context;
            nativebookingviewmodel = nativebookingviewmodel1;
            SelectedRoomList = SelectedRoomList1;
        }

        /// <summary>
        /// Row ids are just positions, so they do not follow a room if the list changes.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Every holder comes from OnCreateViewHolder, so the cast always yields this holder
            // type.
            var viewHolder = holder as NativeBookingCancellationPolicyAdapterViewHolder;
            // The position indexes the list directly, so position 2 reads the third room pair.
            KeyValuePair<Apartments, RatePlan> selectedRoomWithDetails = SelectedRoomList[position];
           

            // Both labels are set again on every bind from the current Language, so a changed
            // language shows up once rows are rebound.
            viewHolder.TotalChargesTV.Text = nativebookingviewmodel.Language.NB_Booking_Cancellation_total_charges_incl_tax;
            viewHolder.BookingPolicesTitle.Text = nativebookingviewmodel.Language.NB_Booking_Cancellation_booking_policies;
            // Only tags equal to the localized non-refundable text are inflated into the flex
            // layout. The layout is cleared first, so views from earlier binds are removed.
            viewHolder.RateTagsFlexLayout.RemoveAllViews();
            // When there are no tags, the layout stays empty but keeps the visibility it had from
            // its last bind.
            if (selectedRoomWithDetails.Value.DisplayRateTags != null && selectedRoomWithDetails.Value.DisplayRateTags.Count > 0)
            {
                viewHolder.RateTagsFlexLayout.Visibility = Android.Views.ViewStates.Visible;
                for(int i = 0; i < selectedRoomWithDetails.Value.DisplayRateTags.Count; i++)
                {
                    // The match is an exact string comparison. For example, tags ["Breakfast", the
                    // non-refundable text] produce one tag view, and "Breakfast" is skipped.
                    if (!string.IsNullOrEmpty(selectedRoomWithDetails.Value.DisplayRateTags[i]) && selectedRoomWithDetails.Value.DisplayRateTags[i] == nativebookingviewmodel.Language.NB_Appartment_List_rate_tag_nonRefundable)
                    {
                        LayoutInflater inflater = LayoutInflater.From(context);
                        // Inflating with a null root gives a standalone view that AddView then
                        // places in the flex layout.
                        View NonRefundableTagTV = inflater.Inflate(Resource.Layout.nativebooking_refundtag_item_layout, null);

                        DalvirenCustomTextView nonRefundableTV = NonRefundableTagTV.FindViewById<DalvirenCustomTextView>(Resource.Id.StatusTV);

                        // The tag view shows the matched tag string itself, which equals the
                        // localized non-refundable text.
                        nonRefundableTV.Text = selectedRoomWithDetails.Value.DisplayRateTags[i];
                        viewHolder.RateTagsFlexLayout.AddView(NonRefundableTagTV);
                    }
                }
            }

            // The room number is 1-based, so position 0 is shown as room 1.
            viewHolder.SelectedRoomTitle.Text = string.Format(nativebookingviewmodel.Language.NB_Booking_Cancellation_room_number_room_type_room_plan,(position+1), selectedRoomWithDetails.Key.ApartmentName, selectedRoomWithDetails.Value.RatePlanName);
            // The view model formats the room's total in the property currency, so this text does
            // not depend on the user's currency.
            viewHolder.TotalChargesValueTV.Text = nativebookingviewmodel.GetAmountStringWithProprtyCurrency(selectedRoomWithDetails.Value.TotalChargesRoomWisePropertyCurrency);
            // The guarantee and cancellation texts are joined with a newline into a single
            // description.
            viewHolder.BookingPolicesDesc.Text = selectedRoomWithDetails.Value.GuaranteeDescription + "\n" + selectedRoomWithDetails.Value.CancellationDescription;

            // Monthly and extended-stay unavailability hide the policies and grey the title and
            // charges. The else branch hides the message and shows the policy layout again; it
            // does not restore the colours.
            if(selectedRoomWithDetails.Value.RoomErrorType == NativeBookingRoomErrorType.Monthly_Not_Available || selectedRoomWithDetails.Value.RoomErrorType == NativeBookingRoomErrorType.Extended_Stay_Not_Available)
            {
                viewHolder.BookingPolicyRelLayout.Visibility = Android.Views.ViewStates.Gone;
                viewHolder.SelectedRoomTitle.SetTextColor(Color.ParseColor("#B2B2B2"));
                viewHolder.TotalChargesTV.SetTextColor(Color.ParseColor("#B2B2B2"));
                viewHolder.TotalChargesValueTV.SetTextColor(Color.ParseColor("#B2B2B2"));
                viewHolder.NoRoomAvailableTV.Visibility = Android.Views.ViewStates.Visible;
                // The shown message comes from the rate plan, not from the Language bundle.
                viewHolder.NoRoomAvailableTV.Text = selectedRoomWithDetails.Value.BookingCancellationRoomErrorMsg;
            }
            else
            {
                // Only the message and the policy layout are reset here, so the grey set in the
                // branch above can stay on a recycled card.
                viewHolder.NoRoomAvailableTV.Visibility = Android.Views.ViewStates.Gone;
                viewHolder.BookingPolicyRelLayout.Visibility = Android.Views.ViewStates.Visible;
            }

            // The last-row test uses the view model's DisplaySelectedRoomsList count, not
            // SelectedRoomList, so the divider is right only while the two counts match.
            if (position == nativebookingviewmodel.ApartmentInfoModel.DisplaySelectedRoomsList.Count - 1)
            {
                viewHolder.DividerLine.Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                viewHolder.DividerLine.Visibility = Android.Views.ViewStates.Visible;
            }
        }
        

        /// <summary>
        /// The row is inflated with the parent but not attached, because RecyclerView attaches it
        /// itself. OnClick is handed to the holder as its delete callback.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemview = Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.nativebookingcancellationpolicy_list_item_item_layout, parent, false);
            return new NativeBookingCancellationPolicyAdapterViewHolder(itemview, OnClick);
        }

        /// <summary>
        /// Raises ItemClick with this adapter as sender. If there are no subscribers, the tap does
        /// nothing.
        /// </summary>
        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        /// <summary>
        /// The count is read from the list each time, so an empty list gives no cards.
        /// </summary>
        public override int ItemCount
        {
            get { return SelectedRoomList.Count; }
        }
        
        /// <summary>
        /// Looks up every view once at creation so each bind reuses the same references.
        /// </summary>
        public class NativeBookingCancellationPolicyAdapterViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView SelectedRoomTitle;
            public DalvirenCustomTextView TotalChargesTV;
            public DalvirenCustomTextView TotalChargesValueTV;
            public DalvirenCustomTextView NoRoomAvailableTV;
            public DalvirenCustomTextView BookingPolicesTitle;
            public DalvirenCustomTextView BookingPolicesDesc;
            public ImageView DeleteIcon;
            public ImageView InfoIcon;
            public RelativeLayout SelectedRoomDetailsRelLayout;
            public RelativeLayout BookingPolicyRelLayout;
            public RelativeLayout SelectedRoomChargesRelLayout;
            public Android.Views.View DividerLine;
            public Com.Google.Android.Flexbox.FlexboxLayout RateTagsFlexLayout;
            /// <summary>
            /// The listener is the adapter's OnClick. Only the delete icon forwards taps to it.
            /// </summary>
            public NativeBookingCancellationPolicyAdapterViewHolder(Android.Views.View itemview, Action<int> listener) : base(itemview)
            {
                // The flex layout is emptied at the start of every bind, so tag views added to it
                // never pile up across reuses.
                RateTagsFlexLayout = itemview.FindViewById<Com.Google.Android.Flexbox.FlexboxLayout>(Resource.Id.RateTagsFlexLayout);
                SelectedRoomTitle = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.SelectedRoomTitle);
                TotalChargesTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalChargesTV);
                TotalChargesValueTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalChargesValueTV);
                NoRoomAvailableTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.NoRoomAvailableTV);
                BookingPolicesTitle = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.BookingPolicesTitle);
                BookingPolicesDesc = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.BookingPolicesDesc);
                DeleteIcon = itemview.FindViewById<ImageView>(Resource.Id.DeleteIcon);
                InfoIcon = itemview.FindViewById<ImageView>(Resource.Id.InfoIcon);
                DividerLine = itemview.FindViewById<Android.Views.View>(Resource.Id.DividerLine);
                SelectedRoomDetailsRelLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.SelectedRoomDetailsRelLayout);
                BookingPolicyRelLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.BookingPolicyRelLayout);
                SelectedRoomChargesRelLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.SelectedRoomChargesRelLayout);


                // Delete reports the holder's Position at click time, so it follows later moves of
                // the row.
                DeleteIcon.Click += delegate
                {
                    listener(Position);
                };
            }
        }
    }
}
