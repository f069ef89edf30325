/*
 * Turns the saved property info into Property rows, keeping only entries that have PropertyDetails
 * and copying their code, city, country and three language names. The rows go into a RecyclerView
 * adapter. Each text change filters the full list again, by property name or city and ignoring
 * case, and hands the matches to the adapter. A row tap reads the tapped row from the adapter's
 * list, sets Result.Ok with it as JSON and closes the screen. The back button closes the screen
 * without setting a result.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Newtonsoft.Json;

namespace DALVIREN.Droid.Activities.Fragments.RetrieveReservation
{
    /// <summary>
    /// Picks the property of the reservation to retrieve among the properties the app knows,
    /// filtered by the text typed. The chosen property goes back as JSON in SELECTEDPROPERTYNAME.
    /// </summary>
    [Activity(Label = "", Theme = "@style/MyTheme.NotitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public class RetrieveReservationPropertySearchActivity : DalvirenBaseActivity
    {
        /// <summary>
        /// The unfiltered list, built once in OnCreate; every search filters from it, so deleting
        /// the search text brings back all rows.
        /// </summary>
        List<Property> properties;
        ReservationPropertyAdapter propertyAdapter;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.RetrieveReservationPropertySearchActivity);
            var langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
            FindViewById<DalvirenCustomTextView>(Resource.Id.propertySearchTitle).Text = langReservation.Retrive_reservation_name_property_name;
            var backButton = FindViewById<ImageView>(Resource.Id.propertySearchBackButton);
            backButton.Clickable = true;
            backButton.Click += (sender, e) => Finish();

            // Entries whose PropertyDetails is null are skipped, since each field below is read
            // from it.
            properties = ReservationManager.GetInstance().GetSavedPropertiesInfo()
                .Where(p => p.PropertyDetails != null)
                .Select(p => new Property
                {
                    HotelCode = p.PropertyDetails.SynxisCode,
                    City = p.PropertyDetails.City,
                    Country = p.PropertyDetails.Country,
                    PropertyNameEng = p.PropertyDetails.PropertyName_En,
                    PropertyNameZh = p.PropertyDetails.PropertyName_Zh,
                    PropertyNameJa = p.PropertyDetails.PropertyName_Ja
                })
                .ToList();
            propertyAdapter = new ReservationPropertyAdapter(properties);
            propertyAdapter.ItemClick += PropertyAdapter_ItemClick;
            var recyclerView = FindViewById<RecyclerView>(Resource.Id.propertySearchRecyclerView);
            recyclerView.SetLayoutManager(new LinearLayoutManager(this));
            recyclerView.SetAdapter(propertyAdapter);

            var searchEditText = FindViewById<DalvirenCustomEditText>(Resource.Id.propertySearchEditText);
            searchEditText.TextChanged += (sender, e) =>
            {
                // Null text becomes "", and "" is contained in every string, so an empty search
                // keeps every row.
                var text = searchEditText.Text?.Trim() ?? "";
                // Both sides are lowered, so typing "tok" matches a City of "Tokyo"; a null name
                // or city is read as "" and matches only an empty search.
                propertyAdapter.UpdateList(properties.FindAll(p => (p.PropertyName ?? "").ToLower().Contains(text.ToLower()) || (p.City ?? "").ToLower().Contains(text.ToLower())));
            };
        }

        void PropertyAdapter_ItemClick(object sender, int position)
        {
            var result = new Intent();
            // The row is read from the adapter's PropertyList rather than from properties, because
            // the rows on screen may be a filtered subset.
            result.PutExtra("SELECTEDPROPERTYNAME", JsonConvert.SerializeObject(propertyAdapter.PropertyList[position]));
            // The caller gets the extra only through this Ok result; leaving by the back button
            // returns no data.
            SetResult(Result.Ok, result);
            Finish();
        }
    }
}
