/*
 * Builds and refreshes the member account page: a membership card, a tier progress arc, a bubble
 * for expiring points, a bubble for tier expiry, a tier-coloured status bar, a profile photo and a
 * list of menu rows. All card values come from an AccountPageDataModel read from
 * LocalStorageUtility and from localized LangDashboard strings. OnCreateView and the public Update
 * methods reload that model and then re-run the same setters. A menu row either adds a child
 * fragment over this one in container_view, with clicks disabled until it calls back, or opens a
 * URL in RWDActivity or the browser. A photo change goes through the picture dialog, then
 * CameraActivity under request code 2002 or 2003, then OnActivityResult, the upload, local storage
 * and finally SetProfilePicture.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Android.Util;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.DataModel;
using DALVIREN.Core.ViewModels.BuyModule;
using DALVIREN.Droid.Activities.Fragments.BuyPoints;
using DALVIREN.Droid.Activities.Fragments.Notifications;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Microsoft.AppCenter.Crashes;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Application = Android.App.Application;
using Color = Android.Graphics.Color;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Droid.Activities.Fragments
{
    /// <summary>
    /// The dialogs and child fragments that receive this instance call back into its public methods
    /// to refresh the page, re-enable the rows or handle the photo choices. Most setters
    /// dereference accountPageModel, langDashboard and localStorage directly, so OnCreateView must
    /// have filled all three before any of these callbacks run.
    /// </summary>
    public class AccountHuwaiFragment : Android.Support.V4.App.Fragment, ProfilePictureDilaogInterface, IUpdateAccountFragment, IUpdateComeBackBuyPoints
    {

        DalvirenCustomTextView userTv;
        DalvirenCustomTextView memberSincTv;
        DalvirenCustomTextView memberIdTv;
        DalvirenCustomTextView memberTypeTv;
        DalvirenCustomTextView memberpointsTv;
        DalvirenCustomTextView currentSpendTv;
        DalvirenCustomTextView nextTierTv;
        DalvirenCustomTextView totalSpendTv;
        DalvirenCustomTextView spendNextTierTv;
        DalvirenCustomTextView bubblePointsTv;
        DalvirenCustomTextView tierExpiryTv;
        DalvirenCustomTextView faqTv;
        DalvirenCustomTextView accountActivityTv;
        DalvirenCustomTextView notificationsTv;
        DalvirenCustomTextView vouchersTv;
        DalvirenCustomTextView accountPrefTv;
        DalvirenCustomTextView benefitsTv;
        DalvirenCustomTextView GeneralTv;
        DalvirenCustomTextView ContactusTv;
        DalvirenCustomTextView AccountDetailstv;
        DalvirenCustomTextView YourProgressCustomLabel;
        DalvirenCustomTextView PaymentMethodTextView;
        DalvirenCustomTextView NextTierLabel;

        DalvirenArcProgress dalvirenArcprogress;
        View cardBackgroundView;
        /// <summary>
        /// A non-cancelable spinner with a transparent window background, built in InitializeViews
        /// and shown only while a profile photo upload is in flight.
        /// </summary>
        AlertDialog progressDialog;
        LocalStorageUtility localStorage;
        private DalvirenCustomTextView cardPointsTextView;

        ImageView imgViewCardDalvirenLogo;
        Refractored.Controls.CircleImageView profileImageView;
        DalvirenCustomTextView editButton;
        ImageView CardBackgroundImageView;
        DalvirenProfilePictureDialog profilePictureDialog;
        /// <summary>
        /// A snapshot of the account data taken from local storage. It is replaced, not changed in
        /// place, on every refresh, and every card setter reads it.
        /// </summary>
        AccountPageDataModel accountPageModel;
        LangDashboard langDashboard;
        /// <summary>
        /// Holds the mapped language code ("en", "zh" or the stored value unchanged) that is passed
        /// to the LocalStorageUtility URL getters for FAQ, benefits, feedback, contact and buying
        /// points.
        /// </summary>
        string language;
        DalvirenCustomPopUpDialog showRemoveCurrentPhotoDialog;
        DalvirenSuccessDialog ResponseDialog;
        /// <summary>
        /// Kept between taps so ShowPurchasePopUpdialog can check whether a popup is already
        /// showing before it builds a new one.
        /// </summary>
        PurchasePointsPopUpDialog purchasePointsPopUpDialog;

        DalvirenCustomTextView buypointsTv;
        DalvirenCustomTextView buyvoucherstv;
        DalvirenCustomTextView shoptextview;
        DalvirenCustomTextView accountsettingtextview;
        DalvirenCustomTextView helpSupportTextView;
        DalvirenSuccessDialog BuyPointsFailureDialog;
        LangTermsNCondition langTermsModel;
        DalvirenCustomTextView TermsTextView;
        DalvirenCustomTextView StartRewardsTextView;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The layout is inflated without a parent; the fragment manager attaches the returned
            // view to the container itself.
            var rootView = inflater.Inflate(Resource.Layout.fragment_account_huwai, null);

            // Both language models are loaded before InitializeViews, because that method sets row
            // text from langDashboard and passes langDashboard to GetAccountPageDataModel.
            langDashboard = (LangDashboard)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangDashboard());
            localStorage = LocalStorageUtility.GetInstance();
            langTermsModel = (LangTermsNCondition)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangTermsNCondition());


            // The order matters. GetApplicationLanguage needs localStorage. InitializeViews loads
            // accountPageModel, which every later setter reads. SetCopyRightLanguage then
            // overwrites texts that InitializeViews set first, and SetCompanyRepresentative runs
            // last so its hiding wins over the tier setters.
            GetApplicationLanguage();
            InitializeViews(rootView);
            InitializeCardData();
            InitializeFragmentsClick();
            SetNextTierString();
            SetArcColorProgress();
            SetBubblePoints();
            SetTierExpiiryText();
            SetTierCardBackground();
            ChangeStatusBarColor();
            SetProfilePicture();
            SetCopyRightLanguage();
            SetCompanyRepresentative();
            return rootView;
        }
        public void SetCompanyRepresentative()
        {
            // A null model counts as not a representative. The spend and expiry bubbles are
            // removed from the layout (Gone), while the next-tier value and its label become
            // Invisible and still take up their space on the card.
            if (accountPageModel?.IsCompanyRepresentative() ?? false)
            {

                spendNextTierTv.Visibility = ViewStates.Gone;
                tierExpiryTv.Visibility = ViewStates.Gone;
                this.nextTierTv.Visibility = ViewStates.Invisible;
                this.NextTierLabel.Visibility = ViewStates.Invisible;
            }
        }
        /// <summary>
        /// Wires each menu row to its handler and applies the feature flags for buying points and
        /// buying vouchers. It runs only once, from OnCreateView, so the refresh methods do not
        /// re-apply these flags.
        /// </summary>
        public void InitializeFragmentsClick()
        {
            accountActivityTv.Clickable = true;
            accountActivityTv.Click += AccountActivityTv_Click;
            notificationsTv.Clickable = true;
            notificationsTv.Click += NotificationsTv_Click;
            // The notifications row is hidden, but its handler stays attached;
            // MoveToNotificationListFragment reaches it through PerformClick.
            notificationsTv.Visibility = ViewStates.Gone;

            // The vouchers row starts unclickable here. EnableFragmentsClick sets it clickable
            // together with the other rows once a child fragment calls back.
            vouchersTv.Clickable = false;
            vouchersTv.Click += VouchersTv_Click;

            AccountDetailstv.Clickable = true;
            AccountDetailstv.Click += AccountDetailstv_Click;

            accountPrefTv.Clickable = true;
            accountPrefTv.Click += AccountPrefTv_Click;

            memberpointsTv.Clickable = true;
            memberpointsTv.Click += MemberpointsTv_Click;

            PaymentMethodTextView.Clickable = true;
            PaymentMethodTextView.Click += PaymentMethodTextView_Click;


            buypointsTv.Clickable = true;
            buypointsTv.Click += BuypointsTv_Click;

            buyvoucherstv.Clickable = true;
            buyvoucherstv.Click += Buyvoucherstv_Click;

            faqTv.Clickable = true;
            // FAQ and benefits open inside RWDActivity after an analytics screen call, each with a
            // URL chosen by the mapped language code.
            faqTv.Click += delegate
            {
                AdobeAnalytics.GetInstance().TrackScreen(24);
                OpenRwdActivity("FAQ", localStorage.getFaqUrl(language));
            };
            benefitsTv.Clickable = true;
            benefitsTv.Click += delegate
            {
                AdobeAnalytics.GetInstance().TrackScreen(29);
                OpenRwdActivity("BenefitsLoginExchange", localStorage.getBenfitUrl(language));
            };
            GeneralTv.Clickable = true;
            GeneralTv.Click += delegate
            {
                // General feedback and contact us go to an external app through OpenAppBrowser
                // rather than RWDActivity.
                OpenAppBrowser(localStorage.getGenralFeedback(language));
            };
            ContactusTv.Clickable = true;
            ContactusTv.Click += delegate
            {
                OpenAppBrowser(localStorage.getContactUsUrl(language));
            };
            // The edit label opens the picture dialog; this fragment then receives the camera,
            // library or remove choice through its interface callbacks.
            editButton.Click += delegate
            {
                ShowProfilePopup();
            };


            // This flag controls both the buy points row and the tier expiry bubble.
            // SetTierExpiiryText can hide the bubble but never sets it back to Visible, so while
            // buying points is disabled the bubble stays hidden.
            if (!BuyPointViewModel.Current.IsBuyPointsEnable)
            {
                buypointsTv.Visibility = ViewStates.Gone;
                tierExpiryTv.Visibility = ViewStates.Gone;
            }
            else
            {
                buypointsTv.Visibility = ViewStates.Visible;
                tierExpiryTv.Visibility = ViewStates.Visible;
            }

            //Buy voucher key and url is ready,enable button click
            if (AppConfigHelper.Current.IsBuyVoucherEnable)
            {
                // Enabled and Clickable are kept in step. The text colour and icons for the same
                // flag are applied in InitializeViews.
                buyvoucherstv.Enabled = true;
                buyvoucherstv.Clickable = true;
            }
            else
            {
                buyvoucherstv.Enabled = false;
                buyvoucherstv.Clickable = false;
            }


        }

        private void Buyvoucherstv_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shared pattern for the menu rows: disable all rows, then add (not replace) the child
        /// over this fragment in container_view, so this fragment stays alive underneath. The back
        /// stack entry lets Back pop the child, and the child gets this instance so it can call
        /// back and re-enable the rows.
        /// </summary>
        private void PaymentMethodTextView_Click(object sender, EventArgs e)
        {
            DisableFrgamentClick();
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.container_view, new PaymentMethodFragment(this));
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        /// <summary>
        /// This is an async void event handler. The server check runs first, and the rows are
        /// disabled only once the form is about to open.
        /// </summary>
        private async void BuypointsTv_Click(object sender, EventArgs e)
        {
            var res = await BuyPointViewModel.Current.VerifyPointsPurchasedAsync();
            // Comparing with == true lets a null result fall through to the later branches rather
            // than throwing.
            if (res?.CanGoToForm == true)
            {
                DisableFrgamentClick();
                FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
                transaction.Add(Resource.Id.container_view, new BuyPointsBaseFragment(this, Resource.Id.container_view));
                transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
                transaction.AddToBackStack(null);
                transaction.Commit();

            }
            else if (res?.ErrorCode == "326")
            {
                var BuyPointsLang = BuyPointViewModel.Current.Language;
                BuyPointsFailureDialog = new DalvirenSuccessDialog(Activity, BuyPointsLang.Buy_points_title, BuyPointsLang.Buy_points_reached_max_points, BuyPointsFailureOk_Click);
                // The dialog is 80% of the screen width, so a 1080 px wide screen gives 864 px.
                var width_withComposer = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
                BuyPointsFailureDialog.GetPopupDialog().Window.SetLayout(width_withComposer, ViewGroup.LayoutParams.WrapContent);
                BuyPointsFailureDialog.ShowDialog();
            }
            else
            {

                // Same dialog type and 80% width as the branch above, but with the generic
                // unexpected-error title and message.
                BuyPointsFailureDialog = new DalvirenSuccessDialog(Activity, langDashboard.Unexpected_error_popup_title, langDashboard.Unexpected_error_popup_message, BuyPointsFailureOk_Click);
                var width_withComposer = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
                BuyPointsFailureDialog.GetPopupDialog().Window.SetLayout(width_withComposer, ViewGroup.LayoutParams.WrapContent);
                BuyPointsFailureDialog.ShowDialog();
            }
        }

        /// <summary>
        /// The field is set only by the two failure branches of BuypointsTv_Click, so it can still
        /// be null here.
        /// </summary>
        private void BuyPointsFailureOk_Click(object sender, EventArgs e)
        {
            if (BuyPointsFailureDialog != null)
            {
                BuyPointsFailureDialog.HideDialog();
            }
        }


        /// <summary>
        /// SetStatusBarColor exists only from API 21, so older versions return early. For the
        /// colour to show, the translucent-status flag is cleared and the window is told to draw
        /// the system bar backgrounds.
        /// </summary>
        private void ChangeStatusBarColor()
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return;
            }
            localStorage = LocalStorageUtility.GetInstance();
            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.SetStatusBarColor(localStorage.GetTierColor());
        }
        /// <summary>
        /// Maps "English" to "en" and "Chinese" to "zh"; any other stored value passes through
        /// unchanged. A null stored language would throw on Equals.
        /// </summary>
        void GetApplicationLanguage()
        {
            language = localStorage.GetUserDashboardLanguage();
            if (language.Equals("English"))
                language = "en";
            else if (language.Equals("Chinese"))
                language = "zh";
        }
        /// <summary>
        /// Finds every view on the page, builds the progress dialog, loads accountPageModel and
        /// sets the first state of the buy vouchers, terms and privacy rows.
        /// </summary>
        void InitializeViews(View view)
        {
            userTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.card_user_header_name);
            memberSincTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.card_user_member_sinc_textview);
            memberIdTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.card_user_member_id_textview);
            memberTypeTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.card_user_member_type_textview);
            memberpointsTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.card_user_member_points_textview);
            currentSpendTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.card_user_bottom_left_middle_textview);
            nextTierTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.card_user_bottom_left_bottom_points_textview);
            totalSpendTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.card_user_bottom_right_middle_textview);
            spendNextTierTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.spend_next_tier_textview);
            bubblePointsTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.bubble_points_textview);
            tierExpiryTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.user_tier_expiry_textview);
            accountActivityTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.account_activity_textview);
            notificationsTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.notification_textview);
            vouchersTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.vouchers_textview);
            AccountDetailstv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.account_detail_textview);
            accountPrefTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.account_pref_textview);
            faqTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.faq_textview);
            benefitsTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.benefits_textview);
            cardPointsTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.card_points_textview);
            profileImageView = view.FindViewById<Refractored.Controls.CircleImageView>(Resource.Id.profile_pic_imageview);
            editButton = view.FindViewById<DalvirenCustomTextView>(Resource.Id.edit_button);
            YourProgressCustomLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.your_progress_textview);
            PaymentMethodTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.payment_methods_textview);
            NextTierLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.user_next_tier_label);
            GeneralTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.general_textview);
            ContactusTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.contactus_textview);
            dalvirenArcprogress = view.FindViewById<DalvirenArcProgress>(Resource.Id.custom_progress);
            cardBackgroundView = view.FindViewById<View>(Resource.Id.card_pointscardholder_gold);
            CardBackgroundImageView = view.FindViewById<ImageView>(Resource.Id.card_avatar_backgroud_imageview);

            imgViewCardDalvirenLogo = view.FindViewById<ImageView>(Resource.Id.card_user_middle_second_imageview_icon_points);

            // Built once and reused for every upload; SetCancelable(false) means only the upload
            // code can dismiss it.
            var progressDialogBuilder = new AlertDialog.Builder(Activity);
            progressDialogBuilder.SetCancelable(false);
            progressDialogBuilder.SetView(Resource.Layout.progress_view);
            progressDialog = progressDialogBuilder.Create();
            progressDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

            // The model is loaded in the middle of the view lookups; it has to be in place before
            // InitializeCardData and the other setters that OnCreateView calls next.
            accountPageModel = localStorage.GetAccountPageDataModel(langDashboard);
            buypointsTv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.account_buypoints_textview);
            buyvoucherstv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.account_buyvouchers_textview);

            shoptextview = view.FindViewById<DalvirenCustomTextView>(Resource.Id.shopping_textview);
            accountsettingtextview = view.FindViewById<DalvirenCustomTextView>(Resource.Id.account_textview);
            helpSupportTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.help_support_textview);

            // An enabled vouchers row gets dark text, the listed icon and a trailing arrow. A
            // disabled one gets grey text, the not-listed icon and no arrow. SetCopyRightLanguage
            // later sets its text to Buy_vouchers in both cases.
            if (AppConfigHelper.Current.IsBuyVoucherEnable)
            {
                buyvoucherstv.Text = langDashboard.Buy_vouchers;
                buyvoucherstv.SetTextColor(Color.ParseColor("#4D4D4D"));
                buyvoucherstv.SetCompoundDrawablesWithIntrinsicBounds(Activity.GetDrawable(Resource.Drawable.Icons_Buy_Vouchers_Listed), null, Activity.GetDrawable(Resource.Drawable.redeem_vouchers_arrow), null);
            }
            else
            {
                buyvoucherstv.Text = langDashboard.Dashboard_member_buy_vouchers;
                buyvoucherstv.SetTextColor(Color.ParseColor("#B2B2B2"));
                buyvoucherstv.SetCompoundDrawablesWithIntrinsicBounds(Activity.GetDrawable(Resource.Drawable.Icons_Buy_Vouchers_not_Listed), null, null, null);
            }


            // The terms and privacy rows are wired here rather than in InitializeFragmentsClick,
            // so DisableFrgamentClick and EnableFragmentsClick never change them.
            TermsTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TermsTextView);
            TermsTextView.Clickable = true;
            TermsTextView.Click += OpenTermsRwdPage;

            StartRewardsTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PrivacyPoilicyTextView);
            StartRewardsTextView.Clickable = true;
            StartRewardsTextView.Click += OpenRewardsRwdPage;

            TermsTextView.Visibility = ViewStates.Visible;
            StartRewardsTextView.Visibility = ViewStates.Visible;

            // In OnCreateView, SetCopyRightLanguage runs later and replaces this text with
            // langTermsModel.TnCGalrerelMobileAppText.
            if (CopyWriteHelper.Instance().IsLangChinese)
            {
                StartRewardsTextView.Text = "悦享俱乐部手机的隐私条款";
            }
            else
            {
                StartRewardsTextView.Text = "App Privacy Policy";
            }
        }
        /// <summary>
        /// Opens the expiring points page. SetBubblePoints also attaches this handler to the
        /// expiring-points bubble.
        /// </summary>
        private void MemberpointsTv_Click(object sender, EventArgs e)
        {
            DisableFrgamentClick();
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.container_view, new ExpiringPointsFragment(this));
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        private void AccountPrefTv_Click(object sender, EventArgs e)
        {
            DisableFrgamentClick();
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.container_view, new AccountPrefrenceFragment(this));
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();

        }

        private void AccountDetailstv_Click(object sender, EventArgs e)
        {
            DisableFrgamentClick();
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.container_view, new UserAccountInfoRootFragment(this));
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        private void VouchersTv_Click(object sender, EventArgs e)
        {
            DisableFrgamentClick();
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.container_view, new VoucherFragment(this));
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        /// <summary>
        /// Unlike the other rows, this one commits with CommitAllowingStateLoss, which does not
        /// throw if the activity state was already saved. It also re-enables the rows straight
        /// after committing instead of waiting for the child to call back.
        /// </summary>
        private void NotificationsTv_Click(object sender, EventArgs e)
        {
            DisableFrgamentClick();
            var ft = Activity.SupportFragmentManager.BeginTransaction();
            ft.Add(Resource.Id.container_view, new NotificationSwipeListFragment(this));
            ft.SetTransition(FragmentTransaction.TransitFragmentOpen);
            ft.AddToBackStack(null);
            ft.CommitAllowingStateLoss();
            EnableFragmentsClick();
        }

        private void AccountActivityTv_Click(object sender, EventArgs e)
        {

            DisableFrgamentClick();
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.container_view, new AccountActivityFragment(this));
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();

        }
        /// <summary>
        /// Sets every static label from the current langDashboard and langTermsModel.
        /// UpdateAccountFragmentCopyright calls it after reloading those models, so a language
        /// switch relabels the whole page.
        /// </summary>
        void SetCopyRightLanguage()
        {
            cardPointsTextView.Text = langDashboard.Dashboard_member_account_classic_dalviren_points;
            editButton.Text = langDashboard.Dashboard_member_account_classic_edit;
            YourProgressCustomLabel.Text = langDashboard.Dashboard_member_account_classic_progress;
            benefitsTv.Text = langDashboard.Dashboard_member_account_classic_benefits;
            accountActivityTv.Text = langDashboard.Dashboard_member_account_classic_account_activity;
            notificationsTv.Text = langDashboard.Dashboard_member_account_classic_notification;
            vouchersTv.Text = langDashboard.Dashboard_member_account_classic_vouchers;
            AccountDetailstv.Text = langDashboard.Dashboard_member_account_classic_account_details;
            accountPrefTv.Text = langDashboard.Dashboard_member_account_classic_preferences;
            GeneralTv.Text = langDashboard.Dashboard_member_account_classic_general_feedback;
            ContactusTv.Text = langDashboard.Dashboard_member_account_classic_contact_us;
            faqTv.Text = langDashboard.Dashboard_member_account_classic_faqs;
            PaymentMethodTextView.Text = langDashboard.Dashboard_member_account_classic_payment_method;
            NextTierLabel.Text = langDashboard.NextTierText;

            buypointsTv.Text = langDashboard.Dashboard_member_buy_points;
            buyvoucherstv.Text = langDashboard.Buy_vouchers;
            shoptextview.Text = langDashboard.Dashboard_member_shop;
            accountsettingtextview.Text = langDashboard.Dashboard_member_account_and_settings;
            helpSupportTextView.Text = langDashboard.Dashboard_member_help_and_support;

            TermsTextView.Text = langTermsModel.TnCGalrerelGroupText;
            StartRewardsTextView.Text = langTermsModel.TnCGalrerelMobileAppText;

        }
        /// <summary>
        /// Reloads the model from storage and re-runs the card setters. It calls
        /// UpdateStatusBarBackground, which also re-enables the rows. An exception is reported
        /// rather than thrown, so the setters that ran before it keep their changes.
        /// </summary>
        public void UpdateAccountDashboarddata()
        {
            try
            {
                accountPageModel = localStorage.GetAccountPageDataModel(langDashboard);
                InitializeCardData();
                SetNextTierString();
                SetArcColorProgress();
                SetBubblePoints();
                SetTierExpiiryText();
                SetTierCardBackground();
                UpdateStatusBarBackground();
                SetProfilePicture();
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, this.GetType()?.Name);
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// A company representative always gets the classic card. Otherwise the stored tier code is
        /// compared with each tier string resource in turn, and a code that matches none leaves the
        /// current images as they are. A null tier code throws on Equals.
        /// </summary>
        void SetTierCardBackground()
        {
            string tierCode = localStorage.GetTierCode();
            if (accountPageModel.IsCompanyRepresentative())
            {
                CardBackgroundImageView.Background = Activity.GetDrawable(Resource.Drawable.classic_card_background);
                CardBackgroundImageView.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.classic_card_image));
                return;
            }
            if (tierCode.Equals(Application.Context.GetString(Resource.String.tier_code_classic)))
            {
                CardBackgroundImageView.Background = Activity.GetDrawable(Resource.Drawable.classic_card_background);
                CardBackgroundImageView.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.classic_card_image));
                return;
            }
            if (tierCode.Equals(Application.Context.GetString(Resource.String.tier_code_silver)))
            {
                CardBackgroundImageView.Background = Activity.GetDrawable(Resource.Drawable.silver_card_background);
                CardBackgroundImageView.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.silver_card_image));
                return;
            }
            if (tierCode.Equals(Application.Context.GetString(Resource.String.tier_code_gold)))
            {
                CardBackgroundImageView.Background = Activity.GetDrawable(Resource.Drawable.gold_card_background);
                CardBackgroundImageView.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.gold_card_image));
                return;
            }
            if (tierCode.Equals(Application.Context.GetString(Resource.String.tier_code_platinum)))
            {
                CardBackgroundImageView.Background = Activity.GetDrawable(Resource.Drawable.platinum_card_background);
                CardBackgroundImageView.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.platinum_card_image));
                return;
            }
            if (tierCode.Equals(Application.Context.GetString(Resource.String.tier_code_diamond)))
            {
                CardBackgroundImageView.Background = Activity.GetDrawable(Resource.Drawable.diamond_card_background);
                CardBackgroundImageView.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.diamond_card_image));
            }
        }

        /// <summary>
        /// Fills the card text from the model and the stored full name. A representative's card
        /// type text is then replaced with Comp_rep_account, and text colours are chosen last so
        /// they match the card type.
        /// </summary>
        void InitializeCardData()
        {
            userTv.Text = localStorage.GetUserFullName();
            memberSincTv.Text = accountPageModel.MembershipStartDate;
            memberIdTv.Text = accountPageModel.MembershipNumber;
            memberTypeTv.Text = accountPageModel.CardType.ToString();
            memberpointsTv.Text = accountPageModel.DALVIRENPoints;
            currentSpendTv.Text = accountPageModel.SpentPoints;
            nextTierTv.Text = accountPageModel.NextTierPoints;
            totalSpendTv.Text = accountPageModel.TotalSpentFormatterCaption;
            if (accountPageModel?.IsCompanyRepresentative() ?? false)
            {
                memberTypeTv.Text = langDashboard.Comp_rep_account;
            }
            SetCardTextColor();
        }

        /// <summary>
        /// RWDActivity reads the "LoadUrl" and "ActionBarLabel" extras. Re-enabling the rows is
        /// wrapped so a failure there is reported and the activity launch still stands.
        /// </summary>
        private void OpenRwdActivity(string label, string url)
        {
            Intent intent = new Intent(Activity, typeof(RWDActivity));
            intent.PutExtra("LoadUrl", url);
            intent.PutExtra("ActionBarLabel", label);
            StartActivity(intent);
            try
            {
                EnableFragmentsClick();
            }
            catch (System.Exception ex)
            {
                CommonUtility.ReportLog(ex, this.GetType()?.Name);
                Crashes.TrackError(ex);
            }
        }

        /// <summary>
        /// Builds the expiring-points sentence in one of three layouts: Chinese, Japanese, or a
        /// default with spaces between parts. When storage holds no expiring points, the bubble is
        /// hidden. The local language shadows the field and holds the raw preferred language, not
        /// the mapped code.
        /// </summary>
        void SetBubblePoints()
        {
            string language = localStorage.GetPreferredLanguage();
            // The handler is removed first so that repeated refreshes, each of which adds it again
            // below, leave one handler attached. Removing a handler that is not attached does
            // nothing.
            bubblePointsTv.Click -= MemberpointsTv_Click;
            if (localStorage.GetExpiringBubblePoints() != null)
            {
                // The Chinese layout joins its parts without spaces. The points and unit are bold,
                // and the date is reformatted with a year-month pattern before the closing phrase.
                if (language.ToLower().Equals("chinese") || language.ToLower().Equals("zh"))
                {
                    var builder = new SpannableStringBuilder();
                    builder.Append(new SpannableString(langDashboard.Dashboard_expiring_points_you_have));

                    // The points are parsed with the invariant culture and printed with N0 in the
                    // US culture, so 12345 becomes "12,345" whatever the device locale.
                    double points = Convert.ToDouble(accountPageModel.EarliestExpiringPoint.points, CultureInfo.InvariantCulture);
                    string formattedPoints = points.ToString("N0", CommonUtility.USCulture);
                    var pointsSpan = new SpannableString(formattedPoints ?? "");
                    pointsSpan.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, pointsSpan.Length(), SpanTypes.ExclusiveExclusive);
                    builder.Append(pointsSpan);

                    var dalvirenPointsSpan = new SpannableString(langDashboard.Dashboard_member_expiring_points_dalviren_points ?? "");
                    dalvirenPointsSpan.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, dalvirenPointsSpan.Length(), SpanTypes.ExclusiveExclusive);
                    builder.Append(dalvirenPointsSpan);

                    builder.Append(new SpannableString(langDashboard.AccountView_points_expirying_bubble_expiring_that_will_text ?? ""));

                    string formattedDate = CommonUtility.GetFormattedDate(accountPageModel.EarliestExpiringPoint.Date, "yyyy年MMM");
                    builder.Append(new SpannableString(formattedDate ?? ""));

                    builder.Append(new SpannableString(langDashboard.Dashboard_expiring_on ?? ""));

                    bubblePointsTv.SetText(builder, TextView.BufferType.Spannable);
                    bubblePointsTv.Clickable = true;
                    bubblePointsTv.Click += MemberpointsTv_Click;
                    return;
                }

                // The Japanese layout fills ##POINTS## and ##DATE## in one full-message template,
                // then finds each filled value by IndexOf and replaces that range with a bold copy
                // of the same text. Because each copy has the same length, the indexes found
                // before the first replace still hold for the second. A missing placeholder gives
                // -1 and makes Replace throw.
                if (CopyWriteHelper.Instance().IsLangJapanese)
                {
                    double points = accountPageModel.EarliestExpiringPoint.points;
                    // Points and date are joined with "&" and split back apart below, so index 0
                    // is the points and index 1 is the raw expiring date.
                    string pointsAndDate = points.ToString() + "&" + accountPageModel.EarliestExpiringPoint.expiringDate;
                    string message = langDashboard.Account_points_expiring_bubble_full_message;

                    string pointsText = pointsAndDate.Split('&')[0];
                    points = Convert.ToDouble(pointsText, CultureInfo.InvariantCulture);
                    // For example, 5000 points gives "5,000" followed by the localized points
                    // suffix, and that whole string is what gets bolded.
                    pointsText = points.ToString("N0", CommonUtility.USCulture);
                    pointsText += langDashboard.Account_Expiring_dalviren_points_text;
                    string dateText = CommonUtility.GetFormattedDate(pointsAndDate.Split('&')[1], "yyyy年MMM");

                    message = message.Replace("##POINTS##", pointsText);
                    message = message.Replace("##DATE##", dateText);
                    int pointsIndex = message.IndexOf(pointsText);
                    int dateIndex = message.IndexOf(dateText);

                    var builder = new SpannableStringBuilder();
                    builder.Append(new SpannableString(message));

                    var pointsSpan = new SpannableString(pointsText ?? "");
                    pointsSpan.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, pointsSpan.Length(), SpanTypes.ExclusiveExclusive);
                    var dateSpan = new SpannableString(dateText ?? "");
                    dateSpan.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, dateSpan.Length(), SpanTypes.ExclusiveExclusive);

                    builder.Replace(pointsIndex, pointsIndex + pointsText.Length, pointsSpan);
                    builder.Replace(dateIndex, dateIndex + dateText.Length, dateSpan);

                    bubblePointsTv.SetText(builder, TextView.BufferType.Spannable);
                    bubblePointsTv.Clickable = true;
                    bubblePointsTv.Click += MemberpointsTv_Click;
                    return;
                }

                // In the default layout each part after the first starts with a space. The points,
                // the unit and the raw model date are bold; the "expiring on" phrase is not.
                var englishBuilder = new SpannableStringBuilder();
                englishBuilder.Append(new SpannableString(langDashboard.Dashboard_expiring_points_you_have));

                double expiringPoints = Convert.ToDouble(accountPageModel.EarliestExpiringPoint.points, CultureInfo.InvariantCulture);
                string formattedExpiringPoints = expiringPoints.ToString("N0", CommonUtility.USCulture);
                var expiringPointsSpan = new SpannableString(" " + formattedExpiringPoints);
                expiringPointsSpan.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, expiringPointsSpan.Length(), SpanTypes.ExclusiveExclusive);
                englishBuilder.Append(expiringPointsSpan);

                var expiringDalvirenPointsSpan = new SpannableString(" " + langDashboard.Dashboard_member_expiring_points_dalviren_points);
                expiringDalvirenPointsSpan.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, expiringDalvirenPointsSpan.Length(), SpanTypes.ExclusiveExclusive);
                englishBuilder.Append(expiringDalvirenPointsSpan);

                englishBuilder.Append(new SpannableString(" " + langDashboard.Dashboard_expiring_on));

                var expiringDateSpan = new SpannableString(" " + accountPageModel.EarliestExpiringPoint.Date);
                expiringDateSpan.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, expiringDateSpan.Length(), SpanTypes.ExclusiveExclusive);
                englishBuilder.Append(expiringDateSpan);

                bubblePointsTv.SetText(englishBuilder, TextView.BufferType.Spannable);
                bubblePointsTv.Clickable = true;
                bubblePointsTv.Click += MemberpointsTv_Click;
                return;
            }
            bubblePointsTv.Visibility = ViewStates.Gone;

        }
        /// <summary>
        /// The bubble shows only when a tier expiry date is stored, the tier code is not the
        /// literal "Classic", and the model's CheckTierExpiry accepts the date. Otherwise it is
        /// hidden.
        /// </summary>
        void SetTierExpiiryText()
        {
            string language = localStorage.GetPreferredLanguage();
            if (!localStorage.GetTierExpiryDate().Equals("") && !localStorage.GetTierCode().Equals("Classic") && ShouldDisplayTierExpiryBubble())
            {
                // With nothing left to spend to keep the tier, a non-platinum member sees the
                // upgrade-to-higher-tier text with tier name and date. Platinum, matched
                // case-insensitively by its localized name, sees the tier-reviewed text and the
                // bubble is made unclickable. Any positive amount shows the tier-expiring text.
                if (accountPageModel.MaintainTierAmount <= 0)
                {
                    if (accountPageModel.TierName.ToLower() != langDashboard.Dashboard_Platinum.ToLower())
                    {
                        tierExpiryTv.Text = string.Format(langDashboard.Maintain_Upgrade_Higher_Tier_Bubble, accountPageModel.TierName, accountPageModel.ExpiryDate);
                    }
                    else
                    {
                        tierExpiryTv.Text = string.Format(langDashboard.Maintain_Upgrade_Membership_Tier_Reviewed_Bubble, accountPageModel.ExpiryDate);
                        tierExpiryTv.Clickable = false;

                    }
                }
                else
                    tierExpiryTv.Text = string.Format(langDashboard.Maintain_Upgrade_Tier_Expiring_Bubble, accountPageModel.TierName, accountPageModel.ExpiryDate);
            }
            else
            {
                tierExpiryTv.Visibility = ViewStates.Gone;
            }

            // The handler is attached whichever branch ran, including when the bubble was just
            // hidden.
            tierExpiryTv.Click += delegate
            {
                ShowPurchasePopUpdialog();
            };

        }

        void TierExpiryTv_Click(object sender, EventArgs e)
        {
            ShowPurchasePopUpdialog();
        }
        /// <summary>
        /// Replaces ##TIER_TYPE## with the localized card name. A new popup is built only when none
        /// exists or the last one is no longer showing, so repeated taps do not stack popups.
        /// </summary>
        void ShowPurchasePopUpdialog()
        {
            var maintainMessage = accountPageModel.GetCardNameFromLanguage(langDashboard, accountPageModel.CardType);
            var formattedMessage = langDashboard.Account_view_expiring_tier_popup_message_maintain_tier.Replace("##TIER_TYPE##", maintainMessage);
            if (purchasePointsPopUpDialog == null || !purchasePointsPopUpDialog.GetPurchaseDialog().IsShowing)
            {
                purchasePointsPopUpDialog = new PurchasePointsPopUpDialog(Activity, langDashboard,
                    formattedMessage, this);
                purchasePointsPopUpDialog.ShowDialog();
            }
        }
        /// <summary>
        /// Passes the stored expiry date string to the model, which decides whether the bubble is
        /// due.
        /// </summary>
        bool ShouldDisplayTierExpiryBubble()
        {
            string tierExpiryDate = localStorage.GetTierExpiryDate();
            return accountPageModel.CheckTierExpiry(tierExpiryDate);
        }

        /// <summary>
        /// A representative gets a full arc with no tier colours. Otherwise DashBoredProgress is
        /// read as a fraction, so 0.42 becomes 42, and any value above 100 is set to 100. The arc
        /// stroke and the card holder take the stored tier colour. Exceptions are only written to
        /// DALVIRENLoger.
        /// </summary>
        void SetArcColorProgress()
        {
            try
            {
                if (accountPageModel.IsCompanyRepresentative())
                {
                    dalvirenArcprogress.setProgress(Convert.ToSingle(100));
                }
                else
                {
                    if (accountPageModel?.DashBoredProgress > 100)
                        dalvirenArcprogress.setProgress(Convert.ToSingle(100));
                    else
                        dalvirenArcprogress.setProgress(Convert.ToSingle(accountPageModel.DashBoredProgress * 100d));

                    dalvirenArcprogress.setFinishedStrokeColor((int)localStorage.GetTierColor());
                    cardBackgroundView.SetBackgroundColor(localStorage.GetTierColor());
                }
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace, false);
            }
        }

        /// <summary>
        /// Splits the spend-to-unlock sentence around the points figure so the figure can be
        /// bolded. For example, "Spend 1,200 more to unlock Gold" split on "1,200" gives "Spend "
        /// and " more to unlock Gold", and these are joined back around a bold "1,200". Japanese
        /// uses its own sentence variant. If the figure is not found, the plain non-Japanese
        /// sentence is shown.
        /// </summary>
        void SetNextTierString()
        {
            try
            {
                string spendPointsText = CopyWriteHelper.Instance().IsLangJapanese ? accountPageModel.SpendPointsToUnlockTierNew : accountPageModel.SpendPointsToUnlockTier;
                string[] parts = spendPointsText.Split(accountPageModel.CalculatedNeedToSpentPoints, StringSplitOptions.None);
                var builder = new SpannableStringBuilder();
                if (parts != null && parts.Length > 1)
                {
                    builder.Append(new SpannableString(parts[0]));
                    var pointsSpan = new SpannableString(accountPageModel.CalculatedNeedToSpentPoints);
                    pointsSpan.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, pointsSpan.Length(), SpanTypes.ExclusiveExclusive);
                    builder.Append(pointsSpan);
                    builder.Append(new SpannableString(parts[1]));
                    spendNextTierTv.SetText(builder, TextView.BufferType.Spannable);
                }
                else
                {
                    spendNextTierTv.Text = accountPageModel.SpendPointsToUnlockTier;
                }
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace, false);
            }
            // This check sits outside the try, so a platinum tier hides the next-tier label even
            // when building the sentence failed.
            string tierCode = localStorage.GetTierCode();
            if (tierCode.Equals(Application.Context.GetString(Resource.String.tier_code_platinum)))
            {
                NextTierLabel.Visibility = ViewStates.Gone;
            }
        }
        /// <summary>
        /// Decodes the stored Base64 JPEG into a bitmap, or shows the no_pic drawable when nothing
        /// is stored. Bad Base64 throws and is reported. Bytes that cannot be decoded yield a null
        /// bitmap, which clears the image.
        /// </summary>
        void SetProfilePicture()
        {
            try
            {
                string profileImageString = localStorage.GetProfileImageBase64();
                if (profileImageString != null && !profileImageString.Equals(""))
                {
                    byte[] bitmapByte = Base64.Decode(profileImageString, Base64Flags.Default);
                    Bitmap profileImage = BitmapFactory.DecodeByteArray(bitmapByte, 0, bitmapByte.Length);
                    profileImageView.SetImageBitmap(profileImage);
                }
                else
                {
                    profileImageView.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.no_pic));
                }
            }
            catch (System.Exception ex)
            {
                CommonUtility.ReportLog(ex, this.GetType()?.Name);
                Crashes.TrackError(ex);
            }
        }
        public void OnDismiss(View view)
        {

        }
        /// <summary>
        /// Hands the URL to whatever app handles a view intent, outside this app.
        /// </summary>
        public void OpenAppBrowser(string url)
        {
            var uri = Android.Net.Uri.Parse(url);
            var intent = new Intent(Intent.ActionView, uri);
            StartActivity(intent);
        }
        /// <summary>
        /// The flag tells the dialog whether a current photo exists to remove. Its two labels come
        /// from Android string resources, not from langDashboard.
        /// </summary>
        void ShowProfilePopup()
        {
            var isProfileImageAvailable = false;
            string profileImageString = localStorage.GetProfileImageBase64();
            if (profileImageString != null && !profileImageString.Equals(""))
            {
                isProfileImageAvailable = true;
            }
            profilePictureDialog = new DalvirenProfilePictureDialog(Activity, GetString(Resource.String.dashboard_member_active_sheet_upload_photo_remote_current_photo),
                      GetString(Resource.String.dashboard_member_active_sheet_upload_photo_remote_profile_picture), this, isProfileImageAvailable);
            profilePictureDialog.ShowDialog();
        }
        /// <summary>
        /// Request code 2002 marks a camera capture; OnActivityResult matches on it.
        /// </summary>
        public void CameraClickhandle()
        {
            if (profilePictureDialog != null)
            {
                profilePictureDialog.HideDialog();
            }
            Intent cameraintent = new Intent(Activity, typeof(CameraActivity));
            cameraintent.PutExtra("CaptureType", "Camera");
            StartActivityForResult(cameraintent, 2002);
        }

        /// <summary>
        /// Request code 2003 marks a library pick; it is handled the same way as 2002 in
        /// OnActivityResult.
        /// </summary>
        public void LibraryClickHandle()
        {
            if (profilePictureDialog != null)
            {
                profilePictureDialog.HideDialog();
            }
            Intent cameraintent = new Intent(Activity, typeof(CameraActivity));
            cameraintent.PutExtra("CaptureType", "Library");
            StartActivityForResult(cameraintent, 2003);
        }
        /// <summary>
        /// This is the parameterless interface callback. The (object, EventArgs) overload below is
        /// the one handed to the confirmation dialog, chosen by the delegate type it expects.
        /// </summary>
        public void RemovePhotoHandle()
        {
            if (profilePictureDialog != null)
            {
                profilePictureDialog.HideDialog();
            }
            ShowRemoveHandleDialog();
        }

        /// <summary>
        /// Confirmation is shown only when a stored photo exists; otherwise the remove choice does
        /// nothing.
        /// </summary>
        void ShowRemoveHandleDialog()
        {
            string profileImage = localStorage.GetProfileImageBase64();
            if (profileImage != null && !profileImage.Equals(""))
            {
                showRemoveCurrentPhotoDialog = new DalvirenCustomPopUpDialog(Activity, langDashboard.Dashboard_member_active_sheet_upload_profile_picture_remote_current_photo,
                    langDashboard.Dashboard_member_active_sheet_upload_profile_picture_remote_current_photo_message, RemovePhotoHandle, false, langDashboard.Go_green_ok);
                showRemoveCurrentPhotoDialog.ShowDialog();
            }

        }
        /// <summary>
        /// Removal is an upload of an empty string. UploadMemberDashboardPhoto clears the stored
        /// photo when that upload succeeds.
        /// </summary>
        void RemovePhotoHandle(object sender, EventArgs e)
        {
            if (showRemoveCurrentPhotoDialog != null)
            {
                showRemoveCurrentPhotoDialog.HideDialog();
            }

            UploadMemberDashboardPhoto("");
        }
        /// <summary>
        /// Both request codes read a key from the "MESSAGE" extra and fetch the Base64 image stored
        /// under that key through PreferenceDataHelper, rather than carrying the image in the
        /// intent. A cancelled result, missing data or an unknown code is ignored. Only the library
        /// case is wrapped in a try.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            switch (requestCode)
            {
                case (2002):
                    {
                        if (resultCode == (int)Result.Ok && data != null)
                        {
                            var key = (string)data.Extras.Get("MESSAGE");
                            string base64Image = PreferenceDataHelper.Instance.GetStringFor(key);

                            UploadMemberDashboardPhoto(base64Image);
                        }
                        break;
                    }
                case (2003):
                    {
                        try
                        {
                            if (resultCode == (int)Result.Ok && data != null)
                            {
                                var key = (string)data.Extras.Get("MESSAGE");
                                string base64Image = PreferenceDataHelper.Instance.GetStringFor(key);

                                UploadMemberDashboardPhoto(base64Image);
                            }
                        }
                        catch (System.Exception ex)
                        {
                            CommonUtility.ReportLog(ex, this.GetType()?.Name);
                            Crashes.TrackError(ex);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// This is async void, so its failures are not seen by callers. The spinner is shown on the
        /// UI thread and the upload is awaited. On failure the spinner is dismissed and the generic
        /// error shown. On success the stored photo is replaced, or cleared for an empty string,
        /// with a success message only for a new photo. SetProfilePicture then reads the result
        /// back from storage.
        /// </summary>
        async void UploadMemberDashboardPhoto(string base64Image)
        {
            UploadProfielmageInput profileImageInput = new UploadProfielmageInput();
            profileImageInput.memberId = localStorage.GetuserProfile().memberId;
            profileImageInput.base64Image = base64Image;
            Activity.RunOnUiThread(() =>
            {
                if (!progressDialog.IsShowing)
                    progressDialog.Show();
            });
            var response = await DALVIRENApplication.Current.RestService.UploadProfilePicture(profileImageInput, localStorage.GetUserToken());
            if (response.IsSuccess != true)
            {
                Activity.RunOnUiThread(() =>
                {
                    if (progressDialog.IsShowing)
                        progressDialog.Dismiss();
                });
                ShowErrorMessages(langDashboard.Unexpected_error_popup_title, langDashboard.Unexpected_error_popup_message, true);
            }
            else
            {
                Activity.RunOnUiThread(() =>
                {
                    if (progressDialog.IsShowing)
                        progressDialog.Dismiss();
                });
                if (!string.IsNullOrEmpty(base64Image))
                {
                    ShowErrorMessages(langDashboard.Genric_Success_message_title, langDashboard.Genric_Success_message, true);
                    localStorage.UpdateProfilePhotoInLocalStorage(base64Image);
                }
                else
                {
                    localStorage.UpdateProfilePhotoInLocalStorage("");
                }

                SetProfilePicture();
            }

        }
        /// <summary>
        /// Scales the longest side to 500 pixels, falling back to the original bitmap if scaling
        /// fails, then encodes it as JPEG at quality 100 and returns it as Base64.
        /// </summary>
        public string ConverToBase64Str(Bitmap bitmap)
        {
            MemoryStream ms = new MemoryStream();
            var resizeImage = GetResizedBitmap(bitmap, 500);
            if (resizeImage == null)
                resizeImage = bitmap;

            resizeImage.Compress(Bitmap.CompressFormat.Jpeg, 100, ms);
            byte[] ba = ms.ToArray();
            return Base64.EncodeToString(ba, Base64Flags.Default);
        }

        /// <summary>
        /// Keeps the aspect ratio and sets the longer side to maxSize. For example, 2000x1000 with
        /// 500 gives 500x250 and 1000x2000 gives 250x500, while a square takes the else branch and
        /// becomes 500x500. Smaller images are scaled up the same way. On an exception it returns
        /// null.
        /// </summary>
        public Bitmap GetResizedBitmap(Bitmap image, int maxSize)
        {
            try
            {
                int width = image.Width;
                int height = image.Height;

                float bitmapRatio = (float)width / (float)height;
                if (bitmapRatio > 1)
                {
                    width = maxSize;
                    height = (int)(width / bitmapRatio);
                }
                else
                {
                    height = maxSize;
                    width = (int)(height * bitmapRatio);
                }
                return Bitmap.CreateScaledBitmap(image, width, height, true);
            }
            catch (System.Exception ex)
            {
                CommonUtility.ReportLog(ex, this.GetType()?.Name);
                Crashes.TrackError(ex);
                return null;
            }
        }

        /// <summary>
        /// Used for success messages as well as errors. Each call replaces ResponseDialog, and
        /// BtnPopOk_Click hides the latest one.
        /// </summary>
        void ShowErrorMessages(string title, string message, bool success)
        {
            ResponseDialog = new DalvirenSuccessDialog(Activity, title, message, BtnPopOk_Click);
            ResponseDialog.ShowDialog();
        }
        private void BtnPopOk_Click(object sender, EventArgs e)
        {
            if (ResponseDialog != null)
            {
                ResponseDialog.HideDialog();
            }
        }

        /// <summary>
        /// Handles a language switch. Both language models are reloaded first, because the model
        /// lookup and every setter below read them. SetCopyRightLanguage runs last to relabel the
        /// static rows. The profile picture is not reloaded here.
        /// </summary>
        public void UpdateAccountFragmentCopyright()
        {
            try
            {
                langDashboard = (LangDashboard)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangDashboard());
                langTermsModel = (LangTermsNCondition)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangTermsNCondition());
                // language is reloaded through GetApplicationLanguage, so the URL getters receive
                // the mapped code.
                GetApplicationLanguage();
                accountPageModel = localStorage.GetAccountPageDataModel(langDashboard);
                InitializeCardData();

                SetNextTierString();
                SetArcColorProgress();
                SetBubblePoints();
                SetTierExpiiryText();
                SetTierCardBackground();

                ChangeStatusBarColor();
                SetCopyRightLanguage();
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, this.GetType()?.Name);
                Crashes.TrackError(ex);
            }

        }
        /// <summary>
        /// Refreshes only the card text from the existing model; the full name is read fresh from
        /// storage.
        /// </summary>
        public void UpdateUserInfo()
        {
            try
            {
                InitializeCardData();
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, this.GetType()?.Name);
                Crashes.TrackError(ex);
            }
        }
        /// <summary>
        /// Reloads the model and refreshes only the card text and the next-tier sentence.
        /// </summary>
        public void UpdateCurrencyData()
        {
            try
            {
                accountPageModel = localStorage.GetAccountPageDataModel(langDashboard);
                InitializeCardData();
                SetNextTierString();
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, this.GetType()?.Name);
                Crashes.TrackError(ex);
            }

        }
        /// <summary>
        /// LayoutFullscreen lets the content draw under the status bar, which then takes the tier
        /// colour. The rows are re-enabled here as well, and any exception is only logged.
        /// </summary>
        public void UpdateStatusBarBackground()
        {
            try
            {
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
                Activity.Window.SetStatusBarColor(localStorage.GetTierColor());
                EnableFragmentsClick();
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, this.GetType()?.Name);
            }

        }
        /// <summary>
        /// Re-enables the same eleven rows that DisableFrgamentClick turns off. Buy points, buy
        /// vouchers, terms, privacy, the bubbles and the edit label are left as they are.
        /// </summary>
        public void EnableFragmentsClick()
        {
            accountActivityTv.Clickable = true;
            notificationsTv.Clickable = true;
            vouchersTv.Clickable = true;
            AccountDetailstv.Clickable = true;
            accountPrefTv.Clickable = true;
            memberpointsTv.Clickable = true;
            faqTv.Clickable = true;
            benefitsTv.Clickable = true;
            GeneralTv.Clickable = true;
            ContactusTv.Clickable = true;
            PaymentMethodTextView.Clickable = true;
        }

        public void DisableFrgamentClick()
        {
            accountActivityTv.Clickable = false;
            notificationsTv.Clickable = false;
            vouchersTv.Clickable = false;
            AccountDetailstv.Clickable = false;
            accountPrefTv.Clickable = false;
            memberpointsTv.Clickable = false;
            faqTv.Clickable = false;
            benefitsTv.Clickable = false;
            GeneralTv.Clickable = false;
            ContactusTv.Clickable = false;
            PaymentMethodTextView.Clickable = false;
        }

        /// <summary>
        /// Closes the tier purchase popup, if one exists, and opens the buy points URL for the
        /// mapped language in the browser.
        /// </summary>
        public void MoveToBuyPointsUrl()
        {
            purchasePointsPopUpDialog?.HideDialog();
            OpenAppBrowser(localStorage.getBuyPointUrl(language));
        }

        public void HidePurchaseDialog()
        {
            purchasePointsPopUpDialog?.HideDialog();
        }

        /// <summary>
        /// Reuses NotificationsTv_Click, so the notification list opens exactly as if the row had
        /// been tapped.
        /// </summary>
        public void MoveToNotificationListFragment()
        {
            notificationsTv.PerformClick();
        }

        /// <summary>
        /// Called when the buy points flow returns: the rows become clickable again and the status
        /// bar gets the tier colour back.
        /// </summary>
        public void ComeBackFromBuyPoints()
        {
            EnableFragmentsClick();
            ChangeStatusBarColor();
        }
        /// <summary>
        /// Diamond cards get white text and the card_dalviren_logo image. Every other card type
        /// gets black text and card_dalviren_logo_white. When the model is null, colours and logo
        /// are left as they are.
        /// </summary>
        void SetCardTextColor()
        {
            if (accountPageModel != null)
            {
                int colorId = accountPageModel.CardType == UserCardType.Diamond ? Resource.Color.colorWhite : Resource.Color.colorBlack;

                Color textColor = new Color(Application.Context.GetColor(colorId));
                userTv.SetTextColor(textColor);
                memberSincTv.SetTextColor(textColor);
                memberIdTv.SetTextColor(textColor);
                memberTypeTv.SetTextColor(textColor);
                memberpointsTv.SetTextColor(textColor);
                cardPointsTextView.SetTextColor(textColor);

                imgViewCardDalvirenLogo.SetImageResource(0);
                colorId = accountPageModel.CardType == UserCardType.Diamond ? Resource.Drawable.card_dalviren_logo : Resource.Drawable.card_dalviren_logo_white;

                imgViewCardDalvirenLogo.SetImageResource(colorId);
            }
        }
        /// <summary>
        /// Uses the terms URL from the local app config when a config exists. Otherwise it picks a
        /// language: the device language, or the preferred language when a profile is stored.
        /// "chinese" or "zh" gets the Chinese page and anything else the English one.
        /// </summary>
        private void OpenTermsRwdPage(object sender, EventArgs args)
        {
            Intent intent = new Intent(Activity, typeof(RWDActivity));

            AppConfigOutput appConfigOutput = AppConfigHelper.Current.GetLocalAppConfig();
            if (appConfigOutput != null)
            {
                intent.PutExtra("LoadUrl", appConfigOutput.tncURL);
            }
            else
            {
                string language = DALVIRENApplication.Current.GetDeviceLanguage();
                string url = "https://www.memberclub.example/en/terms-of-use.html";
                if (localStorage.IsUserProfileAvailable())
                {
                    language = localStorage.GetPreferredLanguage();
                }
                if (language.ToLower().Equals("chinese") || language.ToLower().Equals("zh"))
                {
                    url = "https://www.memberclub.example/zh/terms-of-use.html";
                }
                intent.PutExtra("LoadUrl", url);
            }
            intent.PutExtra("ActionBarLabel", langTermsModel.TitleText);
            StartActivity(intent);
        }

        /// <summary>
        /// Opens RWDActivity with the "TncContentDialog" label and no LoadUrl extra, and only when
        /// the local config has non-empty appTncContent; otherwise the tap does nothing.
        /// </summary>
        private void OpenRewardsRwdPage(object sender, EventArgs args)
        {
            AppConfigOutput appConfigOutput = AppConfigHelper.Current.GetLocalAppConfig();
            if (appConfigOutput != null && !string.IsNullOrEmpty(appConfigOutput.appTncContent))
            {
                Intent intent = new Intent(Activity, typeof(RWDActivity));
                intent.PutExtra("ActionBarLabel", "TncContentDialog");
                StartActivity(intent);
            }
        }
    }
}
