/*
 * Prompts a guest who picked a rate to sign in, join and book, or carry on before choosing rooms.
 * OnCreateView inflates the sheet, colours the status bar, binds the views and fills their text
 * from the view model's Language strings. The member-rate flag then decides the headline and what
 * the bottom link does. Join and book, or continue as guest, writes two flags on the shared
 * ApartmentInfoModel, opens the room selection bottom sheet and leaves this screen. Sign in stacks
 * a sign-in fragment on the same container.
 */
using System;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Models;
using Plugin.CurrentActivity;
using Android.Content;
using Android.Provider;
using Java.Lang;
using Refractored.Controls;
using System.Diagnostics;
namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    /// <summary>
    /// CONTINUE AS GUEST FRAGMENT
    /// </summary>
    public class NativeBookingContinueAsGuestFragment : Android.Support.V4.App.Fragment, INativeBookingContinueAsGuestFragment
    {
        #region Private Fields
        // CLOSE BUTTON TO GO BACK
        private ImageView CrossButton;
        // ICON BESIDE GUARANTEE TITLE
        private ImageView GuaranteeIcon;
        // ICON BESIDE MEMBER RATE TITLE
        private ImageView MemberRateIcon;
        // ICON BESIDE HOTEL RATE FOR STANDARD
        private ImageView HotelIcon;

        private DalvirenCustomTextView MessageTitleTv, GuaranteeTV, ExclusiveMemberRateTV, FreeNightBreakfastTV, OrTV, ContinueSelectTV;
        private DalvirenCustomButton SignInButton, JoinAndBookBtn;

        /// <summary>
        /// Shared booking view model; it supplies the Language strings and the ApartmentInfoModel
        /// whose flags and room options this screen writes.
        /// </summary>
        private NativeBookingViewModel nativebookingviewmodel;

        /// <summary>
        /// Container the sign-in fragment is added to, so it appears over this screen.
        /// </summary>
        private int containerViewId;

        /// <summary>
        /// Rate plan and apartment chosen on the listing screen, passed on unchanged to the room
        /// selection bottom sheet.
        /// </summary>
        private RatePlan SelectedRatePlan;
        private Apartments apartments;
        private INativeBookingRoomsListingFragment mListener;
        /// <summary>
        /// Chooses between the member-rate flow and the standard-rate flow in InitializeData.
        /// </summary>
        bool IsDALVIRENMemberRate;

        #endregion

        #region Constructor
        /// <summary>
        /// Only stores the arguments; all view work waits for OnCreateView.
        /// </summary>
        public NativeBookingContinueAsGuestFragment(int contaninerId1, NativeBookingViewModel nativebookingviewmodel1, RatePlan selectedrateplan1, Apartments apartments1, bool isASRmemberRate1, INativeBookingRoomsListingFragment mListener1)
        {
            this.containerViewId = contaninerId1;

            this.nativebookingviewmodel = nativebookingviewmodel1;

            this.SelectedRatePlan = selectedrateplan1;
            this.apartments = apartments1;
            this.IsDALVIRENMemberRate = isASRmemberRate1;
            this.mListener = mListener1;
        }
        #endregion

        #region OnCreate Override
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        #endregion

        #region CreateView Override
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.continue_as_guest_sheet, container, false);

            // The status bar is coloured through the activity window, so this step does not need
            // the views; InitializeData must follow InitializeView because it writes into the
            // views found there.
            ChangeStatusBarColor();

            InitializeView(view);

            InitializeData();

            return view;
        }
        #endregion


        #region Initialization Methods

        private void InitializeView(View view)
        {
            CrossButton = view.FindViewById<ImageView>(Resource.Id.cross_button);
            CrossButton.Clickable = true;
            // The cross closes this screen without touching any booking flags.
            CrossButton.Click += (s, e) => GoBack();

            GuaranteeIcon = view.FindViewById<ImageView>(Resource.Id.guarantee_icon);
            MemberRateIcon = view.FindViewById<ImageView>(Resource.Id.member_rate_icon);
            HotelIcon = view.FindViewById<ImageView>(Resource.Id.hotel_icon);

            MessageTitleTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.message_title_tv);
            GuaranteeTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.guarantee_tv);
            ExclusiveMemberRateTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.exclusive_member_rate_tv);
            FreeNightBreakfastTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.free_night_breakfast_tv);
            OrTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.or_tv);
            ContinueSelectTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.continue_select_tv);

            SignInButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.sign_in_button);
            SignInButton.Click += SignInButton_Click;

            JoinAndBookBtn = view.FindViewById<DalvirenCustomButton>(Resource.Id.join_book_btn);
            JoinAndBookBtn.Click += JoinAndBookBtn_Click;
        }


        /// <summary>
        /// Marks the booking as join-and-book; both flags are written as a pair so exactly one is
        /// true, the reverse of ContinueAsGuest_Click.
        /// </summary>
        private void JoinAndBookBtn_Click(object sender, EventArgs e)
        {
            nativebookingviewmodel.ApartmentInfoModel.IsContinueAsGuest = false;
            nativebookingviewmodel.ApartmentInfoModel.IsJoinAndBook = true;
            OpenBottomSheetAndGoBack();
        }

        /// <summary>
        /// Shared exit for both booking choices. Room options are rebuilt from the apartment first
        /// because the bottom sheet is built from RoomSelectionOptions; then the sheet is shown and
        /// this fragment is left through the activity's back handling.
        /// </summary>
        private void OpenBottomSheetAndGoBack()
        {
            // FIND SELECTION FOR ROOMS
            nativebookingviewmodel.ApartmentInfoModel.HandleRoomSelectionOptionList(apartments);

            ApartmentRoomSelectionBottomSheet dialog = new ApartmentRoomSelectionBottomSheet(apartments, Activity, nativebookingviewmodel.ApartmentInfoModel.RoomSelectionOptions, SelectedRatePlan, mListener, nativebookingviewmodel.Language);
            dialog.ShowBootomSheetDialog();

            // GO BACK TO APARTMENT ROOMS
            Activity.OnBackPressed();
        }

        private void ContinueAsGuestBtn_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Adds the sign-in fragment on top of this one in the same container rather than replacing
        /// it, and records the transaction on the back stack so that back returns here; this
        /// fragment is handed to it as its last argument.
        /// </summary>
        private void SignInButton_Click(object sender, EventArgs e)
        {
            var fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction();

            fragmentTransaction.Add(this.containerViewId, new NativeBookingGuestSignInFragment(this.containerViewId, nativebookingviewmodel, this));
            fragmentTransaction.AddToBackStack(null);
            fragmentTransaction.Commit();
        }


        /// <summary>
        /// Button and perk texts are the same in both flows; only the headline and the bottom link
        /// differ, chosen by IsDALVIRENMemberRate.
        /// </summary>
        private void InitializeData()
        {
            SignInButton.Text = nativebookingviewmodel.Language.NB_Guest_Prompt_To_Login_sign_in;
            JoinAndBookBtn.Text = nativebookingviewmodel.Language.NB_Guest_Prompt_To_Login_join_and_book;
            OrTV.Text = nativebookingviewmodel.Language.NB_Guest_Prompt_To_Login_or;
            GuaranteeTV.Text = nativebookingviewmodel.Language.NB_Guest_Prompt_To_Login_best_rate_guarantee;
            ExclusiveMemberRateTV.Text = nativebookingviewmodel.Language.NB_Guest_Prompt_To_Login_exclusive_member_rates;
            FreeNightBreakfastTV.Text = nativebookingviewmodel.Language.NB_Guest_Prompt_To_Login_earn_DALVIREN_points_to_redeem_free_nights;
            if (IsDALVIRENMemberRate)
            {
                DALVIRENMemberRateFlow();
            }
            else
            {
                StandardRateFlow();
            }
        }

        /// <summary>
        /// Standard rate: the bottom link reads continue as guest and leads to the room selection
        /// sheet.
        /// </summary>
        private void StandardRateFlow()
        {
            MessageTitleTv.Text = nativebookingviewmodel.Language.NB_Guest_Prompt_To_Login_not_a_member_msg;
            ContinueSelectTV.Text = nativebookingviewmodel.Language.NB_Guest_Prompt_To_Login_continue_as_guest;
            // The click handler is attached here rather than in InitializeView, so the link
            // carries only the handler of the flow chosen for this view.
            ContinueSelectTV.Click += (s, e) => ContinueAsGuest_Click();
        }

        /// <summary>
        /// Marks the booking as guest, the reverse of the join-and-book flags, then takes the
        /// shared exit.
        /// </summary>
        private void ContinueAsGuest_Click()
        {
            nativebookingviewmodel.ApartmentInfoModel.IsContinueAsGuest = true;
            nativebookingviewmodel.ApartmentInfoModel.IsJoinAndBook = false;
            OpenBottomSheetAndGoBack();
        }

        /// <summary>
        /// Member-exclusive rate: the bottom link offers another rate and only goes back, leaving
        /// the booking flags untouched.
        /// </summary>
        private void DALVIRENMemberRateFlow()
        {
            MessageTitleTv.Text = nativebookingviewmodel.Language.NB_Guest_Prompt_To_Login_member_exclusive_rate_book_and_enjoy_these_perks;
            ContinueSelectTV.Text = nativebookingviewmodel.Language.NB_Guest_Prompt_To_Login_select_another_rate;
            ContinueSelectTV.Click += (s, e) => SelectAnotherRate_Click();
        }

        private void SelectAnotherRate_Click()
        {
            Activity.OnBackPressed();
        }

        #endregion

        /// <summary>
        /// Runs again when the fragment comes back to the front, for example after the sign-in
        /// fragment above it is popped, so the status bar colour and the hidden tab bar are
        /// reapplied.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();

            DashboardActivity homeTabActivity = ((DashboardActivity)Activity);
            if (homeTabActivity != null)
                homeTabActivity.HideTabBar();
        }

        /// <summary>
        /// Sets the status bar to the app's primary colour, with the light-status-bar flag for dark
        /// icons.
        /// </summary>
        private void ChangeStatusBarColor()
        {
            try
            {
                // SetStatusBarColor exists only from Lollipop (API 21), so older devices keep
                // their default bar.
                if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                    return;

                Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
                Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.colorDalviren_primary)));
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            }
            catch (System.Exception)
            {
                // may fail when there is no window to change the status bar on
            }
        }

        private void GoBack()
        {
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Public callback; it only calls GoBack, leaving through the activity's back handling.
        /// </summary>
        public void SuccessfullSignIn()
        {
            // GO BACK TO ROOM SELECTION 
            GoBack();
        }
    }
}
