/*
 * Shows the summary and payment step for buying a selected tier. OnCreateView inflates the layout,
 * binds the views and sets their text, then starts CallCreditCardData, which loads the member's
 * saved cards and fills the summary and the card list. The view model is shared state: its
 * OtherPaymentOption flag and each card's IsDefault flag are changed here and read by every new
 * MaintainTierPaymentAdapter. Make Payment asks the view model for a payment URL and opens it in
 * RWDActivity with request code 3000. OnActivityResult passes the returned TransactionId to
 * ProcessRedirectUrl, which checks the status and then either adds the confirmation fragment or
 * shows the error bubble.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.BuyModule.MaintainUpgradeTier;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DalvirenProgressIndicator = DALVIREN.Droid.CustomRenderers.DalvirenProgressIndicator;
using DalvirenSuccessDialog = DALVIREN.Droid.CustomRenderers.DalvirenSuccessDialog;
using DalvirenCustomButton = DALVIREN.Droid.CustomRenderers.DalvirenCustomButton;
using DALVIREN.Core.Helpers;
using System.Linq;
using Android.Content;

namespace DALVIREN.Droid.Activities.Fragments.MaintainTier
{
    /// <summary>
    /// Besides being a screen, it takes part in the back-navigation chain as an IGoBack: it
    /// receives one from its caller and passes itself to the confirmation fragment it opens.
    /// </summary>
    public class MaintainTierSummaryPaymentFragment : Android.Support.V4.App.Fragment, IViewModelInteraction, IGoBack
    {
        DalvirenCustomTextView TopBarTitle;
        DalvirenCustomTextView BubbleTextView;
        private ImageView BackButton;
        DalvirenCustomTextView PurchaseSummaryTV;
        DalvirenCustomTextView ReceipientNameLbl;
        DalvirenCustomTextView RecipientEmailLbl;
        DalvirenCustomTextView ReceipientNameVal;
        DalvirenCustomTextView RecipientEmailVal;
        DalvirenCustomTextView NoOfPointsLbl;
        DalvirenCustomTextView NoOfPointsVal;
        DalvirenCustomTextView ChargesLbl;
        DalvirenCustomTextView ChargesVal;
        DalvirenCustomTextView TotalAmtLbl;
        DalvirenCustomTextView TotalAmtVal;
        DalvirenCustomTextView PreferredCurrencyLabel;
        DalvirenCustomTextView PreferredCurrencyValue;
        DalvirenCustomTextView AlternativeCurrencyText;
        DalvirenCustomTextView PaymentMethodLbl;
        DalvirenCustomTextView PymentMethodInfoLbl;
        DalvirenCustomTextView SavedCardLbl;
        DalvirenCustomTextView OtherLbl;
        DalvirenCustomTextView MorePaymentLbl;
        DalvirenCustomButton BtnMakePayment;
        RecyclerView PaymentRecyclerView;
        LinearLayoutManager mLayoutManager;
        /// <summary>
        /// Shared with the screen that created this fragment and with the confirmation fragment;
        /// selections made here are written straight into it.
        /// </summary>
        MaintainUpgradeTierViewModel maintainUpgradeTierViewModel;
        /// <summary>
        /// The tier being bought; it fills the points, charges and currency rows and is copied into
        /// the view model's SelectedTier once the cards have loaded.
        /// </summary>
        TierInfo selectedUpgradeTierInfo;

        /// <summary>
        /// Id of the container view that the confirmation fragment is added to, so that it stacks
        /// over this fragment in the same place.
        /// </summary>
        int ContainerViewId;
        /// <summary>
        /// The previous screen's back handler; GoBackBaseScreen calls it after popping this level.
        /// </summary>
        IGoBack mListner;
        /// <summary>
        /// Copy texts taken from the view model in OnCreateView; they must be set before
        /// Initializeviews, because that ends by calling SetCopyRightLanguage.
        /// </summary>
        LangMaintainUpgradeTier langMaintainUpgradeTier;
        /// <summary>
        /// Recipient display name built in InitializeData.
        /// </summary>
        public string Name { get; private set; }
        private ImageView MorePaymentOptionTickView;
        private RelativeLayout MorePaymentRelativeLayout;
        private RelativeLayout PreferredCurrencyRelativeLayout;

        /// <summary>
        /// Takes all of its state through the constructor, so none of it comes from fragment
        /// arguments or savedInstanceState.
        /// </summary>
        public MaintainTierSummaryPaymentFragment(MaintainUpgradeTierViewModel maintainUpgradeTierViewModel, TierInfo upgradeTierInfo, int ContainerViewId, IGoBack listner)
        {
            this.maintainUpgradeTierViewModel = maintainUpgradeTierViewModel;
            this.ContainerViewId = ContainerViewId;
            selectedUpgradeTierInfo = upgradeTierInfo;
            mListner = listner;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with attachToRoot false because the fragment manager attaches the returned
            // view itself.
            var view = inflater.Inflate(Resource.Layout.MaintainTierSummaryPaymentFragment, container, false);
            langMaintainUpgradeTier = maintainUpgradeTierViewModel.Language;
            Initializeviews(view);
            // Not awaited: the loader is shown at once and the view is returned while the cards
            // load, so the summary and list fields stay empty until InitializeData runs after the
            // fetch.
            CallCreditCardData();
            return view;
        }

        /// <summary>
        /// Finds every view and wires the click handlers. It must run before SetCopyRightLanguage,
        /// which it calls at the end, and before InitializeData, because both write to the fields
        /// set here.
        /// </summary>
        void Initializeviews(View view)
        {
            TopBarTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TopBarTitle);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BubbleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BubbleTextView);
            PurchaseSummaryTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PurchaseSummaryTV);
            ReceipientNameLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ReceipientNameLbl);
            ReceipientNameVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ReceipientNameVal);
            RecipientEmailLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RecipientEmailLbl);
            RecipientEmailVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RecipientEmailVal);
            NoOfPointsLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NoOfPointsLbl);
            NoOfPointsVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NoOfPointsVal);
            ChargesLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ChargesLbl);
            ChargesVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ChargesVal);
            TotalAmtLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalAmtLbl);
            TotalAmtVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalAmtVal);
            PreferredCurrencyRelativeLayout = view.FindViewById<RelativeLayout>(Resource.Id.PreferredCurrencyRelativeLayout);
            PreferredCurrencyLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PreferredCurrencyLabel);
            PreferredCurrencyValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PreferredCurrencyValue);
            AlternativeCurrencyText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AlternativeCurrencyText);
            PaymentMethodLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PaymentMethodLbl);
            PymentMethodInfoLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PymentMethodInfoLbl);
            SavedCardLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SavedCardLbl);
            OtherLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.OtherLbl);
            MorePaymentLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MorePaymentLbl);
            PaymentRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.PaymentRecyclerView);
            BtnMakePayment = view.FindViewById<DalvirenCustomButton>(Resource.Id.BtnMakePayment);
            BtnMakePayment.Click += BtnMakePayment_Click;
            PaymentRecyclerView.NestedScrollingEnabled = false;
            // A vertical linear layout manager, so saved cards are listed one below another.
            mLayoutManager = new LinearLayoutManager(Activity);
            PaymentRecyclerView.SetLayoutManager(mLayoutManager);
            MorePaymentRelativeLayout = view.FindViewById<RelativeLayout>(Resource.Id.MorePaymentRelativeLayout);
            MorePaymentRelativeLayout.Clickable = true;
            MorePaymentRelativeLayout.Click += MorePaymentRelativeLayout_Click;
            MorePaymentOptionTickView = view.FindViewById<ImageView>(Resource.Id.MorePaymentOptionTickView);
            
            BackButton.Clickable = true;
            // Pressing back here pops this fragment off the activity's back stack, just like the
            // hardware back button.
            BackButton.Click += (object sender, EventArgs e) =>
            {
                Activity.OnBackPressed();
            };
            SetCopyRightLanguage();
        }

        void SetCopyRightLanguage()
        {
            TopBarTitle.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Title_Summary_Payment;
            // The bubble holds the payment error text from the start but stays hidden until
            // ProcessRedirectUrl reports an incomplete transaction.
            BubbleTextView.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_payment_error_msg;
            PurchaseSummaryTV.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_payment_summary;
            ReceipientNameLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Purchased;
            RecipientEmailLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Title_Email;
            NoOfPointsLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Title_Points;
            ChargesLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Title_Charges;
            TotalAmtLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Title_Amount;
            PreferredCurrencyLabel.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Title_Pref_Currency;
            AlternativeCurrencyText.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Alt_Currency_Title;
            PaymentMethodLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Payment_Method;
            PymentMethodInfoLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Payment_Desc;
            SavedCardLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_summary_saved_cards;
            OtherLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_summary_other;
            MorePaymentLbl.Text = langMaintainUpgradeTier.Maintain_Upgarde_Tier_more_payment_options;
            BtnMakePayment.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Make_Payment;
        }

        /// <summary>
        /// Toggles the "more payment options" choice: the tick, the border drawable and the
        /// view-model flag change together. The adapter is then rebuilt because it reads the flag
        /// only when it is constructed.
        /// </summary>
        private void MorePaymentRelativeLayout_Click(object sender, EventArgs e)
        {
            if (maintainUpgradeTierViewModel.OtherPaymentOption)
            {
                maintainUpgradeTierViewModel.OtherPaymentOption = false;
                MorePaymentOptionTickView.Visibility = ViewStates.Gone;
                MorePaymentRelativeLayout.Background = Activity.GetDrawable(Resource.Drawable.empty_border);
                RefreshPaymentAdapter();
            }
            else
            {
                MorePaymentOptionTickView.Visibility = ViewStates.Visible;
                maintainUpgradeTierViewModel.OtherPaymentOption = true;
                MorePaymentRelativeLayout.Background = Activity.GetDrawable(Resource.Drawable.selected_gray_border_background);
                RefreshPaymentAdapter();
            }

        }

        /// <summary>
        /// Creates a new adapter on every call instead of updating the old one, so ItemClick has to
        /// be subscribed again each time. A null card list is passed as an empty list.
        /// </summary>
        void RefreshPaymentAdapter()
        {
            MaintainTierPaymentAdapter adapter = new MaintainTierPaymentAdapter(Activity, maintainUpgradeTierViewModel.LstCreditCards == null ? new List<CreditCard>() : maintainUpgradeTierViewModel.LstCreditCards, maintainUpgradeTierViewModel.Language, maintainUpgradeTierViewModel.OtherPaymentOption, maintainUpgradeTierViewModel.UserLanguage);
            PaymentRecyclerView.SetAdapter(adapter);
            adapter.ItemClick += PaymentAdapter_ItemClick;
        }
        /// <summary>
        /// Runs after the card fetch. It records the chosen tier on the view model, fills the
        /// summary rows and then builds the payment list.
        /// </summary>
        void InitializeData()
        {
            maintainUpgradeTierViewModel.SelectedTier = selectedUpgradeTierInfo;
            // A null name part becomes empty but the space stays, so firstName "Ana" with a null
            // lastName gives "Ana ".
            Name = $"{maintainUpgradeTierViewModel.User.profile.firstName ?? string.Empty} {maintainUpgradeTierViewModel.User.profile.lastName ?? string.Empty}";
            ReceipientNameVal.Text = Name;
            RecipientEmailVal.Text = maintainUpgradeTierViewModel.User.profile.email;
            NoOfPointsVal.Text = selectedUpgradeTierInfo.DisplayPointstoPurchase;
            // Charges and Total both show DisplayDefaultCurrencyAmount; no separate fee is added
            // here.
            ChargesVal.Text = selectedUpgradeTierInfo.DisplayDefaultCurrencyAmount;
            TotalAmtVal.Text = selectedUpgradeTierInfo.DisplayDefaultCurrencyAmount;



            // The preferred-currency row and the alternative-currency note are only ever made
            // visible here; if the flag is false they keep whatever visibility the layout gives
            // them.
            if (selectedUpgradeTierInfo.IsPreferredCurrencyVisible)
            {
                PreferredCurrencyValue.Text = selectedUpgradeTierInfo.DisplayAmount;
                PreferredCurrencyRelativeLayout.Visibility = ViewStates.Visible;
                AlternativeCurrencyText.Visibility = ViewStates.Visible;
            }
            InitializePaymentData();
        }

        public void DidReceiveSuccess()
        {
        }

        /// <summary>
        /// Shows the loader around GetCreditCardsAsync. InitializeData runs only after the await,
        /// so LstCreditCards has been fetched before any adapter reads it.
        /// </summary>
        private async Task CallCreditCardData()
        {
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true));
            await maintainUpgradeTierViewModel.GetCreditCardsAsync();
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());
            InitializeData();
        }

        private void InitializePaymentData()
        {

            // This first adapter is always built with the other-option flag false, whatever value
            // the view model holds.
            MaintainTierPaymentAdapter adapter = new MaintainTierPaymentAdapter(Activity, maintainUpgradeTierViewModel.LstCreditCards == null ? new List<CreditCard>() : maintainUpgradeTierViewModel.LstCreditCards, maintainUpgradeTierViewModel.Language, false, maintainUpgradeTierViewModel.UserLanguage);
            adapter.ItemClick += PaymentAdapter_ItemClick;
            // With no saved cards, both card headings are hidden and the "more payment options"
            // choice is forced on.
            if (adapter == null || adapter.ItemCount == 0)
            {
                OtherLbl.Visibility = ViewStates.Gone;
                SavedCardLbl.Visibility = ViewStates.Gone;
                // PerformClick runs MorePaymentRelativeLayout_Click, which flips
                // OtherPaymentOption; the flag is cleared first so the flip always turns it on. The
                // layout is made unclickable afterwards so the member cannot clear the only usable
                // option.
                maintainUpgradeTierViewModel.OtherPaymentOption = false;
                MorePaymentRelativeLayout.PerformClick();
                MorePaymentRelativeLayout.Clickable = false;
            }
            else
            {
                SavedCardLbl.Visibility = ViewStates.Visible;
                // Some cards exist but none is enabled. The other-payment option is forced on and
                // locked, while the saved-cards heading stays visible.
                var creditCard = maintainUpgradeTierViewModel.LstCreditCards.Any(o => o.Enabled);
                if (!creditCard)
                {
                    maintainUpgradeTierViewModel.OtherPaymentOption = false;
                    MorePaymentRelativeLayout.PerformClick();
                    MorePaymentRelativeLayout.Clickable = false;
                }
            }

            // Set only when no forced click ran above, because that click sets its own adapter
            // from RefreshPaymentAdapter.
            if (MorePaymentRelativeLayout.Clickable)
            {
                PaymentRecyclerView.SetAdapter(adapter);
            }
        }


        /// <summary>
        /// The int argument is the tapped position and is used as an index into LstCreditCards.
        /// Taps on disabled cards only write a log line and change nothing.
        /// </summary>
        private void PaymentAdapter_ItemClick(object sender, int e)
        {
            if (maintainUpgradeTierViewModel.LstCreditCards[e].Enabled)
            {
                // Choosing a card turns off the other-payment option, so at most one of the two is
                // selected.
                if (maintainUpgradeTierViewModel.OtherPaymentOption)
                {
                    maintainUpgradeTierViewModel.OtherPaymentOption = false;
                    MorePaymentOptionTickView.Visibility = ViewStates.Gone;
                }


                // Makes the tapped card the only default. With cards A, B and C and a tap at
                // position 1, B gets IsDefault true and A and C get false; the list is then
                // redrawn from these flags.
                for (int i = 0; i < maintainUpgradeTierViewModel.LstCreditCards?.Count; i++)
                {
                    if (i == e)
                    {
                        maintainUpgradeTierViewModel.LstCreditCards[i].IsDefault = true;

                    }
                    else
                    {

                        maintainUpgradeTierViewModel.LstCreditCards[i].IsDefault = false;
                    }
                }
                RefreshPaymentAdapter();
            }
            else
            {
                DALVIRENLoger.WriteLine("Invalid card");
            }
        }

        /// <summary>
        /// Adds rather than replaces, so this fragment stays under the confirmation screen. The
        /// back-stack entry means back removes the confirmation screen and shows this one again.
        /// </summary>
        void MoveToconfirmationScreen()
        {
            Android.Support.V4.App.FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Add(ContainerViewId, new MaintainTierConfirmationFragment(maintainUpgradeTierViewModel, selectedUpgradeTierInfo, this));
            transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        /// <summary>
        /// An async void event handler, so failures must be handled inside it. That is why the
        /// whole request sits in a try block.
        /// </summary>
        private async void BtnMakePayment_Click(object sender, EventArgs e)
        {
            // The error bubble left from an earlier failed status check is hidden before each new
            // attempt. Exceptions from the request are caught here, the loader is stopped and the
            // failure dialog is shown.
            BubbleTextView.Visibility = ViewStates.Gone;
            try
            {
                Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true));
                var response = await maintainUpgradeTierViewModel.MaintainUpgradeTierAsync();

                Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());

                Activity.RunOnUiThread(() =>
                {
                    // A null response and an empty URL are treated the same way: the failure
                    // dialog is shown.
                    if (!string.IsNullOrEmpty(response?.PaymentUrl))
                    {
                        Intent intent = new Intent(Activity, typeof(RWDActivity));
                        intent.PutExtra("LoadUrl", response?.PaymentUrl);
                        intent.PutExtra("ActionBarLabel", "Payment");
                        // Request code 3000 must match the check in OnActivityResult, otherwise
                        // the payment result is ignored.
                        StartActivityForResult(intent, 3000);
                    }
                    else
                    {
                        ShowFailureDialog();
                    }
                });
            }
            catch (Exception)
            {
                Activity.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                    ShowFailureDialog();
                });
            }
        }

        /// <summary>
        /// Continues only for request 3000 with result Ok and non-null data. A cancelled result
        /// returns at once, before the request code is checked.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            if (resultCode == (int)Result.Canceled) return;
            if (requestCode == 3000)
            {
                if (resultCode == (int)Result.Ok)
                {
                    if (data != null)
                    {
                        // The TransactionId extra is what gets passed on as the Redirectedurl
                        // argument.
                        var result = data.GetStringExtra("TransactionId");
                        ProcessRedirectUrl(result);
                    }
                }
            }
        }

        /// <summary>
        /// Checks the transaction with GetTransactionStatusAsync behind the loader. A completed
        /// transaction opens the confirmation screen. Otherwise the error bubble is shown, and it
        /// stays until the next Make Payment tap hides it.
        /// </summary>
        private async void ProcessRedirectUrl(string Redirectedurl)
        {
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true));
            var isTransactionCompleted = await maintainUpgradeTierViewModel.GetTransactionStatusAsync(Redirectedurl);
            Activity.RunOnUiThread(() => DalvirenProgressIndicator.Instance.StopLoader());
            if (isTransactionCompleted)
            {
                MoveToconfirmationScreen();
            }
            else
            {
                BubbleTextView.Visibility = ViewStates.Visible;
            }
        }

        void ShowFailureDialog()
        {
            // A new dialog replaces the field on each failure, so OnFailureOkClik closes the one
            // most recently shown.
            failureDialog = new DalvirenSuccessDialog(Activity, langMaintainUpgradeTier.Maintain_Upgrade_Tier_Title_Summary_Payment, langMaintainUpgradeTier.Unexpected_error_popup_message, OnFailureOkClik);
            failureDialog.ShowDialog();
        }

        /// <summary>
        /// Kept as a field so the OK callback can reach the dialog that it has to hide.
        /// </summary>
        DalvirenSuccessDialog failureDialog;
        void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
        }

        /// <summary>
        /// The confirmation fragment receives this instance as its IGoBack. A call here pops one
        /// back-stack level and then hands on to the earlier listener, so each screen in the chain
        /// unwinds in turn.
        /// </summary>
        public void GoBackBaseScreen()
        {
            Activity.OnBackPressed();
            mListner.GoBackBaseScreen();
        }
    }
}
