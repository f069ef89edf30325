/*
 * Loads the country list once, without its header rows, and builds a new adapter over a filtered
 * view of it on every keystroke. A tap raises the adapter's ItemClick, and the activity turns that
 * into its result and finishes. typeOfInput is read once and used in two places: it decides the
 * adapter's dial-code column and it is echoed in the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities
{
    /// <summary>
    /// The country / dial-code picker (an activity, despite its name). The search field filters
    /// the countries by name or dial code; a tap returns SELECTEDCOUNTRYNAME, SELECTEDCOUNTRYCODE
    /// and SELECTEDCOUNTRYDIALCODE with the caller's TypeOfInput, CountryTag and AddressTag echoed
    /// back. Dial-code pickers (a TypeOfInput ending in "CountryCode") show the dial code too.
    /// </summary>
    [Activity(Label = "", Theme = "@style/MyTheme.NotitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class CountrySearchFragment : DalvirenBaseActivity
    {
        /// <summary>
        /// The full list, set once in OnCreate; each search filters this list and not the previous
        /// result, so deleting characters widens the list again.
        /// </summary>
        List<CountryData> countryList;
        RecyclerView countryRecyclerView;
        DalvirenCustomEditText searchEditText;
        string typeOfInput;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.country_search_activity);
            // A missing extra becomes empty, so the EndsWith call in ShowCountries cannot fail and
            // the result's TypeOfInput is never null.
            typeOfInput = Intent.GetStringExtra("TypeOfInput") ?? string.Empty;
            // Header entries are dropped here, so they are neither listed nor searched.
            countryList = DALVIRENApplication.Current.commonUtilityHelper.GetCountryListData().Where(c => !c.IsHeader).ToList();

            var backButton = FindViewById<ImageView>(Resource.Id.countrySearchBackButton);
            backButton.Clickable = true;
            backButton.Click += (s, e) => OnBackPressed();
            FindViewById<DalvirenCustomTextView>(Resource.Id.countrySearchTitleTextView).Text = Intent.GetStringExtra("SelectedText");
            searchEditText = FindViewById<DalvirenCustomEditText>(Resource.Id.countrySearchEditText);
            // Every text change rebuilds the adapter from the full list.
            searchEditText.TextChanged += (s, e) => ShowCountries(searchEditText.Text);
            countryRecyclerView = FindViewById<RecyclerView>(Resource.Id.countrySearchRecyclerView);
            countryRecyclerView.SetLayoutManager(new LinearLayoutManager(this));
            // The empty query shows every country at start.
            ShowCountries(string.Empty);
        }

        void ShowCountries(string searchText)
        {
            // The name match ignores case and the dial-code match is an exact substring; null
            // fields count as empty. For example, "ind" matches the name "India", and "+9" matches
            // the dial code "+91". An empty query passes countryList itself.
            var filtered = string.IsNullOrEmpty(searchText) ? countryList
                : countryList.Where(c => (c.name ?? string.Empty).IndexOf(searchText, StringComparison.OrdinalIgnoreCase) >= 0 || (c.dial_code ?? string.Empty).Contains(searchText)).ToList();
            // A fresh adapter on each call, so the handler on the old adapter is dropped with it;
            // the dial code shows for any TypeOfInput ending in "CountryCode".
            var adapter = new CountryListAdapter(filtered, typeOfInput.EndsWith("CountryCode"));
            adapter.ItemClick += (s, country) => ReturnCountry(country);
            countryRecyclerView.SetAdapter(adapter);
        }

        void ReturnCountry(CountryData country)
        {
            var result = new Intent();
            result.PutExtra("SELECTEDCOUNTRYNAME", country.name);
            result.PutExtra("SELECTEDCOUNTRYCODE", country.code);
            result.PutExtra("SELECTEDCOUNTRYDIALCODE", country.dial_code);
            result.PutExtra("TypeOfInput", typeOfInput);
            // CountryTag and AddressTag are copied as they came from the starting intent, null
            // when absent.
            result.PutExtra("CountryTag", Intent.GetStringExtra("CountryTag"));
            result.PutExtra("AddressTag", Intent.GetStringExtra("AddressTag"));
            SetResult(Result.Ok, result);
            Finish();
        }

        class CountryListAdapter : RecyclerView.Adapter
        {
            readonly List<CountryData> countries;
            readonly bool showDialCode;
            public event EventHandler<CountryData> ItemClick;

            public CountryListAdapter(List<CountryData> countries, bool showDialCode)
            {
                this.countries = countries;
                this.showDialCode = showDialCode;
            }

            public override int ItemCount => countries.Count;

            /// <summary>
            /// The subtitle is set to empty rather than left alone, because recycled rows may still
            /// hold a dial code; the check mark is always hidden here.
            /// </summary>
            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var vh = holder as OptionViewHolder;
                vh.TitleTextView.Text = countries[position].name;
                vh.SubTitleTextView.Text = showDialCode ? countries[position].dial_code : string.Empty;
                vh.CheckImageView.Visibility = ViewStates.Gone;
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.preference_option_list_item, parent, false);
                // The click callback looks up the tapped position in this adapter's own list, so a
                // tap maps to the filtered list the adapter was built with.
                return new OptionViewHolder(itemView, position => ItemClick?.Invoke(this, countries[position]));
            }
        }
    }
}
