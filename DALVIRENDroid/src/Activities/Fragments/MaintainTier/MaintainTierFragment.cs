/*
 * Shows the tier maintain and upgrade options from MaintainUpgradeTierViewModel as selectable
 * cards, shows the chosen tier's benefits, and opens a summary payment fragment once a tier is
 * chosen and the agreement box is ticked. OnCreateView builds the view model, reads its language
 * bundle and binds the views. InitializeData then fetches the tiers asynchronously and attaches
 * the event handlers. The fetched response in result is shared state: tapping a card leaves
 * exactly one TierSelected flag set in it, and checkForSelectedTier reads those flags to decide
 * whether the payment button is enabled. The dashboard tab bar is hidden when the view is created
 * and shown again in OnStop.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Content;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BuyModule.MaintainUpgradeTier;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Java.Lang;
using DALVIREN.Core.Helpers;
using Android.Text;
using Android.Graphics;
using Task = System.Threading.Tasks.Task;
using DALVIREN.Core.Models.CopyWrite;
using Android.Net;
using DALVIREN.Droid.AndroidHelpers;
namespace DALVIREN.Droid.Activities.Fragments.MaintainTier
{
    public class MaintainTierFragment : Android.Support.V4.App.Fragment, IViewModelInteraction, IGoBack
    {
        private DalvirenCustomTextView TopBarTitle, SelectYourOptionsTitle, BenefitsTitle, TermsAndConditionsTitle, BenefitsContent, ViewDetailsASRP, AgreementConsentTextView, ReadandAgreeTnc, ViewTnCTextView;
        ImageView BackButton;
        RelativeLayout AgreeConsentLayout;
        CheckBox TnCcheck, Agreementcheck;
        DalvirenCustomButton MakePaymentBtn;
        MaintainUpgradeTierViewModel maintainUpgradeTierViewModel;
        /// <summary>
        /// Tier last tapped in the list; it stays null until Adapter_ItemClick runs and is then
        /// handed to the summary payment fragment.
        /// </summary>
        TierInfo selectedUpgradeTierInfo;
        /// <summary>
        /// Host container id, passed through to the summary payment fragment.
        /// </summary>
        int ContainerViewId;
        RecyclerView TierCardRecyclerView;
        LinearLayoutManager mLayoutManager;
        LocalStorageUtility localStorage;
        /// <summary>
        /// Language code used to pick the benefits URL: "en", "zh", or the stored dashboard
        /// language name unchanged.
        /// </summary>
        private string language;
        ScrollView scrollview;
        LangMaintainUpgradeTier langMaintainUpgradeTier;

        /// <summary>
        /// Last tier response from the view model; it stays null until InitializeData's fetch
        /// succeeds, and while it is null checkForSelectedTier returns false.
        /// </summary>
        private MaintainUpgradeTierResponse result { get; set; }
        /// <summary>
        /// Writes the id into Arguments as well as the field, because Android recreates fragments
        /// through the parameterless constructor and only Arguments survive.
        /// </summary>
        public MaintainTierFragment(int ContainerViewId)
        {
            this.ContainerViewId = ContainerViewId;
            Arguments = new Bundle();
            Arguments.PutInt("ContainerViewId", ContainerViewId);
        }
        /// <summary>
        /// Used on recreation; ContainerViewId is then restored from Arguments in OnCreate.
        /// </summary>
        public MaintainTierFragment()
        {
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (Arguments != null)
            {
                // The field's current value is the fallback, so an instance built with no
                // arguments keeps 0.
                ContainerViewId = Arguments.GetInt("ContainerViewId", ContainerViewId);
            }
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.maintain_upgrade_tier_fragment, container, false);
            localStorage = LocalStorageUtility.GetInstance();
            // The view model must exist before its Language bundle is read. The bundle and the
            // language code must both be set before Initializeviews, which applies texts from the
            // bundle.
            InitializeViewModel();
            langMaintainUpgradeTier = maintainUpgradeTierViewModel.Language;
            GetApplicationLanguage();
            Initializeviews(view);
            // Hides the dashboard tab bar while this screen is open; OnStop shows it again.
            DashboardActivity dashboardActivity = (DashboardActivity)this.Activity;
            if (dashboardActivity != null)
            {
                dashboardActivity.HideTabBar();
            }
            // Started without awaiting, so the configuration fetch runs in the background
            // alongside the tier fetch in InitializeData.
            Task.Run(maintainUpgradeTierViewModel.GetGlobalPropertyConfigurations);
            InitializeData();
            ChangeStatusBarColor();
            return view;
        }
        private void Initializeviews(View view)
        {
            TopBarTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MaintainTierTitle);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            SelectYourOptionsTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SelectYourOptionsTitle);
            BenefitsTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BenefitsTitle);
            BenefitsContent = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BenefitsContent);
            ViewDetailsASRP = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ViewDetailsASRP);
            TermsAndConditionsTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TermsAndConditionsTitle);
            AgreeConsentLayout = view.FindViewById<RelativeLayout>(Resource.Id.AgreeConsentLayout);
            TnCcheck = view.FindViewById<CheckBox>(Resource.Id.TnCcheck);
            Agreementcheck = view.FindViewById<CheckBox>(Resource.Id.Agreementcheck);
            AgreementConsentTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AgreementConsentTextView);
            ReadandAgreeTnc = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ReadandAgreeTnc);
            ViewTnCTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ViewTnC);
            ViewTnCTextView.Click += ViewTermsConditions_Click;
            MakePaymentBtn = view.FindViewById<DalvirenCustomButton>(Resource.Id.MakePaymentBtn);
            scrollview = view.FindViewById<ScrollView>(Resource.Id.scrollview);
            // The button starts disabled. Only AgreementCheck_CheckedChange and Adapter_ItemClick
            // enable it, and both require the agreement box ticked and a tier flagged selected.
            MakePaymentBtn.Clickable = false;
            MakePaymentBtn.Enabled = false;

            TierCardRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.TierCardRecyclerView);
            // Nested scrolling is off so the list moves with the surrounding ScrollView instead of
            // scrolling on its own.
            TierCardRecyclerView.NestedScrollingEnabled = false;
            mLayoutManager = new LinearLayoutManager(Activity);
            TierCardRecyclerView.SetLayoutManager(mLayoutManager);

            ViewDetailsASRP.Clickable = true;

            //Click event for view details
            ViewDetailsASRP.Click += (sender, e) =>
            {
                // Records the screen with analytics, then opens the benefits URL for the current
                // language code in RWDActivity.
                AdobeAnalytics.GetInstance().TrackScreen(29);
                OpenRwdActivity("BenefitsLoginExchange", localStorage.getBenfitUrl(language));
            };

            // Both helpers use the views found above, so they run last.
            SetConsentLayoutVisibility();
            SetCopyRightLanguage();
        }

        private void SetCopyRightLanguage()
        {
            TopBarTitle.Text = langMaintainUpgradeTier.Mantain_Upgrade_Tier_Page_Title;
            SelectYourOptionsTitle.Text = langMaintainUpgradeTier.Mantain_Upgrade_Tier_Select_your_options;
            BenefitsTitle.Text = langMaintainUpgradeTier.Mantain_Upgrade_Tier_benefits;
            ViewDetailsASRP.Text = langMaintainUpgradeTier.Mantain_Upgrade_Tier_Complete_details_galrerel_rewards_program;
            TermsAndConditionsTitle.Text = langMaintainUpgradeTier.Mantain_Upgrade_Tier_Term_and_Condition;
            ReadandAgreeTnc.Text = langMaintainUpgradeTier.Mantain_Upgrade_Tier_read_and_agree_term_and_condition;
            ViewTnCTextView.Text = langMaintainUpgradeTier.Mantain_Upgrade_Tier_View_term_and_condition;
            MakePaymentBtn.Text = langMaintainUpgradeTier.Mantain_Upgrade_Tier_Confirm_btn_text;
        }
        /// <summary>
        /// Being async void, this cannot be awaited: OnCreateView returns while the tier fetch is
        /// still running, and the handlers below are attached only after the fetch completes.
        /// </summary>
        private async void InitializeData()
        {
            // The loader is shown for the whole fetch and stopped whatever the result.
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            var apiResult = await maintainUpgradeTierViewModel.GetMaintainUpgradeTierInfo();
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });

            // On a failed fetch or a null response the list stays empty, but the back, checkbox
            // and payment handlers below are still attached.
            if (apiResult)
            {
                result = maintainUpgradeTierViewModel.maintainUpgradeTierResponse;
                if (result != null)
                {
                    // A null tier list becomes an empty list, so the adapter never receives null.
                    var adaptor = new MaintainTierSelectionAdapter(Activity, result.UpgradeTierInfo == null ? new System.Collections.Generic.List<TierInfo>() { } : result.UpgradeTierInfo);
                    TierCardRecyclerView.SetAdapter(adaptor);
                    adaptor.ItemClick += Adapter_ItemClick;
                }
            }
            //Click event back Button
            BackButton.Clickable = true;
            BackButton.Click += (sender, e) =>
            {
                Activity.OnBackPressed();
            };

            //IAlike to join checkbox
            TnCcheck.CheckedChange += TnCcheck_CheckedChange;
            //OnagreementCheckBox
            Agreementcheck.CheckedChange += AgreementCheck_CheckedChange;

            MakePaymentBtn.Click += MakePaymentBtn_Click;

            // The marketing consent HTML from app config is parsed and set as its plain string, so
            // the markup does not appear.
            AgreementConsentTextView.SetText(HtmlTextHelper.FromHtmlCompact(AppConfigHelper.Current.MarketingConsentForLoginOrJoinAndBookCase).ToString(), TextView.BufferType.Normal);
        }

        /// <summary>
        /// Mirrors the join checkbox into the view model's ILikeToJoinMailTnC flag; it does not
        /// affect the payment button.
        /// </summary>
        private void TnCcheck_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (TnCcheck.Checked)
            {
                maintainUpgradeTierViewModel.ILikeToJoinMailTnC = true;
            }
            else
            {
                maintainUpgradeTierViewModel.ILikeToJoinMailTnC = false;
            }
        }
        /// <summary>
        /// Opens the terms URL stored for the copy-write helper's current language in an outside
        /// viewer through ACTION_VIEW.
        /// </summary>
        private void ViewTermsConditions_Click(object sender, EventArgs e)
        {
            string language = DALVIREN.Core.Helpers.CopyWriteHelper.Instance().CurrentLanguage;
            string getTandC = LocalStorageHelper.GetInstance().getBuyPointTandC(language);
            var url = new Intent(Intent.ActionView, Android.Net.Uri.Parse(getTandC));
            StartActivity(url);
        }
        /// <summary>
        /// Payment is enabled only when the agreement box is ticked and some tier is flagged
        /// selected; unticking disables it again.
        /// </summary>
        private void AgreementCheck_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (Agreementcheck.Checked && checkForSelectedTier())
            {
                MakePaymentBtn.Clickable = true;
                MakePaymentBtn.Enabled = true;
            }
            else
            {
                MakePaymentBtn.Clickable = false;
                MakePaymentBtn.Enabled = false;
            }
        }
        /// <summary>
        /// The consent layout is hidden when the stored member-offer preference returns true, and
        /// shown otherwise.
        /// </summary>
        private void SetConsentLayoutVisibility()
        {
            if (localStorage.GetMemberOffersPrefrences())
            {
                AgreeConsentLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                AgreeConsentLayout.Visibility = ViewStates.Visible;
            }

        }
        /// <summary>
        /// Records the tap in the view model, scrolls to the top, then adds the summary payment
        /// fragment over this one. It passes the shared view model, the selected tier, the
        /// container id and this fragment.
        /// </summary>
        private async void MakePaymentBtn_Click(object sender, EventArgs e)
        {
            maintainUpgradeTierViewModel.ConfirmButtonTapped();

            scrollview.FullScroll(FocusSearchDirection.Up);
            // Navigate to payment details screen

            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(Resource.Id.maintainUpgradeTierSummaryPayment, new MaintainTierSummaryPaymentFragment(maintainUpgradeTierViewModel, selectedUpgradeTierInfo, ContainerViewId, this));
            transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            // Because the fragment is added to the back stack rather than replacing this one, Back
            // removes it and shows this screen again.
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        /// <summary>
        /// e is the tapped card's index in result.UpgradeTierInfo. The method shows the benefits
        /// section and fills it with that tier's first three DisplayBenefits entries as bullets. It
        /// then moves the selection to that card and re-checks whether payment may be enabled.
        /// </summary>
        private void Adapter_ItemClick(object sender, int e)
        {
            BenefitsTitle.Visibility = ViewStates.Visible;
            BenefitsContent.Visibility = ViewStates.Visible;
            ViewDetailsASRP.Visibility = ViewStates.Visible;

            Android.Text.SpannableStringBuilder stringBuilder = new Android.Text.SpannableStringBuilder();

            // Each bullet span (gap width 20, radius 5) covers only the benefit text; the appended
            // space and newline put each benefit on its own line.
            SpannableString spannable1 = new SpannableString(result.UpgradeTierInfo[e].DisplayBenefits[0] + " " + "\n");
            spannable1.SetSpan(new Android.Text.Style.BulletSpan(20, Color.ParseColor("#4D4D4D"), 5), 0, result.UpgradeTierInfo[e].DisplayBenefits[0].Length, 0);
            stringBuilder.Append(spannable1);

            SpannableString spannable2 = new SpannableString(result.UpgradeTierInfo[e].DisplayBenefits[1] + " " + "\n");
            spannable2.SetSpan(new Android.Text.Style.BulletSpan(20, Color.ParseColor("#4D4D4D"), 5), 0, result.UpgradeTierInfo[e].DisplayBenefits[1].Length, 0);
            stringBuilder.Append(spannable2);

            SpannableString spannable3 = new SpannableString(result.UpgradeTierInfo[e].DisplayBenefits[2] + " " + "\n");
            spannable3.SetSpan(new Android.Text.Style.BulletSpan(20, Color.ParseColor("#4D4D4D"), 5), 0, result.UpgradeTierInfo[e].DisplayBenefits[2].Length, 0);
            stringBuilder.Append(spannable3);

            BenefitsContent.SetText(stringBuilder, TextView.BufferType.Spannable);

            selectedUpgradeTierInfo = result.UpgradeTierInfo[e];
            if (result != null)
            {
                // Clears every flag and then sets the tapped one, so exactly one tier ends up
                // selected. With three tiers and index 1, the flags become false, true, false.
                for (int i = 0; i < result.UpgradeTierInfo?.Count; i++)
                {
                    result.UpgradeTierInfo[i].TierSelected = false;
                }

                result.UpgradeTierInfo[e].TierSelected = true;
                // Binds a new adapter so the cards redraw from the updated flags.
                RefreshMaintainTierSelectionAdapter();
            }

            // Same rule as AgreementCheck_CheckedChange, checked again because the selection just
            // changed.
            if (Agreementcheck.Checked && checkForSelectedTier())
            {
                MakePaymentBtn.Clickable = true;
                MakePaymentBtn.Enabled = true;
            }
            else
            {
                MakePaymentBtn.Clickable = false;
                MakePaymentBtn.Enabled = false;
            }
        }

        /// <summary>
        /// Builds a fresh adapter over the same list and attaches Adapter_ItemClick again, since
        /// the handler belongs to the adapter instance being replaced.
        /// </summary>
        private void RefreshMaintainTierSelectionAdapter()
        {
            if (result != null)
            {
                var adaptor = new MaintainTierSelectionAdapter(Activity, result.UpgradeTierInfo == null ? new List<TierInfo>() { } : result.UpgradeTierInfo);
                TierCardRecyclerView.SetAdapter(adaptor);
                adaptor.ItemClick += Adapter_ItemClick;
            }
        }

        private void OnClickTier()
        {
            BenefitsTitle.Visibility = ViewStates.Visible;
            BenefitsContent.Visibility = ViewStates.Visible;
            ViewDetailsASRP.Visibility = ViewStates.Visible;

        }

        private void ChangeStatusBarColor()
        {
            // The status bar colour calls need API 21, so older devices keep the default bar.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return;
            }

            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.asc_black)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }
        /// <summary>
        /// Shows the tab bar hidden in OnCreateView before the base stop handling runs.
        /// </summary>
        public override void OnStop()
        {
            DashboardActivity dashboardActivity = (DashboardActivity)this.Activity;
            if (dashboardActivity != null)
            {
                dashboardActivity.ShowTabBar();
            }
            base.OnStop();
        }

        public void DidReceiveSuccess()
        {

        }
        /// <summary>
        /// IGoBack entry point; it behaves like the device Back button.
        /// </summary>
        public void GoBackBaseScreen()
        {
            OnBackClicked();
        }
        private void OnBackClicked()
        {
            Activity.OnBackPressed();
        }
        /// <summary>
        /// Returns true as soon as one tier is flagged. It returns false when result is null or the
        /// list is null or empty, because i &lt; null evaluates to false and the loop is skipped.
        /// </summary>
        private bool checkForSelectedTier()
        {
            if (result != null)
            {
                for (int i = 0; i < result.UpgradeTierInfo?.Count; i++)
                {
                    if (result.UpgradeTierInfo[i].TierSelected)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// For the BenefitsLoginExchange label, the URL is stored under that label as the extra
        /// key; any other label stores it under LoadUrl. The label is also passed as
        /// ActionBarLabel.
        /// </summary>
        private void OpenRwdActivity(string label, string url)
        {
            var intent = new Intent(this.Activity, typeof(RWDActivity));

            if (label == "BenefitsLoginExchange")
            {
                intent.PutExtra(label, url);
            }
            else
            {
                intent.PutExtra("LoadUrl", url);
            }
            intent.PutExtra("ActionBarLabel", label);
            StartActivity(intent);
        }
        private void InitializeViewModel()
        {
            maintainUpgradeTierViewModel = new MaintainUpgradeTierViewModel(this);
        }

        /// <summary>
        /// Maps the stored names English and Chinese to en and zh; any other value is kept as
        /// stored.
        /// </summary>
        private void GetApplicationLanguage()
        {
            language = localStorage.GetUserDashboardLanguage();
            if (language.Equals("English"))
            {
                language = "en";
            }
            else if (language.Equals("Chinese"))
            {
                language = "zh";
            }
        }
    }
}
