/*
 * Shows the property search results for a booking search. It has a top bar that sums up the search
 * and controls for sort, filter and price display, and it sends taps on a property to its detail
 * page, its room listing or an external booking link. All data lives in the NativeBookingViewModel
 * passed to the constructor. InitializeData reads that view model and switches between the result
 * list, a no-results view and a no-match-for-filters view, then builds either a sectioned adapter
 * with sticky headers or a flat adapter. Refresh, filter and sort changes recompute in the view
 * model and call InitializeData again, while a background search started at view creation only
 * refreshes the existing adapter on the UI thread. Every navigation adds a new fragment into
 * containerViewId on the back stack and passes the same view model on.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.OS;
using Android.Views;
using Android.Content;
using Android.Widget;
using Android.Support.V7.Widget;
using Android.Support.V4.App;
using Android.Net;
using DALVIREN.Droid.Adapters;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.AndroidHelpers;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Models;
using DALVIREN.Droid.Adapters.NativeBookingAdapters;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingPropertyResultFragment : Android.Support.V4.App.Fragment, INativeBookingPropertyResultFragment, INativeBookingPropertySectionAdapter, DalvirenStickyHeaderItemDecoration.SectionCallback
    {
        /// <summary>
        /// Result list; it gets its LinearLayoutManager in InitializeView and its adapter and
        /// decorations in InitializeAdapterContent.
        /// </summary>
        private RecyclerView PropertyList;
        LinearLayoutManager mLayoutManager;
        private NativeBookingViewModel nativebookingviewmodel;
        /// <summary>
        /// Id of the container that every pushed fragment is added into; it stays 0 when the
        /// fragment is built through the parameterless constructor.
        /// </summary>
        int containerViewId;
        public DalvirenCustomTextView ShowPricePerTV, PropertyFoundTextView;
        RelativeLayout SortyRelLayout, FilterRelLayout;
        ImageView SortSelectedImageview;
        DalvirenCustomTextView FilterCountTextView;
        ImageView BackButton, EditDataButton;
        DalvirenCustomTextView TopBarDestinationTitle, TopbarDateTitle, TopBarDesciptionTitle;
        INativeBookingSearchListFragment SearchListListener;
        LinearLayout RecyclerLinearLayout, RecyclerNodataLayout, BookingInfoTopBarLayout, NoDataForAppliedFilter;
        RelativeLayout BookPointsRelLayout;
        DalvirenCustomButton RefreshDataButton;
        BookingSearchPropertyList BookingSearchPropertyList;
        /// <summary>
        /// isselectedPropertyfound is set when a "Selected Property" or "Featured" group is
        /// present. IsSortFilterApplied is only set in ReloadPropertiesUI. Both are passed to the
        /// next sticky header decoration.
        /// </summary>
        bool isselectedPropertyfound = false, IsSortFilterApplied = false;
        /// <summary>
        /// Created on the UI thread in OnCreateView, so runnables posted to it by the navigation
        /// helpers run on that thread.
        /// </summary>
        Handler GetApartmentListHandler;
        NativeBookingPropertyResultAdapter adapter;
        /// <summary>
        /// Flattened header-and-item rows for the sectioned layout; the item click handler,
        /// isSection and getSectionHeader all index into it by adapter position.
        /// </summary>
        List<BookingPropertyList> managedList;
        LatestNativeBookingStickyHeaderAdapter latestbookingadapter;

        /// <summary>
        /// Normal construction path: it shares the caller's view model, search list and listener,
        /// so changes made here are visible to the screen that opened this one.
        /// </summary>
        public NativeBookingPropertyResultFragment(int containerViewId1, NativeBookingViewModel nativebookingviewmodel1, INativeBookingSearchListFragment SearchListListener1,BookingSearchPropertyList BookingSearchPropertyList1)
        {
            containerViewId = containerViewId1;
            nativebookingviewmodel = nativebookingviewmodel1;
            SearchListListener = SearchListListener1;
            BookingSearchPropertyList = BookingSearchPropertyList1;
        }

        /// <summary>
        /// Parameterless path, which the framework uses when it recreates a fragment. It creates a
        /// view model with a null argument and an empty search list so later code finds objects
        /// instead of null, but containerViewId stays 0 and SearchListListener stays null.
        /// </summary>
        public NativeBookingPropertyResultFragment()
        {
            if (nativebookingviewmodel == null)
            {
                nativebookingviewmodel = new NativeBookingViewModel(null);
            }

            if(BookingSearchPropertyList == null)
            {
                BookingSearchPropertyList = new BookingSearchPropertyList();
            }
            
        }

        #region OnCreate
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        #endregion

        #region OnCreateView
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated without attaching to the container; the fragment manager attaches the
            // returned view.
            View view = inflater.Inflate(Resource.Layout.NativeBookingPropertyResultFragmentLayout, container, false);
            ChangeStatusBarColor();
            // Views must be found before InitializeData runs, because InitializeData writes
            // straight into these fields.
            InitializeView(view);
            InitializeData();
            if (GetApartmentListHandler == null)
            {
                // The no-argument Handler binds to the current thread's looper, which is the UI
                // thread during OnCreateView.
                GetApartmentListHandler = new Handler();
            }
            //Get latest lwst rate options in back
            CallRatePropertyListApi();

            return view;
        }
        #endregion

        #region OnResume
        /*call when fragment is actually visible to user*/
        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();
            // A direct cast, so a host activity of another type would throw; the ?. only guards
            // against a detached fragment, where Activity is null.
            var activity = (DashboardActivity)this.Activity;
            activity?.HideTabBar();
        }
        #endregion

        #region Change Status Bar Color
        private void ChangeStatusBarColor()
        {
            try
            {
                // Status bar colouring needs Lollipop or later, so older devices keep the default
                // bar.
                if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                    return;
                Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
                Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.app_icon_color)));
                // This assignment replaces the value set two lines above, so the decor view ends
                // with only LightStatusBar set.
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region Find and intitalize views
        /// <summary>
        /// Here we are finding Id's for views and setting onclick and other listeners.
        /// </summary>
        /// <param name="view"></param>
        private void InitializeView(View view)
        {
            #region back button
            BackButton = view.FindViewById<ImageView>(Resource.Id.backone);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;
            #endregion

            #region transparent top bar details
            TopBarDestinationTitle = view?.FindViewById<DalvirenCustomTextView>(Resource.Id.bookingheaderDesitnation);
            TopbarDateTitle = view?.FindViewById<DalvirenCustomTextView>(Resource.Id.bookingHeaddate);
            TopBarDesciptionTitle = view?.FindViewById<DalvirenCustomTextView>(Resource.Id.bookingheaddetails);
            EditDataButton = view.FindViewById<ImageView>(Resource.Id.editData);
            EditDataButton.Clickable = true;
            EditDataButton.Click += EditDataButton_Click;
            #endregion
            PropertyFoundTextView = view?.FindViewById<DalvirenCustomTextView>(Resource.Id.properyFoundTextview);

            PropertyList = view.FindViewById<RecyclerView>(Resource.Id.recycler_propertyresultlist);
            PropertyList.NestedScrollingEnabled = false;
            mLayoutManager = new LinearLayoutManager(Activity);
            PropertyList.SetLayoutManager(mLayoutManager);

            ShowPricePerTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.text_showpricePer);
            ShowPricePerTV.Click += OpenPriceDisplayBottomDialog;
            SortSelectedImageview = view.FindViewById<ImageView>(Resource.Id.sortselectedimageview);
            SortyRelLayout = view.FindViewById<RelativeLayout>(Resource.Id.sortimgbtnheader);
            SortyRelLayout.Clickable = true;
            SortyRelLayout.Click += SortyRelLayout_Click;
            FilterRelLayout = view.FindViewById<RelativeLayout>(Resource.Id.home_header_goto_filter);
            FilterCountTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.text_filtercount);
            FilterRelLayout.Clickable = true;
            FilterRelLayout.Click += FilterRelLayout_Click;
            RelativeLayout BottomLayout = view.FindViewById<RelativeLayout>(Resource.Id.relativeLayout2);
            // Guest logins remove the bottom padding of the bottom layout, while other login types
            // keep the layout's own padding.
            if (nativebookingviewmodel?.LoginType == LoginType.Guest)
            {
                BottomLayout.SetPadding(0, 0, 0, 0);
            }

            RefreshDataButton = view?.FindViewById<DalvirenCustomButton>(Resource.Id.refreshDataButton);
            // Re-runs the property list request and redraws, which lets the user retry from the
            // no-data layout.
            RefreshDataButton.Click += RefreshDataButton_Click;

            //Linear Layout initializing
            RecyclerLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.recylinearPropertyresult);
            RecyclerNodataLayout = view.FindViewById<LinearLayout>(Resource.Id.linearnodatalayout);
            BookPointsRelLayout = view.FindViewById<RelativeLayout>(Resource.Id.relativenobookpoints);
            BookingInfoTopBarLayout = view.FindViewById<LinearLayout>(Resource.Id.transparent_bookingdatabar);
            // The whole top summary bar shares the edit handler, so tapping anywhere on it opens
            // the search edit screen.
            BookingInfoTopBarLayout.Click += EditDataButton_Click;
            NoDataForAppliedFilter = view.FindViewById<LinearLayout>(Resource.Id.linearnodata_for_appliedfilter);
        }

        private void RefreshDataButton_Click(object sender, EventArgs e)
        {
            CallBookingPropertyList();
        }

        /// <summary>
        /// async void, so callers cannot await it. The loader stays up until the view model reload
        /// finishes, and then InitializeData redraws from the updated view model.
        /// </summary>
        private async void CallBookingPropertyList()
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            await nativebookingviewmodel?.BookingPropertyList();
            DalvirenProgressIndicator.Instance.StopLoader();

            //Getting UI data
            InitializeData();
        }
        #endregion


        #region EditDataButton_Click
        /// <summary>
        ///Here we are redirecting to calendar dialog . 
        /// </summary>
        private void EditDataButton_Click(object sender, EventArgs e)
        {
            // When the selected property had no rooms, the current destination is pushed back to
            // the search listener first, so the search screen opens with that destination.
            if (nativebookingviewmodel.IsNoRoomAvailableForSelectedProperty)
            {
                SearchListListener.UpdateDestinationAndFilterData(nativebookingviewmodel.PropertyInfoModel.SelectedDestinationType, nativebookingviewmodel.PropertyInfoModel.DisplayDestinationName, nativebookingviewmodel.SelectedDestionationInput);
            }
            var transaction = Activity.SupportFragmentManager.BeginTransaction();

            // Added over this fragment rather than replacing it, so this screen stays underneath
            // and is shown again when the search screen is popped.
            transaction.Add(containerViewId, new NativeBookingSearchListFragment(containerViewId, nativebookingviewmodel, nativebookingviewmodel.PropertyInfoModel.SelectedDestinationType, nativebookingviewmodel.SelectedDestionationInput, nativebookingviewmodel.DisplayDestinationName, BookingSearchPropertyList, true, false, null, false, false, null, false));
            transaction.SetTransition(FragmentTransaction.TransitFragmentFade);
            // A null back stack name lets the Back button undo this transaction.
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
        #endregion

        #region Handling Device Back Button
        private void BackButton_Click(object sender, EventArgs e)
        {
            // Same destination sync as in EditDataButton_Click, done before popping so the
            // previous screen sees it.
            if (nativebookingviewmodel.IsNoRoomAvailableForSelectedProperty)
            {
                SearchListListener.UpdateDestinationAndFilterData(nativebookingviewmodel.PropertyInfoModel.SelectedDestinationType, nativebookingviewmodel.PropertyInfoModel.DisplayDestinationName, nativebookingviewmodel.SelectedDestionationInput);
            }
            Activity.OnBackPressed();
        }
        #endregion

        #region OpenSoryByBottomSheet
        /// <summary>
        /// Here Sortby bottom click event.
        /// </summary>
        private void SortyRelLayout_Click(object sender, EventArgs e)
        {
            // false selects the sort mode of the shared bottom sheet; OpenPriceDisplayBottomDialog
            // passes true for the price display mode.
            OpenBottomSheet(false);
        }
        #endregion

        #region OpenFilter
        /// <summary>
        ///Here we are redirecting Filter dialog . 
        /// </summary>
        private void FilterRelLayout_Click(object sender, EventArgs e)
        {
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            // Passes this fragment so the filter screen can call back into it after filters
            // change.
            transaction.Add(containerViewId, new NativeBookingFilterFragment(nativebookingviewmodel, nativebookingviewmodel.PropertyInfoModel.DestinationFilteredList, this, false));
            transaction.SetTransition(FragmentTransaction.TransitFragmentFade);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }
        #endregion


        #region InitializeData
        /// <summary>
        ///Here we are  calinggetters in viewodel to update UI
        ///
        /// </summary>
        private void InitializeData()
        {
            //Showing property found with proper count message
            string PropertyFoundMessage = nativebookingviewmodel.DisplaypopertyFoundWithCount((nativebookingviewmodel.PropertyInfoModel.FilteredPropertyList?.Count>0) ? (nativebookingviewmodel.PropertyInfoModel.FilteredPropertyList.Count) : 0, nativebookingviewmodel.PropertyInfoModel.SelectedDestinationType);
            // Decides visibility from the message text; the branches below can still override it.
            if (string.IsNullOrEmpty(PropertyFoundMessage))
            {
                PropertyFoundTextView.Visibility = ViewStates.Gone;
            }
            else
            {
                PropertyFoundTextView.Visibility = ViewStates.Visible;
            }

            // Three outcomes. No properties in the response shows the no-data layout. Properties
            // returned but none left after filtering shows the applied-filter no-data layout.
            // Otherwise the list is shown. For example, 5 properties in the response with an empty
            // filtered list and an empty grouped list gives the applied-filter view.
            if (nativebookingviewmodel?.PropertyInfoModel?.BookingPropertyListResponse?.PropertyList?.Count > 0)
            {
                if (nativebookingviewmodel.PropertyInfoModel.FilteredPropertyList?.Count > 0 || nativebookingviewmodel.PropertyInfoModel.GroupedPropertyList?.Count > 0)
                {
                    RecyclerLinearLayout.Visibility = ViewStates.Visible;
                    RecyclerNodataLayout.Visibility = ViewStates.Gone;
                    NoDataForAppliedFilter.Visibility = ViewStates.Gone;
                    // Forced visible whenever there are rows, even if the earlier message check
                    // hid it.
                    PropertyFoundTextView.Visibility = ViewStates.Visible;
                    InitializeAdapterContent();
                }
                else
                {
                    RecyclerLinearLayout.Visibility = ViewStates.Gone;
                    NoDataForAppliedFilter.Visibility = ViewStates.Visible;
                    PropertyFoundTextView.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                RecyclerLinearLayout.Visibility = ViewStates.Gone;
                RecyclerNodataLayout.Visibility = ViewStates.Visible;
                PropertyFoundTextView.Visibility = ViewStates.Gone;
                NoDataForAppliedFilter.Visibility = ViewStates.Gone;
            }
            //Setting date rooms and adults
            TopBarDestinationTitle.Text = nativebookingviewmodel.GetDisplayPropertyListPageTitle();
            TopBarDesciptionTitle.Text = nativebookingviewmodel.GetDisplayPropertyListPageSubTitle();

            ShowPricePerTV.Text = nativebookingviewmodel.PropertyInfoModel.DisplaySelectedStayOption();
            // The small sort marker shows whenever any sort option is selected.
            if (nativebookingviewmodel?.PropertyInfoModel.SelectedSortOption != null)
            {
                SortSelectedImageview.Visibility = ViewStates.Visible;
            }
            else
            {
                SortSelectedImageview.Visibility = ViewStates.Gone;
            }
            if (nativebookingviewmodel.PropertyInfoModel.SelectedFilters?.Count > 0)
            {
                // For example, 3 selected filters shows the badge text "3"; zero or a null list
                // hides the badge.
                FilterCountTextView.Text = nativebookingviewmodel.PropertyInfoModel.SelectedFilters?.Count.ToString() ?? "";
                FilterCountTextView.Visibility = ViewStates.Visible;
            }
            else
            {
                FilterCountTextView.Visibility = ViewStates.Gone;
            }
            // The book points layout is always hidden by this screen.
            BookPointsRelLayout.Visibility = ViewStates.Gone;
            // The count passed in is 0 when the filtered list is null or empty, so the message is
            // built even when nothing matches.
            PropertyFoundTextView.Text = nativebookingviewmodel.DisplaypopertyFoundWithCount((nativebookingviewmodel.PropertyInfoModel.FilteredPropertyList?.Count > 0) ? (nativebookingviewmodel.PropertyInfoModel.FilteredPropertyList.Count) : 0, nativebookingviewmodel.PropertyInfoModel.SelectedDestinationType);
        }
        #endregion

        #region Adapter Content
        /// <summary>
        ///Here we are initializing Adapter and inserting data into it . 
        /// </summary>
        private void InitializeAdapterContent()
        {
            // The sectioned type flattens the grouped dictionary into header rows followed by
            // their items. Every other type binds FilteredPropertyList directly.
            if (nativebookingviewmodel.PropertyInfoModel.DisplayPropertyListType == PropertyListType.CityLatestBookingsWithSections)
            {
                // With an empty group list nothing is bound and the previous adapter stays on the
                // list.
                if (nativebookingviewmodel.PropertyInfoModel.GroupedPropertyList.Count > 0)
                {
                    managedList = new List<BookingPropertyList>();
                    foreach (var item in nativebookingviewmodel.PropertyInfoModel.GroupedPropertyList)
                    {
                        BookingPropertyList HeaderModal = new BookingPropertyList();
                        HeaderModal.DisplayRowType = LatestNativeBookingStickyHeaderAdapter.HEADER_TYPE;
                        // "Selected Property" and "Featured" groups get an empty header name. For
                        // example, groups {"Featured": [A], "Paris": [B, C]} become [header "", A,
                        // header "Paris", B, C], with A's section name "" and B's and C's set to
                        // "Paris".
                        if (item.Key == "Selected Property" || item.Key == "Featured")
                        {
                            HeaderModal.DisplaySectionHeaderName = "";
                            isselectedPropertyfound = true;
                        }
                        else
                        {
                            HeaderModal.DisplaySectionHeaderName = item.Key;
                        }

                        managedList.Add(HeaderModal);
                        if (item?.Value?.Count > 0)
                        {
                            foreach (var SectionPropertyList in item.Value)
                            {
                                if (item.Key == "Selected Property" || item.Key == "Featured")
                                {
                                    // Items carry their section name as well, so each item row
                                    // knows which header it belongs to.
                                    SectionPropertyList.DisplaySectionHeaderName = "";
                                }
                                else
                                {
                                    SectionPropertyList.DisplaySectionHeaderName = item.Key;
                                }


                                managedList.Add(SectionPropertyList);
                            }


                        }

                    }


                    // managedList is held in the field, so the click handler and the sticky header
                    // callbacks index the same rows the adapter shows.
                    latestbookingadapter = new LatestNativeBookingStickyHeaderAdapter(Activity, managedList, nativebookingviewmodel, this);

                    latestbookingadapter.ItemClick += (object sender, int e) =>
                    {
                        //e-Selected index

                        if (managedList[e].DisplayRowType != LatestNativeBookingStickyHeaderAdapter.HEADER_TYPE)
                        {
                            CallPropertyDetailsFromScreen(managedList[e]);


                        }
                    };


                    PropertyList.SetAdapter(latestbookingadapter);
                    // 35 is passed to the decoration together with this fragment as its
                    // SectionCallback, which the decoration uses to find header rows and their
                    // titles.
                    PropertyList.AddItemDecoration(new DalvirenStickyHeaderItemDecoration(35, true, this, isselectedPropertyfound, IsSortFilterApplied));

                }
            }
            else
            {
                //here creating Adapter using actual data

                adapter = new NativeBookingPropertyResultAdapter(Activity, nativebookingviewmodel.PropertyInfoModel.FilteredPropertyList, nativebookingviewmodel, this);

                adapter.ItemClick += (object sender, int e) =>
                {
                    //e-Selected index
                    CallPropertyDetailsFromScreen(nativebookingviewmodel.PropertyInfoModel.FilteredPropertyList[e]);

                };

                // Removes every decoration, such as a sticky header added by an earlier sectioned
                // bind, before the flat adapter is set.
                while (PropertyList.ItemDecorationCount > 0)
                {
                    PropertyList.RemoveItemDecorationAt(0);
                }

                PropertyList.SetAdapter(adapter);
            }
        }
        #endregion

        #region Goto Property Details
        private async void GotoPropertyDetailsScreen(BookingPropertyList SelectedProperty)
        {
            // The work is posted to the UI-thread handler with no delay, so it runs after the
            // current message, such as the click, has finished.
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(async () =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                // The code is cleared first and then set to the tapped property's code, which the
                // following GetApartmentList call uses.
                nativebookingviewmodel.SelectedPropertyCode = "";
                nativebookingviewmodel.SelectedPropertyCode = SelectedProperty.PropertyCode;
                // Only the first argument varies here, taken from the property's IsRateNegative;
                // CallApartmentApi passes false in that place.
                await nativebookingviewmodel.GetApartmentList(SelectedProperty.IsRateNegative, false, false, false, 0);
                DalvirenProgressIndicator.Instance.StopLoader();

                if (nativebookingviewmodel?.ApartmentInfoModel.BookingSearchResultResponse?.PropertyList != null)
                {
                    // The details screen opens only when at least one result comes back, and it
                    // shows the first one. An empty or null result just stops the loader and stays
                    // on this screen.
                    if (nativebookingviewmodel?.ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?.Count > 0)
                    {
                        var transaction = Activity.SupportFragmentManager.BeginTransaction();
                        transaction.Add(containerViewId, new NativeBookingPropertyDetailsFragment(containerViewId, nativebookingviewmodel, nativebookingviewmodel?.ApartmentInfoModel.BookingSearchResultResponse?.PropertyList?[0],null));
                        transaction.AddToBackStack(null);
                        transaction.Commit();
                    }
                }

            });
            GetApartmentListHandler.PostDelayed(myRunnable, 0);
        }
        #endregion

        #region CallPropertyIdApi
        private void CallApartmentApi(BookingPropertyList SelectedProperty)
        {
            // Same posting pattern as GotoPropertyDetailsScreen, but it always moves on to the
            // rooms listing whatever the request returns.
            Java.Lang.Runnable myRunnable = new Java.Lang.Runnable(async () =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                nativebookingviewmodel.SelectedPropertyCode = "";
                nativebookingviewmodel.SelectedPropertyCode = SelectedProperty.PropertyCode;
                await nativebookingviewmodel.GetApartmentList(false, false, false, false, 0);
                DalvirenProgressIndicator.Instance.StopLoader();
                GoToAprtmentScreen(SelectedProperty);

            });
            GetApartmentListHandler.PostDelayed(myRunnable, 0);
        }
        #endregion

        #region Call Apartment Details Screen
        /// <summary>
        /// Here we are callingrespective aparment details screen based on seasion and loign status
        /// </summary>
        /// <param name="SelectedProperty"></param>
        public void CallApartmentDetailsFromScreen(BookingPropertyList SelectedProperty)
        {
            // Clears any apartment filters left from an earlier property before its rooms are
            // loaded.
            nativebookingviewmodel.ApartmentInfoModel.SelectedFilters?.Clear();
            if (SelectedProperty.ExternalBooking)
            {
                // External properties are opened by a view intent on their booking URL, which
                // leaves the app, instead of calling the apartment API.
                var uri = Android.Net.Uri.Parse(SelectedProperty.ExternalBookingURL);
                var intent = new Intent(Intent.ActionView, uri);
                StartActivity(intent);
            }
            else
            {
                //Calling Appartment Api
                CallApartmentApi(SelectedProperty);

            }
        }
        #endregion

        #region Call Property Details onTap
        /// <summary>
        /// Here we are callingrespective aparment details screen based on seasion and loign status
        /// </summary>
        /// <param name="SelectedProperty"></param>
        public void CallPropertyDetailsFromScreen(BookingPropertyList SelectedProperty)
        {
            // Entry point for taps from both adapters; it chooses between the external link and
            // the in-app details flow.
            if (SelectedProperty.ExternalBooking)
            {
                var uri = Android.Net.Uri.Parse(SelectedProperty.ExternalBookingURL);
                var intent = new Intent(Intent.ActionView, uri);
                StartActivity(intent);
            }
            else
            {
                GotoPropertyDetailsScreen(SelectedProperty);
            }
        }
        #endregion

        #region GotoApartmentScreen
        public void GoToAprtmentScreen(BookingPropertyList SelectedProperty)
        {

            var transaction = Activity.SupportFragmentManager.BeginTransaction();


            transaction.Add(containerViewId, new NativeBookingRoomsListingFragment(containerViewId, nativebookingviewmodel, BookingSearchPropertyList,SearchListListener,false,false,SelectedProperty));
            // A named back stack entry lets code pop back to the rooms listing by the name
            // "RoomsListingFragment".
            transaction.AddToBackStack("RoomsListingFragment");
            transaction.Commit();
        }
        #endregion

        #region Get suits or deals
        /// <summary>
        /// Requests the latest booking search result in the background.
        /// </summary>
        private void CallRatePropertyListApi()
        {
            // Runs on a thread pool thread so view creation is not held up; the view model reports
            // back through BookingSearchResultResponseAction.
            ThreadPool.QueueUserWorkItem(o => {
                nativebookingviewmodel?.GetBookingSearchResult(BookingSearchResultResponseAction);
            });
        }

        /// <summary>
        /// here we are refreshing the bound adapter after the search result is loaded
        /// </summary>
        /// <param name="propertyLists"></param>
        private void BookingSearchResultResponseAction(List<BookingPropertyList> propertyLists)
        {
            try
            {
                // The callback can arrive off the UI thread, so adapter notifications are moved
                // back onto it. A detached fragment has a null Activity, and the resulting
                // exception is logged by the catch below.
                Activity.RunOnUiThread(() =>
                {
                    // Only the adapter that matches the current list type is notified, and ?.
                    // skips an adapter that has not been created yet.
                    if (nativebookingviewmodel.PropertyInfoModel.DisplayPropertyListType == PropertyListType.CityLatestBookingsWithSections)
                    {
                        latestbookingadapter?.NotifyDataSetChanged();
                    }
                    else
                    {
                        adapter?.NotifyDataSetChanged();
                    }
                });

            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace, false);
            }
        }
        #endregion

        #region Open Stay price mode Sheet
        /// <summary>
        /// Here TotalStay per room click event.
        /// </summary>
        private void OpenPriceDisplayBottomDialog(object sender, EventArgs e)
        {
            OpenBottomSheet(true);
        }

        #endregion

        private void OpenBottomSheet(bool IsTotalStayBottomSheet)
        {
            // One bottom sheet class serves both modes, chosen by IsTotalStayBottomSheet, and it
            // gets this fragment as its callback.
            NativeBookingSortByBottomSheet bottomSheetFragment = new NativeBookingSortByBottomSheet(Activity, this, nativebookingviewmodel, IsTotalStayBottomSheet, false);
            bottomSheetFragment.ShowBootomSheetDialog();
        }

        #region Update Properties
        /// <summary>
        /// Order matters here: the search listener is told first, the flag marks sort or filter as
        /// applied for the next sticky decoration, the view model re-filters its list, and only
        /// then does InitializeData redraw from the new list.
        /// </summary>
        public void ReloadPropertiesUI()
        {
            SearchListListener?.UpdateFilterChangeUi();
            IsSortFilterApplied = true;
            nativebookingviewmodel.PropertyInfoModel.FilterBookingPropertyList(nativebookingviewmodel.IsNoRoomAvailableForSelectedProperty);
            InitializeData();
        }
        #endregion

        public void UpdateSortingOtion(PropertyListSortingOptions propertyListSorting, bool IsTotalStayBottomSheet)
        {
        }




        /// <summary>
        /// SectionCallback for the sticky header decoration. It returns true for header rows, and
        /// an out-of-range position or a missing managedList is logged and treated as not a
        /// section.
        /// </summary>
        public bool isSection(int position)
        {
            bool returnstatus = false;
            try
            {
                if (managedList[position]?.DisplayRowType == LatestNativeBookingStickyHeaderAdapter.HEADER_TYPE)
                {
                    returnstatus = true;
                }
            }
            catch (Exception e)
            {
                DALVIRENLoger.WriteLine("isSection Exception in Property result Screen " + e.StackTrace, false);
            }

            return returnstatus;
        }

        /// <summary>
        /// Returns the section name stored on the row, which is "" for "Selected Property" and
        /// "Featured" rows, and also returns "" after logging any failed lookup.
        /// </summary>
        public string getSectionHeader(int position)
        {
            try
            {
                return managedList[position].DisplaySectionHeaderName;
            }
            catch (Exception e)
            {
                DALVIRENLoger.WriteLine("getSectionHeader Exception in Property result Screen " + e.StackTrace, false);
                return "";
            }
        }
    }
}
