/*
 * Binds the list of room types for a property. Each card shows the room's name, occupancy, size
 * and notices, an image pager with tabs, the lowest rate, and a collapsible section holding a
 * nested NativeBookingRoomRatesAdapter for that room's rate plans. A tap on the header arrow hands
 * the room to the listener for its details screen, and a tap on the dropdown row opens or closes
 * the rates section. ReloadAdapter records which room was selected and rebinds one card so that
 * room's rates section shows open. The adapter also serves as the image pager's callback, starting
 * the gallery activity with the room's image paths.
 */
using System;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using Android.Support.V4.View;
using Android.Support.Design.Widget;
using DALVIREN.Core.Models.Output;
using Android.Content;
using Android.Views;
using Android.Widget;
using Newtonsoft.Json;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Core.Models;
using DALVIREN.Core.Configurations;
using DALVIREN.Droid.Activities.Fragments.NativeBooking;
using DALVIREN.Droid.LocalStorage;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// Implements INativeBookingViewPagerImageAdapter so that each card's image pager can call
    /// GoToPortratitFragment on it.
    /// </summary>
    class NativeBookingRoomsListingAdapter : RecyclerView.Adapter, INativeBookingViewPagerImageAdapter
    {

        public event EventHandler<int> ItemClick;
        Context context;
        List<Apartments> apartmentList;
        INativeBookingRoomsListingAdapter mListerner;
        /// <summary>
        /// Replaced on every bind, so it refers only to the layout manager of the card bound most
        /// recently.
        /// </summary>
        LinearLayoutManager mLayoutManager;
        NativeBookingViewModel nativebookingviewmodel;
        INativeBookingRoomsListingFragment Roomlistener;
        /// <summary>
        /// The room whose rates section is shown open when bound; cards are matched to it by
        /// ApartmentName.
        /// </summary>
        Apartments SelectedApartmentRate;
        public NativeBookingRoomsListingAdapter(Context context, List<Apartments> apartments, INativeBookingRoomsListingAdapter listerner, NativeBookingViewModel nativebookingviewmodel1, INativeBookingRoomsListingFragment roomlistener, Apartments SelectedApartment1)
        {
            this.context = context;
            apartmentList = apartments;
            mListerner = listerner;
            nativebookingviewmodel = nativebookingviewmodel1;
            Roomlistener = roomlistener;
            SelectedApartmentRate = SelectedApartment1;
        }
        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as RoomsListViewHolder;
            var apartment = apartmentList[position];
            // Each bind gives the nested rate list a new vertical LinearLayoutManager before its
            // adapter is set.
            mLayoutManager = new LinearLayoutManager(context);
            viewHolder.RatesList.SetLayoutManager(mLayoutManager);

            // With no rate plans the adapter is removed, so a recycled holder does not show the
            // rates of the room type it showed before.
            if (apartment.RatePlan?.Count > 0)
            {
                // The card's position becomes the rate adapter's parent position, which the rate
                // adapter returns with select taps.
                NativeBookingRoomRatesAdapter roomratesadapter = new NativeBookingRoomRatesAdapter(apartment, context, apartment.RatePlan, Roomlistener, nativebookingviewmodel,position);
                viewHolder.RatesList.SetAdapter(roomratesadapter);
            }
            else
            {
                viewHolder.RatesList.SetAdapter(null);
            }


            // MaxPersonInRoom and Dimension are shown as given, with no label or unit added here.
            viewHolder.RoomTypeTextView.Text = apartment.ApartmentName;
            viewHolder.MaximunPeopleTV.Text = apartment.MaxPersonInRoom;
            viewHolder.RoomSizeTV.Text = apartment.Dimension;
            // The non-participating notice shows only when its text is non-empty.
            if (string.IsNullOrEmpty(apartment.DisplayNonDALVIRENParticipatingMsg))
            {
                viewHolder.ParticipateTextView.Visibility = ViewStates.Gone;
            }
            else
            {
                viewHolder.ParticipateTextView.Visibility = ViewStates.Visible;
                viewHolder.ParticipateTextView.Text = apartment.DisplayNonDALVIRENParticipatingMsg;
            }

            // The remaining-units text shows whenever the flag is set, whether or not
            // DisplayNoOfUnitRemaining has text.
            if (apartment.IsDisplayNoOfUnitRemaining)
            {
                viewHolder.LastNRoomsTV.Visibility = ViewStates.Visible;
                viewHolder.LastNRoomsTV.Text = apartment.DisplayNoOfUnitRemaining;
            }
            else
            {
                viewHolder.LastNRoomsTV.Visibility = ViewStates.Gone;
            }

            // A new image adapter is made on each bind, with this adapter as its callback.
            // SetupWithViewPager rebuilds the tabs from the pager's pages.
            var nativebookingRoomImagesAdapter = new NativeBookingViewPagerImageAdapter(context, apartment.GalleryImages, this);
            viewHolder.RoomsImageAdapter.Adapter = nativebookingRoomImagesAdapter;
            viewHolder.tabLayout.SetupWithViewPager(viewHolder.RoomsImageAdapter);

            viewHolder.FromTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_From_text;
            // The currency code comes from local storage with a trailing space, and the rate text
            // has a leading space.
            viewHolder.CurrencyTextView.Text = LocalStorageUtility.GetInstance().GetPreferredCurrency() + " ";
            viewHolder.RateTextView.Text = " " + apartment.DisplayLowestAvailableRate;
            // The rate text is written again after this view-model call, so the card shows the
            // apartment's DisplayLowestAvailableRate as it stands once the call returns.
            nativebookingviewmodel.ApartmentInfoModel.DisplayLowestAvailableRateForRoom();
            viewHolder.RateTextView.Text = " " +apartment.DisplayLowestAvailableRate;

            // Lowest-total sorting gets the per-stay label, and every other sort option gets the
            // per-night label.
            if (nativebookingviewmodel?.ApartmentInfoModel.SelectedStaySortOptionForRooms == PropertyListSortingOptions.LowestTotalStayPrice)
            {
                viewHolder.StayOptionTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_Per_Stay_text;

            }
            else
            {
                viewHolder.StayOptionTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_Per_Night_text;
            }
           
            // With no selected room, nothing is opened. When the names match, the divider, the
            // rates section and the up arrow are set to the open state.
            if (SelectedApartmentRate != null)
            {
                if (SelectedApartmentRate.ApartmentName == apartment.ApartmentName)
                {
                    viewHolder.DividerLine.Visibility = ViewStates.Visible;
                    viewHolder.RatesLinearLayout.Visibility = ViewStates.Visible;
                    viewHolder.RoomsRateDownArrow.SetImageResource(Resource.Drawable.arrow_up);
                    viewHolder.RatesLinearLayout.Visibility = ViewStates.Visible;


                }
            }
            
        }


        /// <summary>
        /// The card is inflated against parent without being attached, and OnClick is passed to the
        /// holder constructor.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.bookingroomrooms_cardview_design, parent, false);
            var viewHolder = new RoomsListViewHolder(itemView, OnClick);
            // The handlers are attached once per holder; the room is read at the holder's current
            // position when tapped.
            viewHolder.RoomHeaderNextButton.Click += (sender, e) =>
            {
                // The progress indicator is shown and then stopped around the listener call on the
                // same tap. The room is read at the holder's AdapterPosition.
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(context, true);
                mListerner.GoToRoomsDetailsFragment(apartmentList[viewHolder.AdapterPosition]);
                DalvirenProgressIndicator.Instance.StopLoader();
            };

            viewHolder.RoomsRateDropdownLL.Click += (a, c) =>
            {
                // Gone means closed. Opening shows the divider and the rates and switches to the
                // up arrow; closing hides both and shows the right caret. Any visibility other
                // than Gone, including Invisible, counts as open.
                if (viewHolder.RatesLinearLayout.Visibility == ViewStates.Gone)
                {
                    viewHolder.DividerLine.Visibility = ViewStates.Visible;
                    viewHolder.RatesLinearLayout.Visibility = ViewStates.Visible;
                    viewHolder.RoomsRateDownArrow.SetImageResource(Resource.Drawable.arrow_up);

                    viewHolder.RatesLinearLayout.Visibility = ViewStates.Visible;
                }
                else
                {
                    viewHolder.DividerLine.Visibility = ViewStates.Gone;
                    viewHolder.RatesLinearLayout.Visibility = ViewStates.Gone;
                    viewHolder.RoomsRateDownArrow.SetImageResource(Resource.Drawable.ic_caret_right);
                }
            };
            return viewHolder;
        }

        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// Stores the selected room and rebinds only notifyposition, so OnBindViewHolder opens that
        /// card's rates section if its name matches. Other cards are not rebound by this call.
        /// </summary>
        public void ReloadAdapter(Apartments SelectedApartment1, int notifyposition)
        {
            SelectedApartmentRate = SelectedApartment1;
            NotifyItemChanged(notifyposition);
        }


        /// <summary>
        /// Looks up each view of a room card once; OnCreateViewHolder attaches the click handlers.
        /// </summary>
        public class RoomsListViewHolder : RecyclerView.ViewHolder
        {

            public DalvirenCustomTextView RoomTypeTextView, MaximunPeopleTV, RoomSizeTV, LastNRoomsTV, ParticipateTextView;
            public DalvirenCustomTextView FromTextView, CurrencyTextView, RateTextView, StayOptionTextView;
            public ImageView RoomHeaderNextButton, RoomsRateDownArrow;
           
            public ViewPager RoomsImageAdapter;
            public TabLayout tabLayout;
            public RecyclerView RatesList;
            public LinearLayout RatesLinearLayout;
            public LinearLayout RoomsRateDropdownLL;
            public View DividerLine;



            public RoomsListViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                ParticipateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ParticipateTextView);
                RoomTypeTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.roomtypename);
                MaximunPeopleTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.mxrooms);
                RoomSizeTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.roomsize);
                LastNRoomsTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.roomlefttv);
                FromTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.text_from);
                CurrencyTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.text_currency);
                RateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.text_rate);
                StayOptionTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.text_night);
                RoomHeaderNextButton = itemview.FindViewById<ImageView>(Resource.Id.roomsheadernextbtn);
                RoomsRateDownArrow = itemview.FindViewById<ImageView>(Resource.Id.roomssearchdowonarrow);
                RoomsImageAdapter = itemview.FindViewById<ViewPager>(Resource.Id.roomsimagesadapter);
                tabLayout = itemview.FindViewById<TabLayout>(Resource.Id.myTablayout);
                DividerLine = itemview.FindViewById<View>(Resource.Id.dividerline1);
                RatesLinearLayout = itemview.FindViewById<LinearLayout>(Resource.Id.ratessearchll);
                RatesList = itemview.FindViewById<RecyclerView>(Resource.Id.rateslist);
                // Nested scrolling is turned off so the inner rate list takes no part in nested
                // scrolling with the outer list.
                RatesList.NestedScrollingEnabled = false;
                RoomsRateDropdownLL = itemview.FindViewById<LinearLayout>(Resource.Id.RoomsRateDropdownLL);
            }

        }


        /// <summary>
        /// One card per room, so an empty list shows no cards.
        /// </summary>
        public override int ItemCount
        {
            get { return apartmentList.Count; }
        }

        /// <summary>
        /// Collects each gallery item's DisplayPath in order and passes the list as a JSON array
        /// string under the "ImagesList" extra. With a null or empty gallery, the extra is "[]".
        /// </summary>
        public void GoToPortratitFragment(int index, List<GalleryDetails> galleryDetails)
        {
            Intent galleryIntent = new Intent(context, typeof(NativeBookingGalleryViewActivity));
            List<string> imagePaths = new List<string>();

            if (galleryDetails?.Count > 0)
            {
                foreach (var item in galleryDetails)
                {
                    imagePaths.Add(item.DisplayPath);
                }
            }
            
            galleryIntent.PutExtra("ImagesList", JsonConvert.SerializeObject(imagePaths));
            context.StartActivity(galleryIntent);
        }
    }
}
