/*
 * Runs the voucher search page. Text typed into the search box is passed to the view model's
 * filter, and the page then rebuilds a flat list of section titles and country, city and property
 * rows from the view model's SearchResponse and hands it to a recycler adapter. Tapping a row maps
 * it back to its index in the matching view model list and calls SearchRegionChanged with a
 * section code: 0 for country, 1 for city, 2 for property, and 3 for a free-text search from the
 * keyboard or the "see results" line. When that call completes, the page closes itself with a back
 * press, and OnStop then notifies the listener.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BuyModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Java.Lang;
using static Android.Views.View;

namespace DALVIREN.Droid.Activities.Fragments.BuyVouchers
{
    /// <summary>
    /// The fragment registers itself as the text watcher on SearchText, so typing reaches
    /// OnTextChanged below.
    /// </summary>
    public class BuyVoucherSearchList : DalvirenBaseFragment, ITextWatcher
    {
        private BuyVoucherViewModel buyVoucherViewModel;
        private Android.Support.V7.Widget.RecyclerView CombineRecyclerView;
        private DalvirenCustomTextView SeeAllResultTextView;
        private ImageView CrossButtonImageview;
        private View CountryDividerView;
        private View CityDividerView;
        private View PropertyDividerView;
        private View SeeAllDividerView;
        private View SeeAllTopDividerView;
        private ImageView BackButton;
        private DalvirenCustomEditText SearchText;
        private int ContainerViewId;
        private Android.Support.V7.Widget.LinearLayoutManager CombineLayoutManager;
        /// <summary>
        /// The flat list shown by the adapter. Positions reported by the adapter's ItemClick are
        /// indexes into this list, so it must match what is on screen.
        /// </summary>
        private List<BuyVoucherCollectiveSearchItemAndroid> buyvoucherCollectiveSearchList;

        BuyVoucherCollectiveSearchListAdapter combineListAdapter;

        private IBuyVoucherListener mListener;



        public BuyVoucherSearchList(int containerViewId, BuyVoucherViewModel buyVoucherViewModel, IBuyVoucherListener listsener)
        {
            this.buyVoucherViewModel = buyVoucherViewModel;
            mListener = listsener;
            this.ContainerViewId = containerViewId;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The list is created before any text is put into SearchText, because setting the text
            // can fire OnTextChanged, which reaches ReloadData and clears this list.
            var view = inflater.Inflate(Resource.Layout.BuyVoucherSearchPage, container, false);
            buyvoucherCollectiveSearchList = new List<BuyVoucherCollectiveSearchItemAndroid>();
            InitializeView(view);
            InitializeData();
            // Reapplies the previously selected search text as the filter, so the SearchResponse
            // lists are filtered before the first ReloadData reads them.
            buyVoucherViewModel?.SearchFilterTextChange(buyVoucherViewModel?.SearchResponse?.SelectedSearchText);
            SearchText.FocusableInTouchMode = true;
            SearchText.Text = buyVoucherViewModel?.SearchResponse?.FilterText ?? string.Empty;
            // FilterText is passed on to the adapter along with the rows; an empty string is used
            // when there is none.
            ReloadData(buyVoucherViewModel?.SearchResponse?.FilterText ?? string.Empty);
            return view;
        }

        private void InitializeView(View view)
        {
            CombineRecyclerView = view.FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.recyclerView);
            SeeAllDividerView = view.FindViewById<View>(Resource.Id.seeAll_divider_view);
            SeeAllTopDividerView = view.FindViewById<View>(Resource.Id.seeAll_top_divider_view);
            SeeAllResultTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.see_results_textview);
            SeeAllResultTextView.Click += SeeAllResultTextViewClicked;
            BackButton = view.FindViewById<ImageView>(Resource.Id.backButton);
            BackButton.Clickable = true;
            // The keyboard is hidden before navigating back, while SearchText still belongs to a
            // live window.
            BackButton.Click += (a, c) =>
            {
                HideKeybaord(SearchText);
                this.Activity.OnBackPressed();
            };
            SearchText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.SearchText);
            SearchText.AddTextChangedListener(this);
            SearchText.EditorAction += SearchText_EditorAction;
            CombineLayoutManager = new Android.Support.V7.Widget.LinearLayoutManager(this.Activity);
            CombineLayoutManager.AutoMeasureEnabled = true;
            CombineRecyclerView.SetLayoutManager(CombineLayoutManager);
            CombineRecyclerView.AddItemDecoration(new Android.Support.V7.Widget.DividerItemDecoration(this.CombineRecyclerView.Context, Android.Support.V7.Widget.DividerItemDecoration.Vertical));
            CrossButtonImageview = view.FindViewById<ImageView>(Resource.Id.crossButton);
            CrossButtonImageview.Visibility = ViewStates.Gone;
            CrossButtonImageview.Clickable = true;
            // Clearing the text refreshes the list through OnTextChanged only if the box still has
            // focus. The explicit SearchFilterTextChange("") resets the view model filter in
            // either case.
            CrossButtonImageview.Click += (a, c) =>
            {
                SearchText.Text = "";
                SearchText.Hint = buyVoucherViewModel.Language.Buy_vouchers_country_city_property;
                buyVoucherViewModel.SearchFilterTextChange("");
                HideKeybaord(SearchText);
            };
        }

        /// <summary>
        /// The Search key triggers a free-text search (section 3, row 0), the same call as tapping
        /// the see-results line. The keyboard is hidden on every editor action, not only on Search.
        /// </summary>
        private void SearchText_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            if (e.ActionId == Android.Views.InputMethods.ImeAction.Search)
            {
                CallFilterApis(3, 0, SearchText.Text);
            }
            HideKeybaord(SearchText);
        }

        private void InitializeData()
        {
            if (!string.IsNullOrEmpty(buyVoucherViewModel?.SearchResponse?.FilterText))
            {
                SearchText.Text = buyVoucherViewModel.SearchResponse.FilterText;
            }
            SearchText.Hint = buyVoucherViewModel.Language.Buy_vouchers_country_city_property;
        }

        /// <summary>
        /// Builds rows in a fixed order: countries, then cities, then properties. Each group gets a
        /// title row only when it has entries. For example, 2 countries, 0 cities and 1 property
        /// give 5 items: title, country, country, title, property.
        /// </summary>
        private void ReloadData(string text)
        {
            buyvoucherCollectiveSearchList.Clear();
            if (buyVoucherViewModel?.SearchResponse?.LstCountries?.Count > 0)
            {
                var countryTitle = new BuyVoucherCollectiveSearchItemAndroid() { DisplayItemName = buyVoucherViewModel?.Language?.Buy_vouchers_country, DisplaySection = (int)BuyVoucherCollectiveSearchItemAndroid.ItemSection.SectionTitle };
                buyvoucherCollectiveSearchList.Add(countryTitle);
                // If SearchResponse or the list is null, the lifted comparison is false and the
                // loop does not run.
                for (int i = 0; i < buyVoucherViewModel?.SearchResponse?.LstCountries?.Count; i++)
                {
                    var countryRow = new BuyVoucherCollectiveSearchItemAndroid();
                    var country = buyVoucherViewModel?.SearchResponse?.LstCountries[i];
                    countryRow.DisplayItemName = country.CountryName;
                    countryRow.DisplayItemCode = country.CountryCode;
                    countryRow.DisplayItemIsSelectedProperty = country.IsSelected;
                    countryRow.DisplaySection = (int)BuyVoucherCollectiveSearchItemAndroid.ItemSection.Country;
                    buyvoucherCollectiveSearchList.Add(countryRow);
                }
            }
            if (buyVoucherViewModel?.SearchResponse?.LstCities?.Count > 0)
            {
                var cityTitle = new BuyVoucherCollectiveSearchItemAndroid() { DisplayItemName = buyVoucherViewModel?.Language?.Buy_vouchers_city, DisplaySection = (int)BuyVoucherCollectiveSearchItemAndroid.ItemSection.SectionTitle };
                buyvoucherCollectiveSearchList.Add(cityTitle);
                for (int i = 0; i < buyVoucherViewModel?.SearchResponse?.LstCities?.Count; i++)
                {
                    var cityRow = new BuyVoucherCollectiveSearchItemAndroid();
                    var city = buyVoucherViewModel?.SearchResponse?.LstCities[i];
                    // Cities are plain strings, so city rows carry no code and no selection flag.
                    cityRow.DisplayItemName = city;
                    cityRow.DisplaySection = (int)BuyVoucherCollectiveSearchItemAndroid.ItemSection.City;
                    buyvoucherCollectiveSearchList.Add(cityRow);
                }
            }
            if (buyVoucherViewModel?.SearchResponse?.LstProperties?.Count > 0)
            {
                var propertyTitle = new BuyVoucherCollectiveSearchItemAndroid() { DisplayItemName = buyVoucherViewModel?.Language?.Buy_vouchers_property, DisplaySection = (int)BuyVoucherCollectiveSearchItemAndroid.ItemSection.SectionTitle };
                buyvoucherCollectiveSearchList.Add(propertyTitle);
                for (int i = 0; i < buyVoucherViewModel?.SearchResponse?.LstProperties?.Count; i++)
                {
                    var propertyRow = new BuyVoucherCollectiveSearchItemAndroid();
                    var property = buyVoucherViewModel?.SearchResponse?.LstProperties[i];
                    propertyRow.DisplayItemName = property.PropertyName;
                    propertyRow.DisplayItemCode = property.PropertyCode;
                    propertyRow.DisplayItemIsSelectedProperty = property.IsSelected;
                    propertyRow.DisplaySection = (int)BuyVoucherCollectiveSearchItemAndroid.ItemSection.Property;
                    buyvoucherCollectiveSearchList.Add(propertyRow);
                }
            }
            // The adapter is replaced only when something matched. With no matches, the previously
            // set adapter stays on the view and is told that its list is now empty.
            if (buyvoucherCollectiveSearchList.Count > 0)
            {
                combineListAdapter = new BuyVoucherCollectiveSearchListAdapter(buyvoucherCollectiveSearchList, text);
                combineListAdapter.ItemClick += CombineListAdapter_ItemClick;
                CombineRecyclerView.SetAdapter(combineListAdapter);
            }
            else
            {
                combineListAdapter?.NotifyDataSetChanged();
            }
        }

        private void CombineListAdapter_ItemClick(object sender, int e)
        {
            // e is the adapter position. Title rows are ignored; any other row is mapped back to
            // the view model's own list.
            var item = buyvoucherCollectiveSearchList[e];
            if (item.DisplaySection == (int)BuyVoucherCollectiveSearchItemAndroid.ItemSection.SectionTitle)
            {
                return;
            }
            else if (item.DisplaySection == (int)BuyVoucherCollectiveSearchItemAndroid.ItemSection.Country)
            {
                // Finds the country by both name and code and takes the first match. With the
                // 5-item example above, adapter position 2 maps to country index 1. A null result
                // becomes -1, and then nothing is called.
                var selectedRow = buyVoucherViewModel?.SearchResponse?.LstCountries.FindIndex(x => x?.CountryName?.Equals(item.DisplayItemName) == true && x?.CountryCode?.Equals(item.DisplayItemCode) == true);
                var row = selectedRow ?? -1;
                if (row != -1)
                    CountryAdapter_ItemClick(row);
            }
            else if (item.DisplaySection == (int)BuyVoucherCollectiveSearchItemAndroid.ItemSection.City)
            {
                // Cities are matched by name alone, so a repeated city name always resolves to its
                // first occurrence.
                var selectedRow = buyVoucherViewModel?.SearchResponse?.LstCities.FindIndex(x => x?.Equals(item.DisplayItemName) == true);
                var row = selectedRow ?? -1;
                if (row != -1)
                    CityAdapter_ItemClick(row);
            }
            else if (item.DisplaySection == (int)BuyVoucherCollectiveSearchItemAndroid.ItemSection.Property)
            {
                // Properties are matched by name and code, in the same way as countries.
                var selectedRow = buyVoucherViewModel?.SearchResponse?.LstProperties.FindIndex(x => x?.PropertyName?.Equals(item.DisplayItemName) == true && x?.PropertyCode?.Equals(item.DisplayItemCode) == true);
                var row = selectedRow ?? -1;
                if (row != -1)
                    PropertyAdapter_ItemClick(row);
            }
        }


        private void PropertyAdapter_ItemClick(int position)
        {
            CallFilterApis(2, position, SearchText.Text);
            HideKeybaord(SearchText);
        }

        private void CountryAdapter_ItemClick(int position)
        {
            CallFilterApis(0, position, SearchText.Text);
            HideKeybaord(SearchText);
        }

        private void CityAdapter_ItemClick(int position)
        {
            CallFilterApis(1, position, SearchText.Text);
            HideKeybaord(SearchText);
        }

        /// <summary>
        /// Sends the chosen region to the view model. section is 0 to 3 as used by the callers, and
        /// row is an index in that section's view model list; row is 0 for a free-text search.
        /// Being async void, it catches its own exceptions. On success the loader stops and the
        /// page closes. On failure the loader stops, the stack trace is logged and the page stays
        /// open.
        /// </summary>
        private async void CallFilterApis(int section, int row, string searchValue)
        {
            try
            {
                this.Activity.RunOnUiThread(() => CustomRenderers.DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true));
                await buyVoucherViewModel.SearchRegionChanged(section, row, searchValue);
                this.Activity.RunOnUiThread(() => CustomRenderers.DalvirenProgressIndicator.Instance.StopLoader());
                this.Activity?.OnBackPressed();
            }
            catch (System.Exception e)
            {
                DALVIRENLoger.WriteLine(e.StackTrace, false);
                this.Activity?.RunOnUiThread(() => CustomRenderers.DalvirenProgressIndicator.Instance.StopLoader());
            }
        }


        public override void SetCopyRightLanguage()
        {
        }

        #region ITextWatcher implementation
        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        /// <summary>
        /// Text changes are acted on only while the box has focus. Programmatic changes made while
        /// it is unfocused, for example after HideKeybaord has cleared the focus, do not refilter
        /// the list.
        /// </summary>
        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            if (SearchText.HasFocus)
            {
                FilterData(s?.ToString());
                // Empty text hides the see-results line, its dividers and the clear button. Any
                // other text shows them and rewrites the see-results label.
                if (string.IsNullOrEmpty(s?.ToString()))
                {
                    SeeAllResultTextView.Visibility = ViewStates.Gone;
                    SeeAllDividerView.Visibility = ViewStates.Gone;
                    CrossButtonImageview.Visibility = ViewStates.Gone;
                    SeeAllTopDividerView.Visibility = ViewStates.Gone;
                }
                else
                {
                    CrossButtonImageview.Visibility = ViewStates.Visible;
                    SeeAllResultTextView.Visibility = ViewStates.Visible;
                    SeeAllDividerView.Visibility = ViewStates.Visible;
                    SeeAllTopDividerView.Visibility = ViewStates.Visible;
                    SetSeeAllResultsText(s.ToString());
                }
            }
        }

        private void FilterData(string filterText)
        {
            // The view model filter is updated before ReloadData, which rebuilds the rows from
            // SearchResponse.
            buyVoucherViewModel.SearchFilterTextChange(filterText);
            ReloadData(filterText);
        }

        #endregion 

        /// <summary>
        /// The listener is told on every stop, including the one that follows the back press after
        /// a completed search.
        /// </summary>
        public override void OnStop()
        {
            mListener?.OnSearchListitemSelection();
            base.OnStop();
        }

        /// <summary>
        /// Builds the label from the localized prefix plus a space, followed by the typed text in
        /// bold. For typed text "rome" the label reads the prefix, a space, then a bold "rome".
        /// ExclusiveExclusive keeps the bold span from growing when text is inserted at its edges.
        /// </summary>
        void SetSeeAllResultsText(string text)
        {
            SpannableStringBuilder tvEditString = new SpannableStringBuilder();
            SpannableString see_results = new SpannableString(buyVoucherViewModel.Language.Buy_voucher_see_results_for + " ");
            tvEditString.Append(see_results);
            SpannableString boldText = new SpannableString(text);
            boldText.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, boldText.Length(), SpanTypes.ExclusiveExclusive);
            tvEditString.Append(boldText);
            SeeAllResultTextView.SetText(tvEditString, TextView.BufferType.Spannable);
            SeeAllDividerView.Visibility = ViewStates.Visible;
            SeeAllTopDividerView.Visibility = ViewStates.Visible;
        }

        void SeeAllResultTextViewClicked(object sender, EventArgs e)
        {
            CallFilterApis(3, 0, SearchText.Text);
            HideKeybaord(SeeAllResultTextView);
        }

        /// <summary>
        /// Clears the focus before hiding the keyboard, which also stops OnTextChanged from
        /// refiltering until the box is focused again. Any exception is logged and swallowed, so
        /// callers keep running.
        /// </summary>
        void HideKeybaord(View v)
        {
            try
            {
                v?.ClearFocus();
                var inputManager = (Android.Views.InputMethods.InputMethodManager)Context.GetSystemService(Android.Content.Context.InputMethodService);
                inputManager.HideSoftInputFromWindow(v?.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
            }
            catch (System.Exception)
            {
                DALVIRENLoger.WriteLine("HideKeybaord Exception", false);
            }
        }
    }
}
