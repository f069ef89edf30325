/*
 * Lets the user pick a payment card for a booking from two lists on a shared view model: saved
 * credit cards and other supported card types. Each list is bound to its own RecyclerView. The
 * current choice is held in the IsSelectedCard flags of the view model's items, and both click
 * handlers clear every flag before marking the tapped card. Confirming hands the selected card to
 * the payment info model, tells the summary listener to refresh, and returns to the previous
 * screen.
 */
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    #region Imports

    using Android.Content;
    using Android.Graphics;
    using Android.OS;
    using Android.Support.V4.App;
    using Android.Support.V4.Content;
    using Android.Support.V7.Widget;
    using Android.Views;
    using Android.Widget;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using DALVIREN.Core.Models.Output;
    using DALVIREN.Core.ViewModels.BookModule;
    using DALVIREN.Core.Models;
    using DALVIREN.Droid.Adapters;
    using DALVIREN.Droid.CustomRenderers;
    using static Android.Support.V4.App.ActivityCompat;
    using static Android.Support.V4.Content.ContextCompat;

    #endregion

    /// <summary>
    /// Receives the view model and the summary listener through its constructor and keeps both for
    /// its whole lifetime.
    /// </summary>
    public class NativeBookingPaymentSelectCardFragment : Fragment
    {
        #region Fields

        ImageView BackButton, OtherCardImageView, OtherCardTickMark;
        DalvirenCustomTextView TitleTextView, SavedCardsTextView, OtherTextView, AddNewCardTextView;
        RecyclerView SavedCardsRecyclerView, OtherCardsRecyclerView;
        RecyclerView.LayoutManager SavedCardsLayoutManager;
        RecyclerView.LayoutManager OtherLayoutManager;
        DalvirenCustomButton ConfirmButton;
        List<string> tempList = new List<string>();
        NativeBookingViewModel nativebookingviewmodel;
        int containerViewId;
        INativeBookingSummaryPaymentFragment SummaryPaymentListener;
        /// <summary>
        /// Chooses which list ConfirmButton_Click searches for the flagged card; it starts false
        /// and becomes true only when a saved card is tapped.
        /// </summary>
        bool IsSavedCardsSelected = false;
        /// <summary>
        /// Set by InitializeData when any card in either list is already flagged; while it stays
        /// false, the saved cards' IsDefault values become the initial selection.
        /// </summary>
        bool IsDefaultSelected = false;
        NativeBookingOtherCardsAdapter otherCardAdapter;
        NativeBookingPaymentCardAdapter savedCardAdapter;

        #endregion

        #region Constructor

        public NativeBookingPaymentSelectCardFragment(int containerViewId1, NativeBookingViewModel nativeBookingViewModel1, INativeBookingSummaryPaymentFragment summaryPaymentListener)
        {
            containerViewId = containerViewId1;

            nativebookingviewmodel = nativeBookingViewModel1;

            SummaryPaymentListener = summaryPaymentListener;
        }

        #endregion

        #region Events

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);            
        }

        /// <summary>
        /// Called when the view is created.
        /// </summary>
        /// <returns>The create view.</returns>
        /// <param name="inflater">Inflater.</param>
        /// <param name="container">Container.</param>
        /// <param name="savedInstanceState">Saved instance state.</param>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The inflated view is not attached to the container here, because the fragment
            // manager attaches the returned view itself.
            var view = inflater.Inflate(Resource.Layout.nativebooking_payment_select_cards, container, false);
            ChangeStatusBarColor();
            // The views must be found before InitializeData writes text and adapters into them,
            // and the promo step runs before the lists are bound so the adapters read the
            // processed card data.
            InitializeView(view);
            CallForCCbinPromoChanges();
            InitializeData();
            return view;
        }

        private void CallForCCbinPromoChanges()
        {
            if (nativebookingviewmodel == null)
                return;

            nativebookingviewmodel.PaymentInfoModel.ProcessListedCreditCardCCBinPromo();
        }

        /// <summary>
        /// Handles Item Click
        /// </summary>
        void SavedCardAdapter_ItemClick(object sender, int e)
        {
            // The adapter reports the tapped position as e, which indexes LstCreditCards directly;
            // taps on disabled cards change nothing.
            if (nativebookingviewmodel.LstCreditCards[e].Enabled)
            {
                IsSavedCardsSelected = true;
                
                // Flags in both lists are cleared so the tapped saved card is the only one marked,
                // even if a supported card was chosen before.
                foreach (var item in nativebookingviewmodel.LstCreditCards)
                {
                    item.IsSelectedCard = false;
                }
                
                foreach (var item in nativebookingviewmodel.LstSupportedCreditCards)
                {
                    item.IsSelectedCard = false;
                }

                nativebookingviewmodel.LstCreditCards[e].IsSelectedCard = true;
                // The saved-card adapter is rebuilt rather than notified, so ItemClick is
                // subscribed again on each new instance; the other adapter may not exist when the
                // supported list is empty, hence the null check.
                RefreshSavedCardPaymentAdapter();
                otherCardAdapter?.NotifyDataSetChanged();
            }
        }

        private void RefreshSavedCardPaymentAdapter()
        {
            savedCardAdapter= new NativeBookingPaymentCardAdapter(Activity, nativebookingviewmodel.LstCreditCards, false, nativebookingviewmodel.Language);
            this.SavedCardsRecyclerView.SetAdapter(savedCardAdapter);
            savedCardAdapter.ItemClick += SavedCardAdapter_ItemClick;
        }

        private void InitializeView(View view)
        {
            ConfirmButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.confirmButton);

            if (ConfirmButton != null)
            {
                ConfirmButton.Click += ConfirmButton_Click;
                ConfirmButton.Enabled = true;
            }

            BackButton = view.FindViewById<ImageView>(Resource.Id.ic_backButton);
            TitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.titleTextView);

            SavedCardsTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.savedCardsTextView);
            OtherTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.otherTextView);
            SavedCardsRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.savedCardsRecyclerView);
            SavedCardsLayoutManager = new LinearLayoutManager(Activity);
            SavedCardsRecyclerView.SetLayoutManager(SavedCardsLayoutManager);
            // Nested scrolling is turned off on both lists so they do not handle nested scroll
            // events on their own.
            SavedCardsRecyclerView.NestedScrollingEnabled = false;
            OtherCardsRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.otherCardsRecyclerView);
            OtherLayoutManager = new LinearLayoutManager(Activity);
            OtherCardsRecyclerView.SetLayoutManager(OtherLayoutManager);
            OtherCardsRecyclerView.NestedScrollingEnabled = false;

            LinearLayout linearLayout = view.FindViewById<LinearLayout>(Resource.Id.confirmButtonContainingLayout);

            // Guest logins get no padding around the confirm button's container.
            if (nativebookingviewmodel?.LoginType == Core.Configurations.LoginType.Guest)
            {
                linearLayout.SetPadding(0, 0, 0, 0);
            }
        }

        private async void ConfirmButton_Click(object sender, EventArgs e)
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, false);
            CardInformation cardInformation = new CardInformation();
            
            // Only the first flagged card in the searched list is handed to HandleCardSelection; a
            // saved card goes in the first argument and a supported card in the second.
            if (IsSavedCardsSelected)
            {
                foreach (var item in nativebookingviewmodel.LstCreditCards)
                {
                    if (item.IsSelectedCard)
                    {
                        nativebookingviewmodel.PaymentInfoModel.HandleCardSelection(item, null);
                        break;
                    }
                }
            }
            else
            {
                foreach (var item in nativebookingviewmodel.LstSupportedCreditCards)
                {
                    if (item.IsSelectedCard)
                    {
                        nativebookingviewmodel.PaymentInfoModel.HandleCardSelection(null, item);
                        break;
                    }
                }
            }

            // The listener is notified and the screen is closed even when no flagged card was
            // found and HandleCardSelection was never called.
            DalvirenProgressIndicator.Instance.StopLoader();
            SummaryPaymentListener.UpdatePaymentMethod();         
            Activity.OnBackPressed();
        }

        void GotoNextScreen()
        {

        }

        /// <summary>
        /// Initializes the data.
        /// </summary>
        void InitializeData()
        {
            TitleTextView.Text = nativebookingviewmodel.Language.NB_Payment_Method_payment_method_title;

            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;

            SavedCardsTextView.Text = nativebookingviewmodel.Language.NB_Payment_Method_saved_cards;
            OtherTextView.Text = nativebookingviewmodel.Language.NB_Payment_Method_other;
            ConfirmButton.Text = nativebookingviewmodel.Language.NB_Payment_Method_confirm;
            // Seeds the initial choice only when saved cards exist. For example, with two saved
            // cards where only the second has IsDefault and nothing is flagged in either list, the
            // second card becomes selected. If a supported card is already flagged, the defaults
            // are not applied.
            if (nativebookingviewmodel.LstCreditCards?.Count > 0)
            {
                foreach (var item in nativebookingviewmodel.LstSupportedCreditCards)
                {
                    if (item.IsSelectedCard)
                    {
                        IsDefaultSelected = true;
                        break;
                    }
                }
                foreach (var item in nativebookingviewmodel.LstCreditCards)
                {
                    if (item.IsSelectedCard)
                    {
                        IsDefaultSelected = true;
                        break;
                    }                   
                }
                if (!IsDefaultSelected)
                {
                    foreach (var item in nativebookingviewmodel.LstCreditCards)
                    {
                        item.IsSelectedCard = item.IsDefault;
                    }
                }
            }

            // Saved-card header and list are shown together and the adapter is built only when the
            // list has items; otherwise both are hidden.
            if (nativebookingviewmodel.LstCreditCards?.Count > 0)
            {
                SavedCardsRecyclerView.Visibility = ViewStates.Visible;
                SavedCardsTextView.Visibility = ViewStates.Visible;
                RefreshSavedCardPaymentAdapter();
            }
            else
            {
                SavedCardsRecyclerView.Visibility = ViewStates.Gone;
                SavedCardsTextView.Visibility = ViewStates.Gone;
            }

            // An empty or null supported list hides both its header and its list. A non-empty one
            // only makes the list visible and leaves the header as the layout sets it.
            if (nativebookingviewmodel.LstSupportedCreditCards?.Count > 0)
            {
                OtherCardsRecyclerView.Visibility = ViewStates.Visible;              
                RefreshOtherCardsAdapter();
            }
            else
            {
                OtherTextView.Visibility = ViewStates.Gone;
                OtherCardsRecyclerView.Visibility = ViewStates.Gone;
            }
        }

        private void RefreshOtherCardsAdapter()
        {
            otherCardAdapter = new NativeBookingOtherCardsAdapter(Activity, nativebookingviewmodel.LstSupportedCreditCards);
            this.OtherCardsRecyclerView.SetAdapter(otherCardAdapter);
            otherCardAdapter.ItemClick += OtherCardAdapter_ItemClick;
        }

        /// <summary>
        /// Handles Item Click
        /// </summary>
        void OtherCardAdapter_ItemClick(object sender, int e)
        {
            // e indexes LstSupportedCreditCards; taps on cards whose IsEnabled is false are
            // ignored before any flag changes.
            CardSupported cardSupported = nativebookingviewmodel.LstSupportedCreditCards[e];

            if (!cardSupported.IsEnabled)
            {
                return;
            }

            IsSavedCardsSelected = false;
            // The saved adapter is notified only when saved cards exist, because InitializeData
            // creates that adapter only in that case.
            if (nativebookingviewmodel.LstCreditCards?.Count > 0)
            {
                foreach (var item in nativebookingviewmodel.LstCreditCards)
                {
                    item.IsSelectedCard = false;
                }
                savedCardAdapter.NotifyDataSetChanged();
            }
            foreach (var item in nativebookingviewmodel.LstSupportedCreditCards)
            {
                item.IsSelectedCard = false;
            }
            nativebookingviewmodel.LstSupportedCreditCards[e].IsSelectedCard = true;
            // Rebuilding the adapter redraws the tick marks and subscribes ItemClick on the new
            // instance.
            RefreshOtherCardsAdapter();
        }

        private void AddNewCardTextView_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Called when on resume.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            // The status bar is styled again on resume, and the dashboard's tab bar is hidden
            // while this screen shows.
            ChangeStatusBarColor();
            ((DashboardActivity)Activity)?.HideTabBar();
        }

        /// <summary>
        /// Changes the color of the status bar.
        /// </summary>
        private void ChangeStatusBarColor()
        {
            // Status bar colour can be set only from API level 21 (Lollipop), so older devices
            // keep their default bar.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop) // Only for >= API Level 21
            {
                return;
            }
            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            // Assigning LightStatusBar replaces any other system UI flags on the decor view and
            // asks for dark status icons to match the white bar set below.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor((DALVIREN.Droid.Resource.Color.white))));
            ((DashboardActivity)Activity)?.HideTabBar();
        }
        #endregion

        void BackButton_Click(object sender, EventArgs e)
        {
            // Leaves the screen without calling HandleCardSelection or the summary listener,
            // though any flags changed by taps remain on the view model's cards.
            Activity.OnBackPressed();
        }
    }
}
