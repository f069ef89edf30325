/*
 * Binds the rooms chosen in a booking cart to rows of an action-sheet list. Each entry pairs an
 * apartment (name, gallery) with its rate plan (count, plan name, amounts, availability), and
 * OnBindViewHolder reads both to fill the row's texts and thumbnail. IsCartRoomAvailable on the
 * rate plan switches each row between a normal look and a greyed, unavailable look. The list is
 * held by reference, so row counts and bound data follow whatever the caller keeps in it, after
 * the caller notifies the adapter. Taps on a row's delete icon go from the holder's click handler
 * through OnClick to the ItemClick event, carrying the row's current position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Support.V7.Widget;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using Android.Views;
using Android.Graphics;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Droid.LocalStorage;
using DALVIREN.Droid.CustomRenderers;
using Android.Content;
using FFImageLoading;
using FFImageLoading.Work;

namespace DALVIREN.Droid.Adapters.NativeBookingAdapters
{
    /// <summary>
    /// Rooms chosen in the cart, each entry pairing an apartment with its rate plan. Tapping a
    /// row's delete icon raises ItemClick with that row's position.
    /// </summary>
    public class NativeBookingRoomSelectionActionSheetAdapter : RecyclerView.Adapter
    {
        
        Context context;
        /// <summary>
        /// Kept by reference, not copied. ItemCount and every bind read it directly, so the
        /// caller's edits show up once the adapter is notified.
        /// </summary>
        List<KeyValuePair<Apartments, RatePlan>> ViewSelectedRooms;
        /// <summary>
        /// Supplies localized text. Only the no-longer-available message is read, and only on
        /// unavailable rows.
        /// </summary>
        LangNativeBooking langNativeBooking;
        /// <summary>
        /// Raised with this adapter as sender and the tapped row's position. Only the delete icon
        /// raises it.
        /// </summary>
        public event EventHandler<int> ItemClick;
        bool IsRateDisable;
       


        /// <summary>
        /// All three arguments are stored as given, with no null checks. A null list throws as soon
        /// as ItemCount is read.
        /// </summary>
        public NativeBookingRoomSelectionActionSheetAdapter(Context context, List<KeyValuePair<Apartments, RatePlan>> ViewSelectedRooms1,LangNativeBooking langNativeBooking1)
            {
                this.context = context;
                ViewSelectedRooms = ViewSelectedRooms1 ;
                langNativeBooking = langNativeBooking1;

            }

        public override int ItemCount
        {
            get { return ViewSelectedRooms.Count; }

        }


        /// <summary>
        /// No per-position view type is set here, so a holder can be reused for another row. That
        /// is why the visibilities, colours, Enabled flag and divider are each set on both sides of
        /// their condition.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The cast relies on OnCreateViewHolder creating only this holder type.
            var vh = holder as NativeBookingRoomSelectionActionSheetViewHolder;

            KeyValuePair<Apartments, RatePlan> arrayListItem = ViewSelectedRooms[position];
            // Example: SelectedRoomsCount 2 gives "2x ".
            vh.roomnumbertextView.Text = arrayListItem.Value.SelectedRoomsCount + "x ";
            vh.roomTypeTextView.Text = arrayListItem.Key.ApartmentName;
            vh.asrmemberTextView.Text = arrayListItem.Value.RatePlanName;
            // The rate is the preferred currency code, a space, then DisplayTotalRoomAmount.
            vh.rateTextView.Text = LocalStorageUtility.GetInstance().GetPreferredCurrency() + " " + arrayListItem.Value.DisplayTotalRoomAmount;
            // On unavailable rows these texts are still filled, but they sit inside the hidden
            // rates section.
            vh.taxTextView.Text = arrayListItem.Value.NotInclusiveTaxesAndFeesMsg;
            // A room still available shows its rates with normal text and an enabled thumbnail. An
            // unavailable one hides the rate section, shows the localized no-longer-available
            // message, greys the texts and disables the thumbnail.
            if (arrayListItem.Value.IsCartRoomAvailable)
            {
                vh.RoomNotAvailableMsg.Visibility = ViewStates.Gone;
                vh.RatesSectionLayout.Visibility = ViewStates.Visible;
                vh.rateTextView.Text = LocalStorageUtility.GetInstance().GetPreferredCurrency() + " " + arrayListItem.Value.DisplayTotalRoomAmount;
                vh.taxTextView.Text = arrayListItem.Value.NotInclusiveTaxesAndFeesMsg;

                // The room count, type and plan labels go back to the dark grey that a reused,
                // previously greyed holder would otherwise keep.
                vh.roomnumbertextView.SetTextColor(Color.ParseColor("#4D4D4D"));
                vh.roomTypeTextView.SetTextColor(Color.ParseColor("#4D4D4D"));
                vh.asrmemberTextView.SetTextColor(Color.ParseColor("#4D4D4D"));
                vh.thumbnailImageView.Enabled = true;
                
                
               

            }
            else
            {
                vh.RoomNotAvailableMsg.Visibility = ViewStates.Visible;
                vh.RoomNotAvailableMsg.Text = langNativeBooking.NB_Shopping_Cart_room_is_no_longer_available_message;
                vh.RatesSectionLayout.Visibility = ViewStates.Gone;
                // Only the three labels are greyed. The rate and tax texts need no colour change
                // because their section is hidden.
                vh.roomnumbertextView.SetTextColor(Color.ParseColor("#B2B2B2"));
                vh.roomTypeTextView.SetTextColor(Color.ParseColor("#B2B2B2"));
                vh.asrmemberTextView.SetTextColor(Color.ParseColor("#B2B2B2"));
                vh.thumbnailImageView.Enabled = false;

            }
            // The last row hides its divider line.
            if (position == ItemCount - 1)
            {
                // Example: with 3 rooms, ItemCount - 1 is 2, so only position 2 hides its divider.
                // A one-room list hides it on its only row.
                vh.DividerLine.Visibility = ViewStates.Gone;
            }
            else
            {
                vh.DividerLine.Visibility = ViewStates.Visible;
            }

            // A null gallery leaves the thumbnail untouched. An empty gallery, or a blank first
            // path, skips loading, but clipping and scaling are still applied.
            if (arrayListItem.Key.GalleryImages != null)
            {
                // FirstOrDefault()?. guards against an empty list before GalleryImages[0] is read.
                if (!string.IsNullOrEmpty(arrayListItem.Key.GalleryImages.FirstOrDefault()?.DisplayPath))
                {
                    // Loads the first gallery path. If loading fails, the bundled
                    // native_booking_default_image is shown instead.
                    ImageService.Instance.LoadUrl($"{arrayListItem.Key.GalleryImages[0].DisplayPath}")
                   .ErrorPlaceholder($"native_booking_default_image", ImageSource.ApplicationBundle)
                    .Into(vh.thumbnailImageView);
                }
                // Clips the image's drawing to the view's outline, so the picture takes the
                // outline's shape.
                vh.thumbnailImageView.ClipToOutline = true;
                // FitXy stretches the image to fill the view in both directions, ignoring its
                // aspect ratio.
                vh.thumbnailImageView.SetScaleType(ImageView.ScaleType.FitXy);
            }

          


        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // attachToRoot is false because RecyclerView attaches the row itself. The parent is
            // still passed so the layout's params apply.
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.nativebookingselectionactionsheet, parent, false);

            // OnClick is passed in as the listener, so every holder reports taps through this
            // adapter's ItemClick.
            return new NativeBookingRoomSelectionActionSheetViewHolder(itemView, OnClick);
        }

        void OnClick(int obj)
        {
            // With no subscriber, the tap is ignored.
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// Looks up a row's views once, when the holder is created. Each later bind only sets their
        /// values.
        /// </summary>
        public class NativeBookingRoomSelectionActionSheetViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView roomnumbertextView;
            public ImageView thumbnailImageView;
            public ImageView deleteImageView;

            public DalvirenCustomTextView roomTypeTextView;
            public DalvirenCustomTextView asrmemberTextView;
            public DalvirenCustomTextView rateTextView;
            public DalvirenCustomTextView taxTextView;
            public DalvirenCustomTextView RoomNotAvailableMsg;
            public View DividerLine;
            public LinearLayout RatesSectionLayout;
            public NativeBookingRoomSelectionActionSheetViewHolder(View itemview, Action<int> listener) : base(itemview)
                {
                roomnumbertextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.roomNumberTextView);
                roomTypeTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.roomTypeTextView);
                asrmemberTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.asrmemberTextView);
                rateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.rateTextView);
                taxTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.taxTextView);
                thumbnailImageView = itemview.FindViewById<ImageView>(Resource.Id.thumbnailImageView);
                DividerLine= itemview.FindViewById<View>(Resource.Id.DividerLine);
                deleteImageView = itemview.FindViewById<ImageView>(Resource.Id.deleteImageView);
                // Position is read at tap time, so the delete action reports the row as it
                // currently stands.
                deleteImageView.Click += (sender, e) => listener(Position);
                // OnBindViewHolder shows or hides this layout as one unit, depending on the room's
                // availability.
                RatesSectionLayout = itemview.FindViewById<LinearLayout>(Resource.Id.ratesSectionlayout);
                // Shown only for unavailable rooms. Its text is set at bind time from the language
                // bundle.
                RoomNotAvailableMsg= itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.RoomNotAvailableMsg);

            }
            }
    }
}
