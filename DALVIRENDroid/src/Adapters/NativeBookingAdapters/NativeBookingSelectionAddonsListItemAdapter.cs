/*
 * Lists the add-ons that can be chosen for a booking. Selected rows get a black border, a tick,
 * the total amount and the selected description. Unselected rows get a gray border, a plus icon
 * and the normal description. Each row loads its thumbnail with FFImageLoading, downsampled to 100
 * by 100, and shows a bundled default image while loading or on error. A tap on the plus or remove
 * icon goes from the holder to OnClick, which raises ItemClick and then asks the listener to open
 * the add-on's details, passing the maximum occupancy given to the constructor.
 */
using Android.Content;
using Android.Support.V7.Widget;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.CustomRenderers;
using FFImageLoading;
using FFImageLoading.Work;
using System;
using System.Collections.Generic;

namespace DALVIREN.Droid.Adapters.NativeBookingAdapters
{
    public class NativeBookingSelectionAddonsListItemAdapter : RecyclerView.Adapter
    {

        public event EventHandler<int> ItemClick;

        private Context context;
        List<AddOnList> AddonsList;
        INativeBookingAddOnsAdapter mListener;
        /// <summary>
        /// Passed through unchanged to the listener with each details request; this adapter does
        /// not read it otherwise.
        /// </summary>
        string MaxOccupancyCount;
        /// <summary>
        /// Only the UpSell journey shows per-add-on availability errors.
        /// </summary>
        NativeBookingJourneyType? nativeBookingJourneyType;

        public NativeBookingSelectionAddonsListItemAdapter(Context context, List<AddOnList> addons, string MaxOccupancyCount1, INativeBookingAddOnsAdapter listener, NativeBookingJourneyType? nativeBookingJourneyType1)
        {
            this.context = context;
            AddonsList = addons;
            this.MaxOccupancyCount = MaxOccupancyCount1;
            this.mListener = listener;
            this.nativeBookingJourneyType = nativeBookingJourneyType1;
        }

        public override int ItemCount
        {
            get { return AddonsList.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            NativeBookingSelectionAddonsListItemViewHolder viewHolder = holder as NativeBookingSelectionAddonsListItemViewHolder;

            AddOnList addOn = AddonsList[position];

            viewHolder.addonvaltextView.Text = addOn.DisplayTitle;

            // The error line is hidden first on every bind because holders are reused across rows
            // here, and without this step a previous row's error would remain visible.
            viewHolder.AddonError.Visibility = Android.Views.ViewStates.Gone;

            if (addOn.IsAddOnSelected)
            {
                viewHolder.thumbnailImageView.Background = context.GetDrawable(Resource.Drawable.rounded_border_black);
                viewHolder.amountValueTextTv.Visibility = Android.Views.ViewStates.Visible;
                viewHolder.amountValueTextTv.Text = addOn.DisplayTotalAddOnsAmount;
                viewHolder.addondesctextview.Text = addOn.DisplaySelectedAddOnDescription;
                viewHolder.deleteImageView.SetImageDrawable(context.GetDrawable(Resource.Drawable.ic_remove));
                viewHolder.TickMarkImageView.Visibility = Android.Views.ViewStates.Visible;

                // An unavailability message appears only for a selected add-on, during an UpSell
                // journey, when the message is non-empty.
                if (nativeBookingJourneyType is NativeBookingJourneyType.UpSell && !string.IsNullOrEmpty(addOn.AddOnNotAvailableErrMsg))
                {
                    viewHolder.AddonError.Visibility = Android.Views.ViewStates.Visible;
                    viewHolder.AddonError.Text = addOn.AddOnNotAvailableErrMsg;
                }

            }
            else
            {
                viewHolder.thumbnailImageView.Background = context.GetDrawable(Resource.Drawable.rounded_border_gray);
                viewHolder.amountValueTextTv.Visibility = Android.Views.ViewStates.Gone;
                viewHolder.deleteImageView.SetImageDrawable(context.GetDrawable(Resource.Drawable.ic_plus));
                viewHolder.TickMarkImageView.Visibility = Android.Views.ViewStates.Gone;
                viewHolder.addondesctextview.Text = addOn.DisplayDescription;
                // The outline provider is set only from Lollipop on, and ClipToOutline follows so
                // the thumbnail is clipped to that outline.
                if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
                {
                    viewHolder.thumbnailImageView.OutlineProvider = new EventsListAdapter.ClipOutlineProvider();
                }
                viewHolder.thumbnailImageView.ClipToOutline = true;


            }
            // A null or empty image URL skips the remote load; the default image name goes through
            // the same pipeline, with the same placeholders.
            if (!string.IsNullOrEmpty(addOn.Image))
            {
                ImageService.Instance.LoadUrl(addOn.Image).DownSample(width: 100, height: 100)
                                        .Finish(workScheduled =>
                                        {
                                        })
                                        .LoadingPlaceholder("native_booking_default_image", ImageSource.CompiledResource)
                                        .ErrorPlaceholder("native_booking_default_image", ImageSource.CompiledResource).Into(viewHolder.thumbnailImageView);
            }
            else
            {
                ImageService.Instance.LoadUrl("native_booking_default_image").DownSample(width: 100, height: 100)
                                       .Finish(workScheduled =>
                                       {
                                       })
                                       .LoadingPlaceholder("native_booking_default_image", ImageSource.CompiledResource)
                                       .ErrorPlaceholder("native_booking_default_image", ImageSource.CompiledResource).Into(viewHolder.thumbnailImageView);
            }

        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            var itemView = Android.Views.LayoutInflater.From(parent.Context).
                    Inflate(Resource.Layout.native_booking_selection_addons_recycler_list_item, parent, false);

            return new NativeBookingSelectionAddonsListItemViewHolder(itemView, OnClick);

        }

        void OnClick(int pos)
        {
            // pos comes from the holder's Position, which can be -1 while the adapter is updating;
            // indexing the list with it would throw, so such a click is ignored.
            if (pos < 0)
                return;

            // Subscribers to ItemClick are notified before the details request goes to the
            // listener.
            if (ItemClick != null)
                ItemClick(this, pos);

            AddOnList addOn = AddonsList[pos];
            // The add-on, its index and the stored occupancy text go to the hosting screen, which
            // decides what the details view shows.
            mListener.CallAddOnsDetailsFromScreen(addOn, pos, MaxOccupancyCount);
        }
        public class NativeBookingSelectionAddonsListItemViewHolder : RecyclerView.ViewHolder
        {
            public ImageView thumbnailImageView;
            public ImageView deleteImageView;
            public DalvirenCustomTextView addonvaltextView, addondesctextview;
            public DalvirenCustomTextView amountValueTextTv;
            public Android.Views.View DividerLine;
            public ImageView TickMarkImageView;
            public DalvirenCustomTextView AddonError;
            public NativeBookingSelectionAddonsListItemViewHolder(Android.Views.View itemview, Action<int> listener)
            : base(itemview)
            {
                addonvaltextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.addonvaluetextView);
                addondesctextview = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.addondecstextView);
                thumbnailImageView = itemview.FindViewById<ImageView>(Resource.Id.roundDPImageView);
                DividerLine = itemview.FindViewById<Android.Views.View>(Resource.Id.dividerLine);
                amountValueTextTv = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalAmountValue);
                deleteImageView = itemview.FindViewById<ImageView>(Resource.Id.deleteImageView);
                TickMarkImageView = itemview.FindViewById<ImageView>(Resource.Id.TickMarkImageView);
                AddonError = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.AddonError);
                // Only the plus or remove icon is wired for clicks; taps elsewhere in the row
                // trigger nothing from this holder.
                deleteImageView.Click += delegate (object sender, EventArgs e)
                {

                    listener(base.Position);
                };
            }
        }
        /// <summary>
        /// Implemented by the screen hosting this list so it can open the details of an add-on that
        /// was tapped.
        /// </summary>
        public interface INativeBookingAddOnsAdapter
        {
            void CallAddOnsDetailsFromScreen(AddOnList addOnList, int index, string MaxOccupancyCount);
        }
    }
}
