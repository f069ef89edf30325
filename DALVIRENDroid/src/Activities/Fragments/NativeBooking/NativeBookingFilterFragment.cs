/*
 * Shows the native booking filter screen. It builds one collapsible section for each category in
 * FilterScreenResponse that has options, and sends every checkbox change to either the apartment
 * or the property info model, as chosen by isFromApartment. OnCreateView wires the views, fills
 * the sections and then sets the Apply and Clear All states from the chosen model. Clear All
 * empties the section container, resets the model's selection and rebuilds the sections with a
 * clear flag passed to each adapter. Apply commits the model's filters, asks the listener to
 * reload the results and then leaves the screen.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using System;
using System.Collections.Generic;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingFilterFragment : Fragment
    {
        #region Variables
        DalvirenCustomTextView TitletextView, ClearAlltextView, FilterbytextView;
        ImageView BackButton;
        LinearLayout reclerviewmainlayout;
        NativeBookingViewModel nativeBookingViewModel;
        /// <summary>
        /// Maps each filter category to its option strings. Categories whose list is null or empty
        /// get no section.
        /// </summary>
        public Dictionary<FilterCategories, List<string>> FilterScreenResponse;
        DalvirenCustomButton ApplyButton;
        INativeBookingPropertyResultFragment mListener;
        /// <summary>
        /// Chosen once at construction; every handler below branches on it to pick
        /// ApartmentInfoModel or PropertyInfoModel.
        /// </summary>
        bool isFromApartment;
        #endregion
        /// <summary>
        /// Only stores references; views do not exist until OnCreateView, so nothing here touches
        /// the UI.
        /// </summary>
        public NativeBookingFilterFragment(NativeBookingViewModel nativeBookingViewModel1, Dictionary<FilterCategories, List<string>> FilterScreenResponse1, INativeBookingPropertyResultFragment listener, bool isFromApartment1 = false)
        {
            this.nativeBookingViewModel = nativeBookingViewModel1;
            this.FilterScreenResponse = FilterScreenResponse1;
            this.mListener = listener;
            this.isFromApartment = isFromApartment1;
        }
        #region Life Cycle Methods
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment's returned view is attached by the
            // fragment manager, not here.
            var view = inflater.Inflate(Resource.Layout.native_booking_filter_screen, container, false);
            ChangeStatusBarColor();
            // InitializeView must run first, because InitializeData, EnableApplyButton and
            // EnableClearAllButton all use the fields it assigns.
            InitializeView(view);
            InitializeData();
            EnableApplyButton(Validate());
            // InitializeData only refreshes Clear All when FilterScreenResponse is non-null; this
            // call also covers the null case.
            EnableClearAllButton();
            return view;
        }
        public override void OnResume()
        {
            base.OnResume();
            // Status bar styling is reapplied on every resume, and the dashboard tab bar is hidden
            // while this screen is showing.
            this.ChangeStatusBarColor();
            var activity = (DashboardActivity)base.Activity;
            if (activity != null)
            {
                activity.HideTabBar();
            }
        }
        void ChangeStatusBarColor()
        {
            try
            {
                // Below Lollipop the status bar is left unchanged. Any exception is swallowed, so
                // a styling failure cannot stop the screen from opening.
                if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
                    return;
                //To remove change from dark to white
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.Visible;
                // The bar is made white, then the LightStatusBar flag switches the status icons to
                // dark so they stay visible on the white background.
                Activity.Window.SetStatusBarColor(new Android.Graphics.Color(base.Activity.GetColor(Resource.Color.white)));
                //Set Dark
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            }
            catch (Exception) { return; }
        }
        #endregion
        #region Private Methods
        private void InitializeView(View view)
        {
            this.TitletextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.headingtype);
            ClearAlltextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.clearAlltextView);
            ClearAlltextView.Clickable = true;
            ClearAlltextView.Click += ClearAlltextView_Click;
            this.BackButton = view.FindViewById<ImageView>(Resource.Id.BackImageButton);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;
            this.FilterbytextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MytextView3);
            this.reclerviewmainlayout = view.FindViewById<LinearLayout>(Resource.Id.reclerviewmainlayout);
            ApplyButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.ApplyButton);
            ApplyButton.Click += ApplyButton_Click;
            LinearLayout MaincontentLayout = view.FindViewById<LinearLayout>(Resource.Id.MaincontentLayout);
            // For RGG logins the main content loses its padding.
            if (this.nativeBookingViewModel?.LoginType == LoginType.RGG)
                MaincontentLayout.SetPadding(0, 0, 0, 0);
            // Clears the chosen model's SelectedBeforeApplyFilters each time the view is built;
            // the null-conditional call skips a null list.
            if (isFromApartment)
                nativeBookingViewModel.ApartmentInfoModel.SelectedBeforeApplyFilters?.Clear();
            else
                nativeBookingViewModel.PropertyInfoModel.SelectedBeforeApplyFilters?.Clear();
        }
        
        void ClearAlltextView_Click(object sender, EventArgs e)
        {
            // Old sections must be removed first, because AddFilteredData always appends and the
            // rebuild would otherwise duplicate every section.
            reclerviewmainlayout.RemoveAllViews();
            if (isFromApartment)
                nativeBookingViewModel.ApartmentInfoModel.HandleClearAllSelection();
            else
                nativeBookingViewModel.PropertyInfoModel.HandleClearAllSelection();
            // Passes true so each new adapter is built knowing the selection was just cleared.
            InitializeData(true);
            EnableApplyButton(Validate());
        }
        
        void ApplyButton_Click(object sender, EventArgs e)
        {
            // The model commits its filters before ReloadPropertiesUI runs, so the listener
            // reloads with the applied selection.
            if (!isFromApartment)
                nativeBookingViewModel.PropertyInfoModel.HandleApplyFilter();
            else
                nativeBookingViewModel.ApartmentInfoModel.HandleApplyFilter();
            mListener?.ReloadPropertiesUI();
            GoBack();
        }
        /// <summary>
        /// Returns true only when the chosen model reports true; a null view model makes the chain
        /// null, and null == true yields false.
        /// </summary>
        bool Validate()
        {
            if(this.isFromApartment)
                return nativeBookingViewModel?.ApartmentInfoModel.IsApplyButtonEnabled() == true ? true : false;
            else
                return nativeBookingViewModel?.PropertyInfoModel.IsApplyButtonEnabled() == true ? true : false;
        }
        void EnableApplyButton(bool enabled) 
            => ApplyButton.Enabled = enabled;
        void EnableClearAllButton()
        {
            if(isFromApartment)
                ClearAlltextView.Enabled = nativeBookingViewModel.ApartmentInfoModel.IsClearAllButtonEnabled();
            else
                ClearAlltextView.Enabled = nativeBookingViewModel.PropertyInfoModel.IsClearAllButtonEnabled();
        }
        void BackButton_Click(object sender, EventArgs e)
        {
            GoBack();
        }
        void GoBack()
        {
            Activity.OnBackPressed();
        }
        /// <summary>
        /// Sets the localized labels, then adds one section per category whose option count is
        /// above zero. A null list gives null &gt; 0, which is false, so it is skipped. Sections
        /// appear in the dictionary's enumeration order.
        /// </summary>
        void InitializeData(bool clearallflag = false)
        {
            ApplyButton.Text = nativeBookingViewModel.Language.NB_Filter_ApplyBtn_text;
            TitletextView.Text = nativeBookingViewModel.Language.NB_Filter_title;
            ClearAlltextView.Text = nativeBookingViewModel.Language.NB_Filter_Clear_All_text;
            FilterbytextView.Text = nativeBookingViewModel.Language.NB_Filter_FilterBy_text;
            
            if (FilterScreenResponse != null)
            {
                foreach (var data in FilterScreenResponse)
                {
                    if (data.Value?.Count > 0)
                        AddFilteredData(data.Key, data.Value, clearallflag);
                }
                EnableClearAllButton();
            }
        }
        /// <summary>
        /// Builds one category section: a header with a selection count and an arrow, plus a list
        /// of checkable options, and appends it to reclerviewmainlayout.
        /// </summary>
        void AddFilteredData(FilterCategories filterCategories, List<string> filteritemlist, bool clearallflag)
        {
            var inflater = LayoutInflater.From(Activity);
            // Inflated with a null parent so the item is not attached here; it is added explicitly
            // at the end of this method.
            var view = inflater.Inflate(Resource.Layout.native_booking_filter_screen_listitem_layout, null);

            var expandedListView = view.FindViewById<RecyclerView>(Resource.Id.ExpandedListView);
            var headerTextview = view.FindViewById<DalvirenCustomTextView>(Resource.Id.headerTextview);
            var DropDownArrowImageView = view.FindViewById<ImageView>(Resource.Id.DropDownArrowImageView);
            var SelectionCountTextview = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SelectionCountTextview);

            var VisibilitySwitchingLayout = view.FindViewById<RelativeLayout>(Resource.Id.VisibilitySwitchingLayout);

            this.InitializeHeaderTextView(headerTextview, filterCategories);

            // For apartments the count is shown as soon as the section is built; for properties it
            // is set after the adapter is attached, below.
            if (isFromApartment)
                UpdateSelectedCountTextOnFilterHeader(SelectionCountTextview, filterCategories);

            VisibilitySwitchingLayout.Clickable = true;
            // Tapping the header toggles the list between Visible and Gone, so a collapsed section
            // shrinks to its header, and swaps the chevron to match.
            VisibilitySwitchingLayout.Click += delegate
            {
                if (expandedListView.Visibility == ViewStates.Visible)
                {
                    expandedListView.Visibility = ViewStates.Gone;
                    DropDownArrowImageView.SetImageResource(Resource.Drawable.chevron_down_gray);
                }
                else
                {
                    expandedListView.Visibility = ViewStates.Visible;
                    DropDownArrowImageView.SetImageResource(Resource.Drawable.chevron_up);
                }
            };

            // The inner list does not take part in nested scrolling, so it scrolls with the
            // surrounding screen rather than on its own.
            expandedListView.NestedScrollingEnabled = false;
            var mLayoutManager = new LinearLayoutManager(Activity);
            expandedListView.SetLayoutManager(mLayoutManager);

            if (filteritemlist?.Count > 0)
            {
                if (isFromApartment)
                {
                    // The callback's position indexes the captured filteritemlist. Each toggle
                    // updates the model, then re-evaluates Apply and Clear All and refreshes this
                    // section's count. The adapter also receives the current SelectedFilters and
                    // clearallflag.
                    NativeBookingFilterListItemAdapter itemlistadpter = new NativeBookingFilterListItemAdapter(Activity,
                        filteritemlist, (isChecked, position) =>
                        {
                            nativeBookingViewModel.ApartmentInfoModel.HandleFiltersSelection(filterCategories, filteritemlist[position], isChecked);
                            EnableApplyButton(Validate());
                            EnableClearAllButton();
                            UpdateSelectedCountTextOnFilterHeader(SelectionCountTextview, filterCategories);
                        }, nativeBookingViewModel.ApartmentInfoModel.SelectedFilters, filterCategories, nativeBookingViewModel, clearallflag,isFromApartment);
                    expandedListView.SetAdapter(itemlistadpter);
                }
                else
                {
                    // Same wiring as the apartment branch, but against PropertyInfoModel.
                    NativeBookingFilterListItemAdapter itemlistadpter = new NativeBookingFilterListItemAdapter(Activity,
                        filteritemlist, (isChecked, position) =>
                        {
                            nativeBookingViewModel.PropertyInfoModel.HandleFiltersSelection(filterCategories, filteritemlist[position], isChecked);
                            EnableApplyButton(Validate());
                            EnableClearAllButton();
                            UpdateSelectedCountTextOnFilterHeader(SelectionCountTextview, filterCategories);
                        }, nativeBookingViewModel.PropertyInfoModel.SelectedFilters, filterCategories, nativeBookingViewModel, clearallflag, isFromApartment);
                    expandedListView.SetAdapter(itemlistadpter);
                    UpdateSelectedCountTextOnFilterHeader(SelectionCountTextview, filterCategories);
                }
            }
            else
                expandedListView.Visibility = ViewStates.Gone;

            reclerviewmainlayout.AddView(view);
        }
        /// <summary>
        /// Takes the count text for one category from the chosen model. A null or empty string
        /// hides the label; any other text is shown as given.
        /// </summary>
        void UpdateSelectedCountTextOnFilterHeader(DalvirenCustomTextView headerFilterValueText, FilterCategories key)
        {
            string selectedCountText;
            if (isFromApartment)
                selectedCountText = nativeBookingViewModel.ApartmentInfoModel.GetCurrentFilterSelectedCount(key);
            else
                selectedCountText = nativeBookingViewModel.PropertyInfoModel.GetCurrentFilterSelectedCount(key);
            if (string.IsNullOrEmpty(selectedCountText))
                headerFilterValueText.Visibility = ViewStates.Gone;
            else
            {
                headerFilterValueText.Visibility = ViewStates.Visible;
                headerFilterValueText.Text = selectedCountText;
            }
        }
        /// <summary>
        /// Picks the localized header for a category; any category not listed falls back to the
        /// brands text.
        /// </summary>
        void InitializeHeaderTextView(DalvirenCustomTextView headerTextview, FilterCategories filterCategories)
        {
            if (filterCategories == FilterCategories.Brands)
                headerTextview.Text = nativeBookingViewModel.Language.NB_Filter_brands;
            else if (filterCategories == FilterCategories.City)
                headerTextview.Text = nativeBookingViewModel.Language.NB_Filter_city;
            else if (filterCategories == FilterCategories.Facilities)
                headerTextview.Text = nativeBookingViewModel.Language.NB_Filter_facilities;
            else if (filterCategories == FilterCategories.PropertyType)
                headerTextview.Text = nativeBookingViewModel.Language.NB_Filter_property_type;
            else if (filterCategories == FilterCategories.RoomType)
                headerTextview.Text = nativeBookingViewModel.Language.NB_Filter_room_type;
            else if (filterCategories == FilterCategories.RoomSize)
                headerTextview.Text = nativeBookingViewModel.Language.NB_Filter_room_size;
            else if (filterCategories == FilterCategories.RateType)
                headerTextview.Text = nativeBookingViewModel.Language.NB_Filter_rate_type;
            else
                headerTextview.Text = nativeBookingViewModel.Language.NB_Filter_brands;//default;
        }
        #endregion
    }
}
