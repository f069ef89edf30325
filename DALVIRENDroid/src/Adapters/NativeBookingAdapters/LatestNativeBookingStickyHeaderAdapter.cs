/*
 * Feeds a RecyclerView from one flat list of BookingPropertyList entries, where each entry's
 * DisplayRowType decides whether it is drawn as a section header or as a property row.
 * GetItemViewType reports that type, OnCreateViewHolder inflates the matching layout and wires the
 * click callbacks, and OnBindViewHolder fills the holder. Property rows go through
 * BindRowDataViewHolder, which takes text from the view model's Language strings and shows or
 * hides panels according to the property's booking, rate and error state. The adapter keeps the
 * caller's list itself, and UpdateList refills that list in place before asking for a full rebind.
 * Tapping a row raises ItemClick, and the rates button passes the tapped entry to the listener.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using DALVIREN.Droid.CustomRenderers;
using FFImageLoading;
using System.Collections.Generic;
using Android.Support.V7.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Core.Configurations;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using FFImageLoading.Svg.Platform;

namespace DALVIREN.Droid.Adapters.NativeBookingAdapters
{
    /// <summary>
    /// Headers and rows share one list, so every position a holder reports indexes straight into
    /// bookingpropertylist.
    /// </summary>
    public class LatestNativeBookingStickyHeaderAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Passed to each NativeBookingPropertyImageAdapter created while binding a row's gallery.
        /// </summary>
        Context context;
        /// <summary>
        /// The constructor stores the caller's list reference without copying it, so the Clear and
        /// AddRange in UpdateList also change the list the caller holds.
        /// </summary>
        public List<BookingPropertyList> bookingpropertylist;
        /// <summary>
        /// Compared against each entry's DisplayRowType. Both OnCreateViewHolder and
        /// OnBindViewHolder treat any value other than HEADER_TYPE as a row, so ROW_TYPE is never
        /// checked directly.
        /// </summary>
        public static int HEADER_TYPE = 301;
        public static int ROW_TYPE = 302;
        /// <summary>
        /// Supplies the localized strings, login type, sort option, promo-code flag and
        /// minimum-stay check that row binding reads.
        /// </summary>
        NativeBookingViewModel nativebookingviewmodel;
        /// <summary>
        /// Receives the full entry when a row's rates button is tapped.
        /// </summary>
        INativeBookingPropertySectionAdapter mListener;
        /// <summary>
        /// Stores the arguments as given and checks none for null. A null list would fail at the
        /// first ItemCount read.
        /// </summary>
        public LatestNativeBookingStickyHeaderAdapter(Context context, List<BookingPropertyList> propertyList, NativeBookingViewModel nativebookingviewmodel1, INativeBookingPropertySectionAdapter listener)
        {
            this.context = context;
            this.bookingpropertylist = propertyList;
            this.nativebookingviewmodel = nativebookingviewmodel1;
            mListener = listener;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // GetItemViewType reads the same DisplayRowType, so the holder cast below matches the
            // holder OnCreateViewHolder built for this position.
            var item = bookingpropertylist[position];
            if (item.DisplayRowType == HEADER_TYPE)
            {
                // The as-cast yields null for any other holder type, so this branch depends on the
                // header layout having been created for HEADER_TYPE.
                SectionHeaderViewHolder viewHolder = holder as SectionHeaderViewHolder;
		// Both the title and the whole header item are hidden on every bind. The text assigned
		// below still updates the TextView.
		viewHolder.TitleTextView.Visibility = ViewStates.Gone;
                viewHolder.ItemView.Visibility = ViewStates.Gone;
                // Headers are matched to the first list entry by name. For example, if entry 0 is
                // named "Paris", a later header also named "Paris" gets an empty title, and any
                // other header shows its own name.
                if (bookingpropertylist[0].PropertyName == item.PropertyName)
                {
                    viewHolder.TitleTextView.Text = "";
                }
                else
                {
                    viewHolder.TitleTextView.Text = item.PropertyName;
                }
            }
            else
            {
                SectionRowViewHolder viewHolder = holder as SectionRowViewHolder;
                BindRowDataViewHolder(viewHolder, item);
            }
        }
        /// <summary>
        /// Holders are recycled, so each branch sets visibility explicitly on the views it touches.
        /// That prevents a previously bound property's badges, rates or messages from staying
        /// visible.
        /// </summary>
        void BindRowDataViewHolder(SectionRowViewHolder viewHolder, BookingPropertyList SelectedProperty)
        {
            viewHolder.DestinationTextView.Text = SelectedProperty.PropertyName;
            viewHolder.FromTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_From_text;
            viewHolder.NonDalvirenPropertyTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_DALVIREN_Non_Participating_Msg_text;
            viewHolder.ViewRatesButton.Text = nativebookingviewmodel.Language.NB_Property_Result_View_Rates;
            // The logo is requested only when the entry has a path, which is appended to a fixed
            // host prefix. The logo view is then set Gone on every bind, whatever the path.
            if (!string.IsNullOrEmpty(SelectedProperty.Brandlogo))
            {
                ImageService.Instance.LoadUrl("https://www.residences.example" + SelectedProperty.Brandlogo).Into(viewHolder.BrandLogoImageView);
            }
            viewHolder.BrandLogoImageView.Visibility = ViewStates.Gone;
            // The featured badge shows only when IsFeatured is true. Any other value hides it, so
            // a recycled row doesn't keep an old badge.
            if (SelectedProperty.IsFeatured == true)
            {
                viewHolder.PropertyFeaturedTextView.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.PropertyFeaturedTextView.Visibility = ViewStates.Gone;
            }
            // Clips child views to the parent layout's outline, so content such as gallery images
            // stays inside the shape of the row's background.
            viewHolder.ParentLinearLayout.ClipToOutline = true;
            // When Sustainability is true, Susstainable and its SustainableItems are dereferenced,
            // so they must be non-null in that case.
            if (SelectedProperty.Sustainability)
            {
                viewHolder.SustainabilityLayout.Visibility = ViewStates.Visible;
                // Only the first sustainable item is shown. With three items, only item 0's icon
                // and label appear.
                if (SelectedProperty.Susstainable.SustainableItems.Count > 0)
                {
                    // The icon is decoded as SVG through SvgDataResolver at 64 and downsampled to
                    // 64x64. The loading placeholder uses the same resolver.
                    ImageService.Instance
           .LoadUrl("https://www.residences.example" + SelectedProperty.Susstainable.SustainableItems[0].Icon)
           .DownSample(64, 64)
           .WithCustomDataResolver(new SvgDataResolver(64))
           .WithCustomLoadingPlaceholderDataResolver(new SvgDataResolver(64)).Into(viewHolder.SustainablityImageView);

                    viewHolder.SustanabilityTextView.Text = SelectedProperty.Susstainable.SustainableItems[0].Label;
                }
                else
                {
                    // With an empty item list, the row falls back to the generic localized label
                    // and the bundled drawable.
                    viewHolder.SustanabilityTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_Sustainability_text;
                    viewHolder.SustainablityImageView.SetImageResource(Resource.Drawable.sicon);
                }



            }
            else
            {
                viewHolder.SustainabilityLayout.Visibility = ViewStates.Gone;
            }
            // This sets the non-participating message from the flag, but the error branches
            // further down hide it again whatever the flag says.
            if (SelectedProperty.DalvirenParticipating == false)
            {
                viewHolder.NonDalvirenPropertyTextView.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.NonDalvirenPropertyTextView.Visibility = ViewStates.Gone;
            }
            // A new gallery adapter is made on every bind. Linking the TabLayout to the ViewPager
            // makes the tabs follow the pages of the newly bound property.
            var adapter = new NativeBookingPropertyImageAdapter(context, SelectedProperty.GalleryDetails);
            viewHolder.propertyImageAdapter.Adapter = adapter;
            viewHolder.tabLayout.SetupWithViewPager(viewHolder.propertyImageAdapter);
            // External bookings skip rate display altogether and show DisplayExternalLinkMsg
            // instead. MinimunStayTextView is set Visible and then Gone, so it ends up hidden.
            if (SelectedProperty.ExternalBooking)
            {
                viewHolder.NoRoomLayout.Visibility = ViewStates.Gone;
                viewHolder.MinimunStayTextView.Visibility = ViewStates.Visible;
                viewHolder.RatesLinearLayout.Visibility = ViewStates.Visible;
                viewHolder.LoadingIcon.Visibility = ViewStates.Gone;
                viewHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                viewHolder.FromTextView.Visibility = ViewStates.Gone;
                viewHolder.ExternalSiteMsgTV.Visibility = ViewStates.Visible;
                viewHolder.ExternalSiteMsgTV.Text = SelectedProperty.DisplayExternalLinkMsg;
                viewHolder.RateTextView.Visibility = ViewStates.Gone;
                viewHolder.CurrencyTextView.Visibility = ViewStates.Gone;
                viewHolder.StayOptionTextView.Visibility = ViewStates.Gone;
            }
            else
            {
                viewHolder.ExternalSiteMsgTV.Visibility = ViewStates.Gone;

                // Both branches below run the same steps, so the rate area looks the same whatever
                // the login type.
                if (nativebookingviewmodel?.LoginType == LoginType.LoginState)
                {
                    // An empty PerNightRatePrefCurr sends the row to the else branch, which hides
                    // the rate, no-room and minimum-stay views and shows only the progress bar.
                    if (!string.IsNullOrEmpty(SelectedProperty.PerNightRatePrefCurr))
                    {
                        // With a rate and no error message, the full rate line is shown, and the
                        // loading, minimum-stay and no-room views are hidden.
                        if (string.IsNullOrEmpty(SelectedProperty.PropertyListErrorMsg))
                        {
                            viewHolder.RatesLinearLayout.Visibility = ViewStates.Visible;
                            viewHolder.FromTextView.Visibility = ViewStates.Visible;
                            viewHolder.RateTextView.Visibility = ViewStates.Visible;
                            viewHolder.CurrencyTextView.Visibility = ViewStates.Visible;
                            viewHolder.StayOptionTextView.Visibility = ViewStates.Visible;
                            viewHolder.LoadingIcon.Visibility = ViewStates.Gone;
                            viewHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                            viewHolder.NoRoomLayout.Visibility = ViewStates.Gone;
                            // The currency label comes from locally stored preferences, not from
                            // the property entry.
                            viewHolder.CurrencyTextView.Text = Droid.LocalStorage.LocalStorageUtility.GetInstance().GetPreferredCurrency();
                            // The PriceAscending sort shows the total stay rate with the per-stay
                            // label, and every other sort shows the per-night rate with the
                            // per-night label. The leading space separates the amount from the
                            // currency, as in "EUR" followed by " 450".
                            if (nativebookingviewmodel?.PropertyInfoModel.SelectedStaySortOption == PropertyListSortingOptions.PriceAscending)
                            {
                                viewHolder.RateTextView.Text = " " + SelectedProperty.DisplayTotalStayRatePrefCurr;
                                viewHolder.StayOptionTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_Per_Stay_text;
                            }
                            else

                            {

                                viewHolder.RateTextView.Text = " " + SelectedProperty.DisplayPerNightRatePrefCurr;
                                viewHolder.StayOptionTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_Per_Night_text;

                            }

                        }
                        else
                        {
                            // When an error message is present, three outcomes apply in order. If
                            // a promo code is applied, the error text shows without its icon.
                            // Otherwise, a non-empty minimum-stay message replaces it. Otherwise,
                            // the error text shows with its icon.
                            viewHolder.RatesLinearLayout.Visibility = ViewStates.Gone;
                            viewHolder.LoadingIcon.Visibility = ViewStates.Gone;
                            viewHolder.NonDalvirenPropertyTextView.Visibility = ViewStates.Gone;
                            // The result is used as display text only when it is non-empty, and it
                            // is ignored whenever a promo code is applied.
                            var minstaynight = nativebookingviewmodel.CheckMinLengthOfStay(SelectedProperty.MinLengthOfStay);

                            if (nativebookingviewmodel.IsPromoCodeApplied == true)
                            {
                                viewHolder.NoRoomLayout.Visibility = ViewStates.Visible;
                                viewHolder.NORoomIconImageLayout.Visibility = ViewStates.Gone;
                                viewHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                                viewHolder.NoRoomTextView.Text = SelectedProperty.PropertyListErrorMsg;
                            }
                            else if (!string.IsNullOrEmpty(minstaynight))
                            {
                                viewHolder.MinimunStayTextView.Visibility = ViewStates.Visible;
                                viewHolder.NoRoomLayout.Visibility = ViewStates.Gone;
                                viewHolder.MinimunStayTextView.Text = minstaynight;
                            }
                            else
                            {
                                viewHolder.NoRoomLayout.Visibility = ViewStates.Visible;
                                viewHolder.NORoomIconImageLayout.Visibility = ViewStates.Visible;
                                viewHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                                viewHolder.NoRoomTextView.Text = SelectedProperty.PropertyListErrorMsg;

                            }
                        }
                    }
                    else
                    {
                        // No rate yet: only the loading spinner is visible.
                        viewHolder.NoRoomLayout.Visibility = ViewStates.Gone;
                        viewHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                        viewHolder.RatesLinearLayout.Visibility = ViewStates.Gone;
                        viewHolder.LoadingIcon.Visibility = ViewStates.Visible;
                    }
                }
                else
                {
                    // Same rate, error and loading handling as the branch above, for login types
                    // other than LoginState.
                    if (!string.IsNullOrEmpty(SelectedProperty.PerNightRatePrefCurr))
                    {
                        if (string.IsNullOrEmpty(SelectedProperty.PropertyListErrorMsg))
                        {
                            viewHolder.RatesLinearLayout.Visibility = ViewStates.Visible;
                            viewHolder.FromTextView.Visibility = ViewStates.Visible;
                            viewHolder.RateTextView.Visibility = ViewStates.Visible;
                            viewHolder.CurrencyTextView.Visibility = ViewStates.Visible;
                            viewHolder.StayOptionTextView.Visibility = ViewStates.Visible;
                            viewHolder.LoadingIcon.Visibility = ViewStates.Gone;
                            viewHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                            viewHolder.NoRoomLayout.Visibility = ViewStates.Gone;
                            viewHolder.CurrencyTextView.Text = Droid.LocalStorage.LocalStorageUtility.GetInstance().GetPreferredCurrency();

                            // Same sort choice as above: the total stay rate for PriceAscending,
                            // otherwise the per-night rate.
                            if (nativebookingviewmodel?.PropertyInfoModel.SelectedStaySortOption == PropertyListSortingOptions.PriceAscending)
                            {
                                viewHolder.RateTextView.Text = " " + SelectedProperty.DisplayTotalStayRatePrefCurr;
                                viewHolder.StayOptionTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_Per_Stay_text;
                            }
                            else

                            {

                                viewHolder.RateTextView.Text = " " + SelectedProperty.DisplayPerNightRatePrefCurr;
                                viewHolder.StayOptionTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_Per_Night_text;

                            }

                        }
                        else
                        {
                            // Same precedence as above: promo error without icon, then
                            // minimum-stay message, then error with icon.
                            viewHolder.RatesLinearLayout.Visibility = ViewStates.Gone;
                            viewHolder.LoadingIcon.Visibility = ViewStates.Gone;
                            viewHolder.NonDalvirenPropertyTextView.Visibility = ViewStates.Gone;
                            var minstaynight = nativebookingviewmodel.CheckMinLengthOfStay(SelectedProperty.MinLengthOfStay);

                            if (nativebookingviewmodel.IsPromoCodeApplied == true)
                            {
                                viewHolder.NoRoomLayout.Visibility = ViewStates.Visible;
                                viewHolder.NORoomIconImageLayout.Visibility = ViewStates.Gone;
                                viewHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                                viewHolder.NoRoomTextView.Text = SelectedProperty.PropertyListErrorMsg;
                            }
                            else if (!string.IsNullOrEmpty(minstaynight))
                            {
                                viewHolder.MinimunStayTextView.Visibility = ViewStates.Visible;
                                viewHolder.NoRoomLayout.Visibility = ViewStates.Gone;
                                viewHolder.MinimunStayTextView.Text = minstaynight;
                            }
                            else
                            {
                                viewHolder.NoRoomLayout.Visibility = ViewStates.Visible;
                                viewHolder.NORoomIconImageLayout.Visibility = ViewStates.Visible;
                                viewHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                                viewHolder.NoRoomTextView.Text = SelectedProperty.PropertyListErrorMsg;

                            }
                        }
                    }
                    else
                    {
                        // No rate yet: only the loading spinner is visible.
                        viewHolder.NoRoomLayout.Visibility = ViewStates.Gone;
                        viewHolder.MinimunStayTextView.Visibility = ViewStates.Gone;
                        viewHolder.RatesLinearLayout.Visibility = ViewStates.Gone;
                        viewHolder.LoadingIcon.Visibility = ViewStates.Visible;
                    }
                }
            }


        }

        /// <summary>
        /// The entry's own DisplayRowType becomes the view type, so OnCreateViewHolder gets
        /// HEADER_TYPE or some other value treated as a row.
        /// </summary>
        public override int GetItemViewType(int position) => bookingpropertylist[position].DisplayRowType;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            if (viewType == HEADER_TYPE)
            {
                // Inflates without attaching to the parent, because the RecyclerView attaches the
                // view itself.
                var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.viewholder_headertitle, parent, false);
                return new SectionHeaderViewHolder(view);
            }
            else
            {
                var view = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.viewholder_rowdata, parent, false);
                // The row holder gets OnClick for taps on the whole row and a lambda for its rates
                // button. Both receive the holder's position at the moment of the click.
                var viewHolder = new SectionRowViewHolder(view, OnClick, (int position) => { ViewRatesClick(position); });
                return viewHolder;
            }
        }

        /// <summary>
        /// The list is cleared before it is refilled. If the argument is the same instance as
        /// bookingpropertylist, the list ends up empty.
        /// </summary>
        public void UpdateList(List<BookingPropertyList> updatedpropertylist)
        {
            bookingpropertylist.Clear();
            bookingpropertylist.AddRange(updatedpropertylist);
            // Rebinds every visible holder, because no per-item change notification is sent.
            NotifyDataSetChanged();
        }

        /// <summary>
        /// The position indexes the current list, so a click after UpdateList resolves against the
        /// new contents.
        /// </summary>
        void ViewRatesClick(int position)
        {
            mListener.CallApartmentDetailsFromScreen(bookingpropertylist[position]);
        }

        /// <summary>
        /// Holds only the title view of the header layout.
        /// </summary>
        public class SectionHeaderViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView TitleTextView;

            public SectionHeaderViewHolder(View itemview) : base(itemview)
            {
                TitleTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.title_tv);
            }
        }

        /// <summary>
        /// Raised with the adapter as sender and the clicked position as argument. The
        /// null-conditional call makes a click with no subscribers do nothing.
        /// </summary>
        public event EventHandler<int> ItemClick;
        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }
        /// <summary>
        /// Looks up every child view once when the holder is created, so binding only sets values
        /// and visibility.
        /// </summary>
        public class SectionRowViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView CurrencyTextView;
            public DalvirenCustomTextView RateTextView;
            public DalvirenCustomTextView StayOptionTextView;
            public DalvirenCustomTextView DestinationTextView;
            /// <summary>
            /// The gallery pager, which BindRowDataViewHolder gives a fresh adapter on each bind.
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
            /// The handlers are attached once per holder, not per bind, so rebinding doesn't stack
            /// them. Position is read when the click happens, so it reflects whichever entry the
            /// holder currently shows.
            /// </summary>
            public SectionRowViewHolder(View itemview, Action<int> listener, Action<int> viewratesclick) : base(itemview)
            {
                BrandLogoImageView = itemview.FindViewById<ImageView>(Resource.Id.Propertylist_Brand_icon);
                DestinationTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.PropertyName_TextView);
                CurrencyTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.Currency_TextView);
                RateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.Rate_TextView);
                StayOptionTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.StayOption_TextView);
                propertyImageAdapter = itemview.FindViewById<ViewPager>(Resource.Id.propertyvpager);
                tabLayout = itemview.FindViewById<TabLayout>(Resource.Id.tab_layout);
                PropertyFeaturedTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.PropertyFeaturedTextView);
                RatesLinearLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.RatesLayout);
                ParentLinearLayout = itemview.FindViewById<LinearLayout>(Resource.Id.parentLayoutContainerLinearLayout);
                LoadingIcon = itemview.FindViewById<ProgressBar>(Resource.Id.loadingIcon_progress);
                NonDalvirenPropertyTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.NonDalviren_message_textview);
                FromTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.From_TextView);
                ExternalSiteMsgTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ExternalSite_Msg_textView);
                ViewRatesButton = itemview.FindViewById<DalvirenCustomButton>(Resource.Id.ViewRates_Button);
                MinimunStayTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.MinimunStayTextView);
                NoRoomTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.No_Room_TextView);
                NoRoomLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.no_room_layout);
                SustanabilityTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.Sustainability_TextView);
                NORoomIconImageLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.No_Room_IconImage_Layout);
                SustainabilityLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.Sustainability_layout);
                SustainablityImageView = itemview.FindViewById<ImageView>(Resource.Id.Sustainabilityicon);

                // The rates button passes the position on to ViewRatesClick through the lambda
                // given by OnCreateViewHolder.
                ViewRatesButton.Click += delegate
                {
                    viewratesclick(Position);
                };
                itemview.Click += (sender, e) => listener(Position);
            }


        }


        /// <summary>
        /// Counts headers and rows together, because both live in the same list.
        /// </summary>
        public override int ItemCount
        {
            get
            {
                return bookingpropertylist.Count;
            }
        }
    }
}
