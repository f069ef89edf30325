/*
 * Binds a list of booking properties to RecyclerView rows, one inflated row layout per property.
 * OnCreateViewHolder inflates a row and hands its holder two callbacks: a tap on the row raises
 * ItemClick, and a tap on the view-rates button passes the property to the section listener.
 * OnBindViewHolder fills text from the view model's language strings and sets each view's
 * visibility from the item's flags, ending with the external-booking, rate, error or loading
 * state. UpdateList replaces the contents of the shared list in place and redraws every row.
 */
using System;
using System.Collections.Generic;
using FFImageLoading;
using Android.Support.V4.View;
using DALVIREN.Core.Models.Output;
using Android.Support.Design.Widget;
using DALVIREN.Core.ViewModels.BookModule;
using Android.Views;
using Android.Widget;
using Android.Support.V7.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Droid.LocalStorage;
using Android.Content;
using DALVIREN.Droid.CustomRenderers;
using FFImageLoading.Svg.Platform;
using DALVIREN.Core;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// Row adapter for property search results; the view model supplies localized labels, login
    /// type, sort option and promo state used while binding.
    /// </summary>
    public class NativeBookingPropertyResultAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Holds the same List instance the constructor received, so UpdateList's Clear and
        /// AddRange also change the caller's list, and ItemCount reads it live.
        /// </summary>
        public List<BookingPropertyList> bookingpropertylist;
        Context context;
        NativeBookingViewModel nativebookingviewmodel;
        /// <summary>
        /// Raised with the adapter position when a whole row is tapped; it carries only the index,
        /// so subscribers look the item up themselves.
        /// </summary>
        public event EventHandler<int> ItemClick;
        /// <summary>
        /// Receives the tapped property when its view-rates button is pressed.
        /// </summary>
        INativeBookingPropertySectionAdapter mListener;

        public NativeBookingPropertyResultAdapter(Context context, List<BookingPropertyList> propertyList,
            NativeBookingViewModel nativebookingviewmodel1, INativeBookingPropertySectionAdapter listener
        )
        {
            this.context = context;
            bookingpropertylist = propertyList;
            nativebookingviewmodel = nativebookingviewmodel1;
            mListener = listener;
         

        }

        /// <summary>
        /// Every visibility is set explicitly on each bind because holders are recycled; a view
        /// left untouched would keep the state from whichever property the holder showed before.
        /// </summary>
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var item = bookingpropertylist[position];
            var propertyHolder = holder as PropertyResultListViewHolder;
            propertyHolder.DestinationTextView.Text = item.PropertyName;
            // Fixed labels come from the view model's Language object, so they are reapplied on
            // every bind rather than stored in the layout.
            propertyHolder.FromTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_From_text;
            propertyHolder.NonDalvirenPropertyTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_DALVIREN_Non_Participating_Msg_text;
            propertyHolder.ViewRatesButton.Text = nativebookingviewmodel.Language.NB_Property_Result_View_Rates;
            if (!string.IsNullOrEmpty(item.Brandlogo))
            {
                // Logo paths are relative and are prefixed with the portal's base address; an
                // empty or null path skips the load.
                ImageService.Instance.LoadUrl("https://www.stayportal.example" + item.Brandlogo)
                    .Into(propertyHolder.BrandLogoImageView);
            }
            propertyHolder.BrandLogoImageView.Visibility = ViewStates.Gone;
            if (item.IsFeatured)
            {

                propertyHolder.PropertyFeaturedTextView.Visibility = ViewStates.Visible;
            }
            else
            {
                propertyHolder.PropertyFeaturedTextView.Visibility = ViewStates.Gone;
            }

            // Makes the children draw only inside the parent layout's outline.
            propertyHolder.ParentLinearLayout.ClipToOutline = true;

            // The sustainability block shows the first sustainable item's icon and label when the
            // list has any entries, and otherwise a localized default text with a bundled
            // drawable.
            if (item.Sustainability)
            {
                propertyHolder.SustainabilityLayout.Visibility = ViewStates.Visible;
                if (item.Susstainable.SustainableItems.Count > 0)
                {
                    // The icon is decoded through SvgDataResolver for both the image and its
                    // loading placeholder and downsampled to 64 by 64.
                    ImageService.Instance
                    .LoadUrl("https://www.stayportal.example" + item.Susstainable.SustainableItems[0].Icon)
                    .DownSample(64, 64)
                    .WithCustomDataResolver(new SvgDataResolver(64, 0, true))
                    .WithCustomLoadingPlaceholderDataResolver(new SvgDataResolver(64, 0, true))
                    .Into(propertyHolder.SustainablityImageView);
                    propertyHolder.SustanabilityTextView.Text = item.Susstainable.SustainableItems[0].Label;
                }
                else
                {
                    propertyHolder.SustanabilityTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_Sustainability_text;
                    propertyHolder.SustainablityImageView.SetImageResource(Resource.Drawable.sustainability_icon);
                }
            }
            else
            {
                propertyHolder.SustainabilityLayout.Visibility = ViewStates.Gone;
            }
            // Shows the non-participating message only for properties where DalvirenParticipating
            // is false; the error branches below hide it again.
            if (!item.DalvirenParticipating)
            {
                propertyHolder.NonDalvirenPropertyTextView.Visibility = ViewStates.Visible;

            }
            else
            {
                propertyHolder.NonDalvirenPropertyTextView.Visibility = ViewStates.Gone;
            }



            // A new image adapter is built from the item's gallery on each bind, replacing
            // whatever gallery the recycled pager showed.
            NativeBookingPropertyImageAdapter propertyImageAdapter = new NativeBookingPropertyImageAdapter(context, item.GalleryDetails);

            propertyHolder.propertyImageAdapter.Adapter = propertyImageAdapter;
            // Must follow setting the pager's adapter, since the tab dots are built from the
            // adapter attached to the pager.
            propertyHolder.tabLayout.SetupWithViewPager(propertyHolder.propertyImageAdapter);



          

            // External bookings show the item's external-link message instead of any rate, and the
            // return skips the login, rate and error handling below.
            if (item.ExternalBooking)
            {
                propertyHolder.NoRoomLayout.Visibility = ViewStates.Gone;
                propertyHolder.MinimunStayTextView.Visibility = ViewStates.Visible;
                propertyHolder.RatesLinearLayout.Visibility = ViewStates.Visible;
                propertyHolder.LoadingIcon.Visibility = ViewStates.Gone;
                propertyHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                propertyHolder.FromTextView.Visibility = ViewStates.Gone;
                propertyHolder.ExternalSiteMsgTV.Visibility = ViewStates.Visible;
                propertyHolder.ExternalSiteMsgTV.Text = item.DisplayExternalLinkMsg;
                propertyHolder.RateTextView.Visibility = ViewStates.Gone;
                propertyHolder.CurrencyTextView.Visibility = ViewStates.Gone;
                propertyHolder.StayOptionTextView.Visibility = ViewStates.Gone;
                return;
            }
            else
            {
                propertyHolder.ExternalSiteMsgTV.Visibility = ViewStates.Gone;
            }


            // The guest branch and the else branch apply the same rules step for step, so a change
            // to one has to be repeated in the other to keep both login types alike.
            if (nativebookingviewmodel?.LoginType == LoginType.GuestLogin)//GuestLogin
            {
                // An empty per-night rate string leads to the progress bar in place of rates; a
                // present rate plus an empty error message shows the price, while an error message
                // shows the error states.
                if (!String.IsNullOrEmpty(item.PerNightRatePrefCurr))
                {

                    if (string.IsNullOrEmpty(item.PropertyListErrorMsg))
                    {
                        propertyHolder.RatesLinearLayout.Visibility = ViewStates.Visible;
                        propertyHolder.FromTextView.Visibility = ViewStates.Visible;
                        propertyHolder.RateTextView.Visibility = ViewStates.Visible;
                        propertyHolder.CurrencyTextView.Visibility = ViewStates.Visible;
                        propertyHolder.StayOptionTextView.Visibility = ViewStates.Visible;
                        propertyHolder.LoadingIcon.Visibility = ViewStates.Gone;
                        propertyHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                        propertyHolder.NoRoomLayout.Visibility = ViewStates.Gone;

                        // The currency label comes from the locally stored preferred currency, not
                        // from the item.
                        propertyHolder.CurrencyTextView.Text = LocalStorageUtility.GetInstance().GetPreferredCurrency();
                        // Sorting by PriceForStay shows the total stay rate with the per-stay
                        // label; any other sort option shows the per-night rate with the per-night
                        // label. The leading space separates the number from the currency text.
                        if (nativebookingviewmodel?.PropertyInfoModel.SelectedStaySortOption == PropertyListSortingOptions.PriceForStay)
                        {
                            propertyHolder.RateTextView.Text = " " + item.DisplayTotalStayRatePrefCurr;
                            propertyHolder.StayOptionTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_Per_Stay_text;

                        }
                        else
                        {
                            propertyHolder.RateTextView.Text = " " + item.DisplayPerNightRatePrefCurr;
                            propertyHolder.StayOptionTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_Per_Night_text;
                        }

                    }
                    else
                    {
                        // With an error message the rate block and spinner are hidden and one of
                        // three messages is chosen in priority order: promo, minimum stay, then
                        // the generic no-room message.
                        propertyHolder.RatesLinearLayout.Visibility = ViewStates.Gone;
                        propertyHolder.LoadingIcon.Visibility = ViewStates.Gone;

                        propertyHolder.NonDalvirenPropertyTextView.Visibility = ViewStates.Gone;
                        // The minimum-length-of-stay text is computed before the promo check, but
                        // it is shown only when no promo code is applied and the returned string
                        // is non-empty.
                        var minimumLOS = nativebookingviewmodel.CheckMinLengthOfStay(item.MinLengthOfStay);
                        if (nativebookingviewmodel.IsPromoCodeApplied)
                        {
                            // With a promo code applied the item's error text is shown without the
                            // error icon.
                            propertyHolder.NoRoomLayout.Visibility = ViewStates.Visible;
                            propertyHolder.NORoomIconImageLayout.Visibility = ViewStates.Gone;
                            propertyHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                            propertyHolder.NoRoomTextView.Text = item.PropertyListErrorMsg;
                        }
                        else if (!string.IsNullOrEmpty(minimumLOS))
                        {
                            propertyHolder.MinimunStayTextView.Visibility = ViewStates.Visible;
                            propertyHolder.NoRoomLayout.Visibility = ViewStates.Gone;
                            propertyHolder.MinimunStayTextView.Text = minimumLOS;
                        }
                        else
                        {
                            // The fallback shows the same error text as the promo case, but with
                            // the error icon visible.
                            propertyHolder.NoRoomLayout.Visibility = ViewStates.Visible;
                            propertyHolder.NORoomIconImageLayout.Visibility = ViewStates.Visible;
                            propertyHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                            propertyHolder.NoRoomTextView.Text = item.PropertyListErrorMsg;
                        }
                    }

                }
                else
                {
                    // No per-night rate yet: the rate block and both messages are hidden and only
                    // the progress bar shows.
                    propertyHolder.NoRoomLayout.Visibility = ViewStates.Gone;
                    propertyHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                    propertyHolder.RatesLinearLayout.Visibility = ViewStates.Gone;
                    propertyHolder.LoadingIcon.Visibility = ViewStates.Visible;
                }
            }
            else
            {
                // Same sequence as the guest branch: rates when a per-night rate exists and there
                // is no error, error messages when there is an error, spinner when no rate exists.
                if (!String.IsNullOrEmpty(item.PerNightRatePrefCurr))
                {

                    if (string.IsNullOrEmpty(item.PropertyListErrorMsg))
                    {
                        propertyHolder.RatesLinearLayout.Visibility = ViewStates.Visible;
                        propertyHolder.FromTextView.Visibility = ViewStates.Visible;
                        propertyHolder.RateTextView.Visibility = ViewStates.Visible;
                        propertyHolder.CurrencyTextView.Visibility = ViewStates.Visible;
                        propertyHolder.StayOptionTextView.Visibility = ViewStates.Visible;
                        propertyHolder.LoadingIcon.Visibility = ViewStates.Gone;
                        propertyHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                        propertyHolder.NoRoomLayout.Visibility = ViewStates.Gone;

                        propertyHolder.CurrencyTextView.Text = LocalStorageUtility.GetInstance().GetPreferredCurrency();
                        // As in the guest branch, the selected sort option decides whether the
                        // total stay rate or the per-night rate is shown, along with the matching
                        // label.
                        if (nativebookingviewmodel?.PropertyInfoModel.SelectedStaySortOption == PropertyListSortingOptions.PriceForStay)
                        {
                            propertyHolder.RateTextView.Text = " " + item.DisplayTotalStayRatePrefCurr;
                            propertyHolder.StayOptionTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_Per_Stay_text;

                        }
                        else
                        {
                            propertyHolder.RateTextView.Text = " " + item.DisplayPerNightRatePrefCurr;
                            propertyHolder.StayOptionTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_Per_Night_text;
                        }
                    }
                    else
                    {
                        propertyHolder.RatesLinearLayout.Visibility = ViewStates.Gone;
                        propertyHolder.LoadingIcon.Visibility = ViewStates.Gone;

                        propertyHolder.NonDalvirenPropertyTextView.Visibility = ViewStates.Gone;
                        // The returned string decides the middle case: non-empty shows it as the
                        // minimum-stay message, and empty falls through to the generic no-room
                        // layout.
                        var minimumLOS = nativebookingviewmodel.CheckMinLengthOfStay(item.MinLengthOfStay);
                        if (nativebookingviewmodel.IsPromoCodeApplied)
                        {
                            propertyHolder.NoRoomLayout.Visibility = ViewStates.Visible;
                            propertyHolder.NORoomIconImageLayout.Visibility = ViewStates.Gone;
                            propertyHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                            propertyHolder.NoRoomTextView.Text = item.PropertyListErrorMsg;
                        }
                        else if (!string.IsNullOrEmpty(minimumLOS))
                        {
                            propertyHolder.MinimunStayTextView.Visibility = ViewStates.Visible;
                            propertyHolder.NoRoomLayout.Visibility = ViewStates.Gone;
                            propertyHolder.MinimunStayTextView.Text = minimumLOS;
                        }
                        else
                        {
                            propertyHolder.NoRoomLayout.Visibility = ViewStates.Visible;
                            propertyHolder.NORoomIconImageLayout.Visibility = ViewStates.Visible;
                            propertyHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                            propertyHolder.NoRoomTextView.Text = item.PropertyListErrorMsg;
                        }
                    }

                }
                else
                {
                    // Loading state for the non-guest branch, matching the guest one.
                    propertyHolder.NoRoomLayout.Visibility = ViewStates.Gone;
                    propertyHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                    propertyHolder.RatesLinearLayout.Visibility = ViewStates.Gone;
                    propertyHolder.LoadingIcon.Visibility = ViewStates.Visible;
                }
            }
        }

        /// <summary>
        /// Every row uses the same layout; viewType is not consulted.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Inflating with attachToRoot false lets the RecyclerView attach the row itself while
            // still applying the parent's layout parameters.
            var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.native_booking_property_result_adapter, parent, false);
            // The two callbacks are passed as delegates so the holder can report positions back to
            // this adapter without holding a reference to it.
            return new PropertyResultListViewHolder(view, OnClick, ViewRatesClick);
        }



        public override int ItemCount { get => bookingpropertylist.Count; }

        /// <summary>
        /// Replaces the contents rather than the reference, then redraws all rows with
        /// NotifyDataSetChanged.
        /// </summary>
        public void UpdateList(List<BookingPropertyList> updatedpropertylist)
        {
            bookingpropertylist.Clear();
            bookingpropertylist.AddRange(updatedpropertylist);
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Looks up the property by the clicked position and forwards the whole item to the
        /// listener.
        /// </summary>
        void ViewRatesClick(int position)
        {
            mListener.CallApartmentDetailsFromScreen(bookingpropertylist[position]);
        }

        /// <summary>
        /// Does nothing when no handler is subscribed.
        /// </summary>
        void OnClick(int obj)
        {
            if (ItemClick != null)
            {
                ItemClick.Invoke(this, obj);
            }
        }

        /// <summary>
        /// Caches the row's views once per inflated layout so binding does not repeat FindViewById
        /// lookups.
        /// </summary>
        public class PropertyResultListViewHolder : RecyclerView.ViewHolder
        {


            public DalvirenCustomTextView CurrencyTextView;
            public DalvirenCustomTextView RateTextView;
            public DalvirenCustomTextView StayOptionTextView;

            public DalvirenCustomTextView DestinationTextView;

            /// <summary>
            /// Despite its name this field holds the ViewPager for the photo gallery; its adapter
            /// is set during binding.
            /// </summary>
            public ViewPager propertyImageAdapter;
            public TabLayout tabLayout;
            public ImageView BrandLogoImageView;
            public ImageView SustainablityImageView;
            public DalvirenCustomTextView PropertyFeaturedTextView;
            public DalvirenCustomTextView SustanabilityTextView;
            public LinearLayout ParentLinearLayout;
            
            public ProgressBar LoadingIcon;
            public DalvirenCustomTextView NonDalvirenPropertyTextView;
            public DalvirenCustomTextView FromTextView;
            public DalvirenCustomTextView ExternalSiteMsgTV;
            public DalvirenCustomButton ViewRatesButton;
            public DalvirenCustomTextView MinimunStayTextView;
            public DalvirenCustomTextView NoRoomTextView;
            public RelativeLayout NoRoomLayout;
            public RelativeLayout RatesLinearLayout;
            public RelativeLayout NORoomIconImageLayout;
            public RelativeLayout SustainabilityLayout;

            /// <summary>
            /// Looks up each view by its resource id and wires both click handlers once, when the
            /// holder is created.
            /// </summary>
            public PropertyResultListViewHolder(View itemview, Action<int> listener, Action<int> viewratesclick) : base(itemview)
            {
                BrandLogoImageView = itemview.FindViewById<ImageView>(Resource.Id.imgBrandLogo);
                DestinationTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.txtDestination);
                CurrencyTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.CurrencyTextView);
                RateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.RateTextView);
                StayOptionTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.stayOptionTextView);
                propertyImageAdapter = itemview.FindViewById<ViewPager>(Resource.Id.propertyImageAdapter);
                tabLayout = itemview.FindViewById<TabLayout>(Resource.Id.tabDots);
                PropertyFeaturedTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.propertyFeaturedTextView);
                RatesLinearLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.ratesLinearLayout);
                ParentLinearLayout = itemview.FindViewById<LinearLayout>(Resource.Id.parentLinearLayout);
                LoadingIcon = itemview.FindViewById<ProgressBar>(Resource.Id.loadingIcon);
                NonDalvirenPropertyTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.nonDalvirenMsgTextView);
                FromTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.fromTextView);
                ExternalSiteMsgTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.externalSiteMsgTV);
                ViewRatesButton = itemview.FindViewById<DalvirenCustomButton>(Resource.Id.viewRatesButton);
                MinimunStayTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.minimumStay);
                NoRoomTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.noRoomTxtView);
                NoRoomLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.noRoomLayout);
                SustanabilityTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.SustainabilityTextView);
                SustainablityImageView = itemview.FindViewById<ImageView>(Resource.Id.SustainabilityImageView);
                NORoomIconImageLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.errorIconImageLayout);
                SustainabilityLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.SustainabilityLayout);
               
                // Position is read when the click happens, so after recycling the handler reports
                // the row the holder is currently bound to.
                ViewRatesButton.Click += (sender, e) => viewratesclick(Position);

                // A tap anywhere else on the row goes to the row listener; the button's own click
                // handler is attached separately above.
                itemview.Click += (sender, e) => listener(Position);
            }
        }
      
    }



}
