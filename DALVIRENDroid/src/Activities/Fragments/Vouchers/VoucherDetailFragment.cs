/*
 * Shows the details of one voucher and acts on its redeem and information links. The constructor
 * receives the voucher, the shared vouchers view model and the voucher's zero-based position in
 * the list. OnCreateView records the screen in analytics and reads the user profile from local
 * storage. It then finds the views, makes the status bar transparent, attaches listeners and fills
 * in the text. The redeem click takes the first matching path in this order: a restriction popup
 * for company representatives, a direct server redemption for non-booking vouchers, the RWD
 * activity when the failover switch is on, or otherwise a native booking search. The
 * participating-properties link loads a property list and opens it or shows an error dialog. Each
 * new screen is added over the ChildFragment container with a back-stack entry.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.CustomRenderers;
using System;
using System.Collections.Generic;
using Android.Graphics;
using Android.Text;
using Android.Content;
using DALVIREN.Droid.Activities.Fragments.LearnMore;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Activities.Fragments.NativeBooking;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using DALVIREN.Droid.LocalStorage;
using FFImageLoading;
using static Android.Support.V4.App.FragmentTransaction;
using DALVIREN.Droid.AndroidHelpers;

namespace DALVIREN.Droid.Activities.Fragments.Vouchers
{
    public class VoucherDetailFragment : Android.Support.V4.App.Fragment
    {
        #region Fields

        private VoucherModal voucherModal;
        private ImageView BackButton;
        private DalvirenCustomButton ReedemButton;
        private DalvirenCustomTextView TitleTextView;
        private DalvirenCustomTextView MessageTextView;
        private DalvirenCustomTextView ViewTermsTextView;
        private DalvirenCustomTextView ParticipatingLabel;
        private ImageView TopBackgrounImageView;
        private VouchersViewModel vouchersViewModel;
        /// <summary>
        /// Created on the first booking-path redeem click and reused on later clicks; its search
        /// state is reset on every click.
        /// </summary>
        private NativeBookingViewModel nativeBookingViewModel;
        private DalvirenSuccessDialog successDialog, failureDialog;
        /// <summary>
        /// Zero-based position of this voucher in vouchersViewModel.LstVoucher, used only for
        /// analytics.
        /// </summary>
        private int _index;
        private UserProfile userProfile;
        private DalvirenSuccessDialog BookingRestrictedPopup, particiapatingfailureDialog;
        NativeBookingSearchDestination SelectedDestinationType;

        #endregion

        #region Public Methods

        public VoucherDetailFragment(VoucherModal voucherModal1, VouchersViewModel vouchersViewModel1, int index)
        {
            voucherModal = voucherModal1;
            vouchersViewModel = vouchersViewModel1;
            _index = index;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// InitializeView must run before IntitializeListeners and InitializeData, because both use
        /// the view fields that it assigns.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_redeem_voucher_detail_layout, container, false);
            AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenTracking.VouchersInformationPage);
            // The profile can be null when no user info is stored; the redeem click tests it with
            // ?. for that reason.
            userProfile = LocalStorageUtility.GetInstance().GetUserInfo()?.profile;
            InitializeView(view);

               ChangeStatusBarColor();

            IntitializeListeners();

            InitializeData();
            return view;
        }

        private void InitializeView(View view)
        {
            BackButton = view.FindViewById<ImageView>(Resource.Id.ic_action_voucher_details_back_navigation);
            ReedemButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.voucher_details_redeem_button);

            TitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.voucher_details_pop_text);
            MessageTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.voucher_details_message_text);
            ViewTermsTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.view_terms_link_textview);
            TopBackgrounImageView = view.FindViewById<ImageView>(Resource.Id.voucher_detail_image_view);

            ReedemButton.Clickable = true;
            ReedemButton.Click += ReedemButton_Click;

            ParticipatingLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.learnmore_participating_properties_link_textview);
            ParticipatingLabel.Clickable = true;
            ParticipatingLabel.Click += ParticipatingLabel_Click;

        }

        private async void ReedemButton_Click(object sender, EventArgs e)
        {
            // The voucher type is cleared before any branch runs, so it is reset whichever redeem
            // path follows.
            vouchersViewModel.CurrentVoucherType = VoucherType.None;
            // The position is reported 1-based together with the list size. For example, index 0
            // in a list of 4 is sent as "1" and "4".
            GuestAnalytics.GetAnalyticsInstance().TrackCTAOfferVoucher("Redeem", 25, null, voucherModal, (_index + 1).ToString(), vouchersViewModel.LstVoucher.Count.ToString());

            // Company representatives may not book or redeem, so only the restriction popup is
            // shown. userProfile comes from local storage via ?. and may be null here, in which
            // case the popup is not shown.
            if (userProfile?.IsCompanyRepresentative == true)
            {
                BookingRestrictedPopup = new DalvirenSuccessDialog(Activity, vouchersViewModel?.Language?.NB_Company_Representative_Booking_Restriction_popup_title, vouchersViewModel?.Language?.NB_Company_Representative_Booking_Restriction_popup_desc, vouchersViewModel?.Language?.NB_Company_Representative_Booking_Restriction_popup_Ok);
                // Dialogs use 80% of the screen width. On a 1080 px wide screen that is 864 px.
                int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
                BookingRestrictedPopup.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
                BookingRestrictedPopup.ShowDialog();
                return;
            }

            if (voucherModal?.NonBooking == true)
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);

                // The loader covers the awaited server call and is stopped before the result is
                // checked.
                bool isSuccess = await vouchersViewModel.RedeemVoucher(voucherModal);
                DalvirenProgressIndicator.Instance.StopLoader();

                if (isSuccess)
                {
                    // After a successful redemption the button is disabled and relabelled, so the
                    // same voucher cannot be redeemed again from this screen.
                    ReedemButton.Enabled = false;
                    ReedemButton.Text = vouchersViewModel?.Language?.Vouchers_redeemed;
                    ShowSuccessDialog();
                }
                else
                {
                    ShowFailureDialog();
                }
                return;
            }

            // When the failover switch is on, booking vouchers open the RWD activity in place of
            // the native booking search.
            if (AppConfigHelper.Current?.FailoverSwitchForRWDNavigation == true)
            {
                MoveToRwdPage();
                return;
            }

            if (nativeBookingViewModel == null)
            {
                // The constructor argument is passed as null.
                nativeBookingViewModel = new NativeBookingViewModel(null);
            }
            // Each booking search starts from the voucher journey with the destination data
            // cleared and default occupancy of 1 room, 2 adults and 0 children.
            nativeBookingViewModel.NBJourneyType = NativeBookingJourneyType.FromVoucher;
            nativeBookingViewModel.ResetDataOnDestinationChange();
            nativeBookingViewModel.IsDefaultDatesChanged = false;
            nativeBookingViewModel.SelectedNoOfChildrenDroid = 0;
            nativeBookingViewModel.SelectedNoOfRoomsDroid = 1;
            nativeBookingViewModel.SelectedNoOfAdultsDroid = 2;
            var fragmentTransactionSearch = Activity.SupportFragmentManager.BeginTransaction();

            // The search is added on top of this fragment instead of replacing it, so a back press
            // pops the search and shows these details again.
            var fragment = new NativeBookingSearchListFragment(Resource.Id.ChildFragment, nativeBookingViewModel, SelectedDestinationType,
                null, null, null, false, false, null, false, false, voucherModal, true);
            fragmentTransactionSearch.Add(Resource.Id.ChildFragment, fragment);
            fragmentTransactionSearch.SetTransition(TransitFragmentOpen);
            fragmentTransactionSearch.AddToBackStack(null);
            fragmentTransactionSearch.Commit();

        }

        void MoveToRwdPage()
        {
            Intent openRwdSearchIntent = new Intent(Activity, typeof(RWDActivity));
            openRwdSearchIntent.PutExtra("ActionBarLabel", "VoucherFragment");
            // The voucher code and its property codes go to the RWD page as intent extras.
            // GetStrinPropertyList converts the property codes into the string stored under
            // "PropCodes".
            openRwdSearchIntent.PutExtra("VoucherSelectedCode", voucherModal.voucherCode);
            openRwdSearchIntent.PutExtra("PropCodes", CommonUtility.GetStrinPropertyList(voucherModal.propertyCode));
            StartActivity(new Intent(openRwdSearchIntent));
        }

        void ShowSuccessDialog()
        {
            // Same 80% width layout as the restriction popup. BtnSuccessOkClick only closes the
            // dialog and does not leave this screen.
            successDialog = new DalvirenSuccessDialog(Activity, vouchersViewModel.Language.Vouchers_redeemed_success, vouchersViewModel.Language.Vouchers_redeemed_success_message, BtnSuccessOkClick);
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            successDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            successDialog.ShowDialog();
        }
        
        void ShowFailureDialog()
        {
            // Uses the generic unexpected-error title and message, not text specific to the redeem
            // failure.
            failureDialog = new DalvirenSuccessDialog(Activity, vouchersViewModel.Language.Unexpected_error_popup_title, vouchersViewModel.Language.Unexpected_error_popup_message, OnFailureOkClik);
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        void BtnSuccessOkClick(object sender, EventArgs e)
        {
            // The handler runs only from the dialog that set the field, and the null check guards
            // it regardless.
            if (successDialog != null)
            {
                successDialog.HideDialog();
            }
        }
                
        void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
        }

        private void InitializeData()
        {
            TitleTextView.Text = voucherModal.voucherTitle;
            MessageTextView.Text = voucherModal.description;
            // The description is set twice. This Html-parsed plain-text value overwrites the raw
            // one on the line above. ModeCompact is used only on API 24 and above.
            MessageTextView.SetText(HtmlTextHelper.FromHtmlCompact(voucherModal.description).ToString(), TextView.BufferType.Normal);
            // When imageUrl is null, no load is started and the image view keeps what the layout
            // gives it. A URL that fails to load shows the named placeholder image instead.
            if (voucherModal.imageUrl != null)
            {
                FFImageLoading.ImageService.Instance.LoadUrl(voucherModal.imageUrl).ErrorPlaceholder("select_voucher_placeholder_image").Into(TopBackgrounImageView);
            }

            ReedemButton.Text = vouchersViewModel.Language.Vouchers_redeem;
            ViewTermsTextView.Text = vouchersViewModel.Language.Vouchers_t_and_c;
            ParticipatingLabel.Text = vouchersViewModel.Language.Learn_more_participating_properties;
            // Adding "link" to the accessibility description lets screen readers announce the
            // label as a link.
            ParticipatingLabel.ContentDescription = vouchersViewModel.Language.Learn_more_participating_properties + "link";
            // The participating-properties link is shown only for vouchers the view model reports
            // as the new type; for the rest it is Gone and takes no space.
            if (vouchersViewModel.IsNewVoucherTypeDetails(voucherModal))
                ParticipatingLabel.Visibility = ViewStates.Visible;
            else
                ParticipatingLabel.Visibility = ViewStates.Gone;

        }

        private void IntitializeListeners()
        {
            ViewTermsTextView.Clickable = true;
            ViewTermsTextView.Click += ViewTermsTextView_Click;

            BackButton.Clickable = true;
            // The back arrow does not use activity back handling; it goes through
            // OnBackButtonPressed, which restores the status bar itself.
            BackButton.Click += (a, c) => { OnBackButtonPressed(); };
        }

        private void ViewTermsTextView_Click(object sender, EventArgs e)
        {
            var fragmentTransactionSearch = Activity.SupportFragmentManager.BeginTransaction();
            fragmentTransactionSearch.Add(Resource.Id.ChildFragment, new LearnMoreViewTermsFragment(voucherModal.termsAndConditions,voucherModal.voucherLanguage.Tnc_galrerel_tnc_title));
            fragmentTransactionSearch.SetTransition(TransitFragmentOpen);
            fragmentTransactionSearch.AddToBackStack(null);
            fragmentTransactionSearch.Commit();
        }
        private void OnBackButtonPressed()
        {
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.white)));
            // This replaces the LayoutFullscreen value from two lines above and leaves only
            // LightStatusBar, giving dark icons on the white bar.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            var fragmentTransactionSearch = Activity.SupportFragmentManager.BeginTransaction();
            // Detach removes this fragment's view but keeps the fragment in the manager, and no
            // back-stack entry is added for this change.
            fragmentTransactionSearch.Detach(this);
            fragmentTransactionSearch.Commit();
        }

        private void ChangeStatusBarColor()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
                return;

            // LayoutFullscreen lets the content lay out under the status bar, so the top image
            // shows through the transparent bar. SetStatusBarColor needs Lollipop (API 21), hence
            // the version check.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Android.Resource.Color.Transparent)));
        }

        private async void ParticipatingLabel_Click(object sender, EventArgs e)
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);

            List<PropertyOffer> lstProperty = await vouchersViewModel.HandleParticipateclick (voucherModal);
            DalvirenProgressIndicator.Instance.StopLoader();
            // The participating-hotels screen is tracked after the load whether or not any
            // properties came back.
            AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenTracking.VouchersParticipatingHotelsPage);
            // A null or empty list is treated as a failure and shows the generic error dialog
            // instead of an empty list screen.
            if (lstProperty != null && lstProperty.Count > 0)
            {
                var fragmentTransactionSearch = Activity.SupportFragmentManager.BeginTransaction();
                fragmentTransactionSearch.Add(Resource.Id.ChildFragment, new ParticipatingListFragment(vouchersViewModel.Language.Learn_more_participating_properties, lstProperty));
                fragmentTransactionSearch.SetTransition(TransitFragmentOpen);
                fragmentTransactionSearch.AddToBackStack(null);
                fragmentTransactionSearch.Commit();
            }
            else
            {
                ShowParticipatingFailureDialog();
            }
        }

        void ShowParticipatingFailureDialog()
        {
            particiapatingfailureDialog = new DalvirenSuccessDialog(Activity, vouchersViewModel.Language.Unexpected_error_popup_title, vouchersViewModel.Language.Unexpected_error_popup_message, OnParticipatingFailureOkClik);
            // Same 80% width layout as the other dialogs on this screen.
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            particiapatingfailureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            particiapatingfailureDialog.ShowDialog();
        }
        void OnParticipatingFailureOkClik(object sender, EventArgs e)
        {
            if (particiapatingfailureDialog != null)
            {
                particiapatingfailureDialog.HideDialog();
            }
        }

        #endregion

        #region OnStop Fragment

        public override void OnStop()
        {
            // The host must be a DashboardActivity for this cast to succeed; the null check covers
            // only a fragment no longer attached. The tab bar is hidden here, not shown again.
            DashboardActivity dashboardActivity = (DashboardActivity)Activity;
            if (dashboardActivity != null)
                dashboardActivity.HideTabBar();
            base.OnStop();
        }

        #endregion
    }
}
