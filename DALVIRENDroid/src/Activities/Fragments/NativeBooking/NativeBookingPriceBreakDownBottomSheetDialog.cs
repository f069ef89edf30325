/*
 * Shows a full-screen fragment listing the per-night price breakdown of one selected apartment and
 * rate plan. The constructor stores that pair and the booking view model. OnCreateView inflates
 * the layout, finds and configures the views, fills the labels from the view model's language
 * strings, attaches an adapter over the rate plan's nightly rates, and switches the status bar to
 * a transparent light style. The OK button leaves through the activity's back handling, and
 * OnDestroy sets the status bar back to the yellow resource color.
 */
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    using DALVIREN.Core.Models.Output;
    using DALVIREN.Core.ViewModels.BookModule;
    using DALVIREN.Droid.Adapters.NativeBookingAdapters;
    using DALVIREN.Droid.CustomRenderers;
    using Android.OS;
    using Android.Support.V4.App;
    using Android.Support.V7.Widget;
    using Android.Views;
    using Android.Widget;
    using System.Collections.Generic;

    /// <summary>
    ///NativeBookingPriceBreakDownBottomSheetDialog
    /// </summary>
    public class NativeBookingPriceBreakDownBottomSheetDialog : Fragment
    {
        #region Declaration

        private Android.Content.Context mContext;
        private RecyclerView RecyclerViewList;
        private LinearLayoutManager mLayoutManager;
        private DalvirenCustomButton ApplyButton;
        private DalvirenCustomTextView ChargesTextView;
        private ImageView DropdownImageView;
        private NativeBookingViewModel nativeBookingViewModel;
        private KeyValuePair<Apartments, RatePlan> selectedlistitem;
        private RelativeLayout ParentLayout;

        #endregion Declaration

        #region Constructor

        /// <summary>
        /// Both arguments are kept as given and read only when the view is created, so the pair's
        /// rate plan must be non-null by then or InitializeView fails on NightlyRate.
        /// </summary>
        public NativeBookingPriceBreakDownBottomSheetDialog(KeyValuePair<Apartments, RatePlan> selectedlistitem1, NativeBookingViewModel nativeBookingViewModel1)
        {
            this.nativeBookingViewModel = nativeBookingViewModel1;
            this.selectedlistitem = selectedlistitem1;
        }

        #endregion Constructor

        #region FragmentLifeCycle
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false, so the layout is returned without being added to container;
            // the fragment manager attaches the returned view itself.
            var view = inflater.Inflate(Resource.Layout.NativeBookingPriceBreakDownBottomSheetDialog, container, false);
            // InitializeView must run before InitializeData, because InitializeData writes into
            // the views it looks up.
            this.InitializeView(view);
            this.InitializeData();
            this.ChangeStatusBarColor();
            return view;
        }

        private void InitializeView(View view)
        {
            this.ChargesTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ChargesTextView);
            this.RecyclerViewList = view.FindViewById<RecyclerView>(Resource.Id.listDetails);
            this.ApplyButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.Applybutton);
            this.DropdownImageView = view.FindViewById<ImageView>(Resource.Id.DropDownImage);
            this.DropdownImageView.Clickable = false;
            this.ApplyButton.Click += this.CloseButton_Click;
            this.ParentLayout = view.FindViewById<RelativeLayout>(Resource.Id.ParentLayout);
            this.RecyclerViewList.NestedScrollingEnabled= false;
            this.mLayoutManager = new LinearLayoutManager(this.mContext);
            this.RecyclerViewList.SetLayoutManager(this.mLayoutManager);
            // The dropdown icon shows only for 15 or more nights. With 15 nightly rates it is
            // visible and with 14 it is gone. A null NightlyRate list gives a null comparison,
            // which counts as false, so the icon is gone then too.
            if(selectedlistitem.Value.NightlyRate?.Count >= 15)
            {
                this.DropdownImageView.Visibility = ViewStates.Visible;
            }
            else
            {
                this.DropdownImageView.Visibility = ViewStates.Gone;
            }
        }

        private void InitializeData()
        {
            this.ChargesTextView.Text = this.nativeBookingViewModel.Language.NB_Charges_Per_Night_bottomsheet_charges_per_night_title;
            this.ApplyButton.Text = this.nativeBookingViewModel.Language.NB_Charges_Per_Night_bottomsheet_ok;
            // The adapter gets the nightly rate list itself, so its rows reflect that list as it
            // stands when the view is created.
            NativeBookingPriceBreakBottomSheetAdapter lineAdapter = new NativeBookingPriceBreakBottomSheetAdapter(this.mContext, selectedlistitem.Value.NightlyRate, this.nativeBookingViewModel);
            this.RecyclerViewList.SetAdapter(lineAdapter);
        }

        private void CloseButton_Click(object sender, System.EventArgs e)
        {
            // OK leaves the same way a back press would, not through a fragment transaction.
            this.Activity.OnBackPressed();
        }

        /// <summary>
        /// The status bar style and hidden tab bar are applied again on every resume, so coming
        /// back to this fragment restores its look.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            this.ChangeStatusBarColor();
            // The cast requires the host to be a DashboardActivity. The null check covers a
            // detached fragment whose Activity is null.
            DashboardActivity dAct = (DashboardActivity)this.Activity;
            if (dAct != null)
            {
                dAct.HideTabBar();
            }
        }

        /// <summary>
        /// Setting the status bar color needs API 21 (Lollipop), so older devices return early. The
        /// two SystemUiVisibility writes run in order, so the second replaces the first and leaves
        /// only the light status bar flag, which gives dark icons over the transparent bar.
        /// </summary>
        private void ChangeStatusBarColor()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                return;
            this.Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
            this.Activity.Window.SetStatusBarColor(new Android.Graphics.Color(this.Activity.GetColor(Android.Resource.Color.Transparent)));
            this.Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }

        public override void OnDestroy()
        {
            base.OnDestroy();
            // This undoes ChangeStatusBarColor by setting the bar to the yellow resource color
            // once this fragment is destroyed.
            this.UpdateStatusBar();
            DashboardActivity dAct = (DashboardActivity)this.Activity;
            if (dAct != null)
            {
                dAct.HideTabBar();
            }
        }

        private void UpdateStatusBar()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                return;
            this.Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
            this.Activity.Window.SetStatusBarColor(new Android.Graphics.Color(this.Activity.GetColor(Resource.Color.yellowCTAColor)));
            this.Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }

        #endregion FragmentLifeCycle
    }
}
