/*
 * Shows a portrait screen that lists participating properties. The offer list arrives as a JSON
 * string extra, is deserialized in OnCreate and is bound to a vertical RecyclerView through
 * CustomParticipatingPropertyAdapter. OnCreate first builds the action bar, looks up the views and
 * recolours the status bar. It then queues init on the thread pool, and init posts back to the UI
 * thread to set up the list. The toolbar title comes from the view model's language bundle, so the
 * view model must exist before InitializeToolbar runs. The custom back icon closes the activity.
 */
using Android.Views.Accessibility;
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Newtonsoft.Json;

namespace DALVIREN.Droid.Activities.Fragments.LearnMore
{
    [Activity(Label = "", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ParticiapatingListActivity : Activity
    {
        /// <summary>
        /// Vertical list with one row per entry in offerCountryList. It is assigned in
        /// InitializeViews and given its layout manager and adapter in IntiializeRecyclerView.
        /// </summary>
        private RecyclerView AsiaRecyclerView;
        private OffersViewModel offersViewModel;
        /// <summary>
        /// Stays null when the intent has no OfferCountryList extra or has an empty one.
        /// IntiializeRecyclerView then attaches no adapter.
        /// </summary>
        private List<PropertyOffer> offerCountryList; 
        private DalvirenCustomTextView TopTextView;
        private DalvirenCustomTextView TopActionBarTextView;
        private ImageView actionBarBack;
        private ILearnMoreFragmentChange mListener;
        private ProgressBar ScreenProgressLoader;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.ParticipantPropertyActivity); 
            // Created before InitializeToolbar because the toolbar title reads
            // offersViewModel.Language.
            offersViewModel = new OffersViewModel(null, false);
            // A missing or empty extra skips deserialization. A malformed JSON string makes
            // JsonConvert throw, and that exception propagates out of OnCreate.
            if (Intent.GetStringExtra("OfferCountryList") != null && !Intent.GetStringExtra("OfferCountryList").Equals(""))
            {
                var offerCountryListJson = Intent.GetStringExtra("OfferCountryList");
                offerCountryList = JsonConvert.DeserializeObject<List<PropertyOffer>>(offerCountryListJson);
            }
            // Order matters: InitializeViews must assign ScreenProgressLoader and AsiaRecyclerView
            // before the queued init touches them.
            InitializeToolbar();
            InitializeViews();           
            ChangeStatusBarColor();

            // The queued work item only posts back to the UI thread, so all view access still
            // happens on the main thread.
            ThreadPool.QueueUserWorkItem(o => init());
        }

        private void ChangeStatusBarColor()
        {
            // Earlier versions than Lollipop return without changing the status bar.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
            {
                return;
            }
          
          
            Android.Views.Window Window = this.Window;
            Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            // SetStatusBarColor takes effect only when the window draws system bar backgrounds and
            // is not translucent.
            Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Window.SetStatusBarColor(new Android.Graphics.Color(this.GetColor(Resource.Color.white_color_old)));
            // Assigning LightStatusBar on its own replaces any other system UI flags. It gives
            // dark status icons, which stay visible on the white bar.
            Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LightStatusBar);

        }

        private void init()
        {
            // Catches only failures while posting. Exceptions thrown inside the posted lambda
            // happen later on the UI thread, outside this try.
            try
            {

                RunOnUiThread(() =>
                {
                    ScreenProgressLoader.Visibility = ViewStates.Visible;
                    IntiializeRecyclerView();
                    ScreenProgressLoader.Visibility = ViewStates.Gone;
                });
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
            }
             

        }

        private void InitializeToolbar()
        {
            ActionBar.Title = GetString(Resource.String.learn_more_each_property_title);
            ActionBar.SetBackgroundDrawable(new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.White));
            // Zero elevation removes the action bar shadow against the white background.
            ActionBar.Elevation = 0;

            LayoutInflater mInflater = LayoutInflater.From(this);
            // Inflated with a null parent; assigning ActionBar.CustomView below attaches it.
            View customView = mInflater.Inflate(Resource.Layout.ActionBarWithCenterTitle, null);
            TopActionBarTextView = customView.FindViewById<DalvirenCustomTextView>(Resource.Id.toolbar_title);   
            TopActionBarTextView.Text = this.offersViewModel.Language.Learn_more_participating_properties;

            // ShowCustom alone turns off the standard title, so the visible title is the centred
            // text in the inflated view.
            ActionBar.DisplayOptions = Android.App.ActionBarDisplayOptions.ShowCustom;

            ActionBar.CustomView = customView;
            actionBarBack = customView.FindViewById<ImageView>(Resource.Id.toolbar_imageview);
            actionBarBack.Clickable = true;

            actionBarBack.Click += (s, e) =>
            {
                this.Finish();
            };

        }

        private void InitializeViews()
        {
            ScreenProgressLoader = FindViewById<ProgressBar>(Resource.Id.ProgressIndicator);
            AsiaRecyclerView = FindViewById<RecyclerView>(Resource.Id.asiaRecyclerView);
            TopTextView = FindViewById<DalvirenCustomTextView>(Resource.Id.top_text);
            // The header text stays hidden, and the progress bar is shown until init runs.
            TopTextView.Visibility = ViewStates.Gone;
            ScreenProgressLoader.Visibility = ViewStates.Visible;
          
        }

 

       private void IntiializeRecyclerView()
        {
            LinearLayoutManager linearLayoutManager = new LinearLayoutManager(this);
            AsiaRecyclerView.SetLayoutManager(linearLayoutManager);
            // Sends a window-state-changed accessibility event so accessibility services are told
            // the list has appeared.
            AsiaRecyclerView.SendAccessibilityEvent(EventTypes.WindowStateChanged);
            // A null or empty list gets no adapter, which leaves the list blank.
            if (offerCountryList != null && offerCountryList.Count != 0)
            {
                var adapter = new CustomParticipatingPropertyAdapter(this, offerCountryList);

                // This method already runs on the UI thread from init, so this post queues
                // SetAdapter for a later pass of the message loop.
                RunOnUiThread(() =>
                {
                    AsiaRecyclerView.SetAdapter(adapter);
                });

            }
        }




    }


}
