/*
 * Shows the summary of a points purchase and takes the user through payment. It reads and writes
 * the shared BuyPointViewModel.Current. When the view is created it loads the saved credit cards,
 * then fills the value rows, the labels and the payment list. Tapping a card or the "more payment
 * options" row changes the card IsDefault flags or OtherPaymentOption on the view model, then
 * rebuilds the list adapter from them. Make payment asks for a payment URL and opens it in
 * RWDActivity under request code 3000. An OK result with a transaction id triggers a status check,
 * which either adds the confirmation fragment or shows the unsuccessful-payment note.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.BuyModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;

namespace DALVIREN.Droid.Activities.Fragments.BuyPoints
{
    public class BuyPointsSummaryFragment : Android.Support.V4.App.Fragment, IGoBack
    {
        DalvirenCustomTextView BubbleTextView;
        DalvirenCustomTextView TitleText;
        DalvirenCustomTextView PurchaseSummaryLbl;
        DalvirenCustomTextView PurchaseByLbl;
        DalvirenCustomTextView PurchaseByEmailLbl;
        DalvirenCustomTextView PurchaseByVal;
        DalvirenCustomTextView PurchaseByEmailVal;
        DalvirenCustomTextView ReceipientNameLbl;
        DalvirenCustomTextView RecipientEmailLbl;
        DalvirenCustomTextView ReceipientNameVal;
        DalvirenCustomTextView RecipientEmailVal;
        DalvirenCustomTextView AmountPaidLbl;
        DalvirenCustomTextView AmountPaidVal;
        DalvirenCustomTextView LocalcurrencyLbl;
        DalvirenCustomTextView LocalCurrencyVal;
        DalvirenCustomTextView NoOfPointsLbl;
        DalvirenCustomTextView NoOfPointsVal;
        DalvirenCustomTextView BonusPointsLbl;
        DalvirenCustomTextView BonusPointsVal;
        DalvirenCustomTextView ChargesLbl;
        DalvirenCustomTextView ChargesVal;
        DalvirenCustomTextView AlternativeCurrencyLbl;
        DalvirenCustomTextView PaymentMethodLbl;
        DalvirenCustomTextView PymentMethodInfoLbl;
        DalvirenCustomTextView SavedCardLbl;
        DalvirenCustomTextView OtherLbl;
        DalvirenCustomTextView MorePaymentLbl;
        DalvirenCustomButton BtnMakePayment;
        RecyclerView PaymentRecyclerView;
        LinearLayoutManager mLayoutManager;
        BuyPointViewModel buyPointViewModel;
        LangBuyPoint langBuyPoint;
        /// <summary>
        /// Id of the container that the confirmation fragment is added into.
        /// </summary>
        int ContainerViewId;
        private ImageView MorePaymentOptionTickView;
        RelativeLayout MorePaymentRelativeLayout;
        DalvirenCustomTextView MorePaymentOptionTextView;
        ImageView BackButton;
        LocalStorageUtility localStorage;
        /// <summary>
        /// Receives GoBackBaseScreen after this fragment has popped itself, so the back-to-base
        /// request passes up the chain.
        /// </summary>
        IGoBack mListner;
        LinearLayout NonLoggedPaymentLayout;
        LinearLayout LoggedInPaymentLayout;
        DalvirenCustomTextView NonLoggeedInPaymentText;
        /// <summary>
        /// Holds the most recently shown failure dialog, so its OK handler can hide it.
        /// </summary>
        private DalvirenSuccessDialog failureDialog;

        public BuyPointsSummaryFragment(int ContainerViewId, IGoBack listner)
        {
            this.ContainerViewId = ContainerViewId;
            this.mListner = listner;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.BuyPointsSummary, container, false);
            // The same instance is shared across the buy-points screens, so the selection, cards
            // and payment option seen here are whatever earlier screens left in it.
            buyPointViewModel = BuyPointViewModel.Current;
            langBuyPoint = buyPointViewModel.Language;
            localStorage = LocalStorageUtility.GetInstance();
            InitializeViews(view);
            // The returned task is not awaited, so the view is returned at once and its rows and
            // payment list are filled once the card fetch finishes.
            CallCreditCardData();
            return view;
        }

        void InitializeViews(View view)
        {
            TitleText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.title);
            BackButton = view.FindViewById<ImageView>(Resource.Id.back_button);
            BubbleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NoteTextView);
            PurchaseSummaryLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.purchase_summary_label);
            PurchaseByLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.purchase_by_label);
            PurchaseByVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.purchase_by_val);
            PurchaseByEmailLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.purchase_by_email_label);
            PurchaseByEmailVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.purchase_by_email_val);
            ReceipientNameLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.recip_name_label);
            ReceipientNameVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.recip_name_value);
            RecipientEmailLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.recip_email_label);
            RecipientEmailVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.recip_email_val);
            NoOfPointsLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.noofpoints_label);
            NoOfPointsVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.noofpoints_Val);
            BonusPointsLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.bonuspoints_label);
            BonusPointsVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.bonuspoints_val);
            ChargesLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.charges_label);
            ChargesVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.charges_val);
            AmountPaidLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.amountpaid_label);
            AmountPaidVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.amountpaid_val);
            LocalcurrencyLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.localcurrency_label);
            LocalCurrencyVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.localcurrency_value);
            AlternativeCurrencyLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.alt_currency_label);
            PaymentMethodLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.payment_method_label);
            PymentMethodInfoLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.payment_method_desc);
            SavedCardLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.savedcard_label);
            OtherLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.other_label);
            MorePaymentLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.more_options_label);
            PaymentRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.PaymentRecyclerView);
            NonLoggedPaymentLayout = view.FindViewById<LinearLayout>(Resource.Id.nonloggedpayment_layout);
            LoggedInPaymentLayout = view.FindViewById<LinearLayout>(Resource.Id.payment_layout);
            NonLoggeedInPaymentText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.billinginfo_nonloggedin);
            BtnMakePayment = view.FindViewById<DalvirenCustomButton>(Resource.Id.makepayment_button);
            BtnMakePayment.Click += BtnMakePayment_Click;
            // Nested scrolling is switched off so the list does not take part in nested scroll
            // events itself.
            PaymentRecyclerView.NestedScrollingEnabled = false;
            mLayoutManager = new LinearLayoutManager(this.Activity);
            PaymentRecyclerView.SetLayoutManager(mLayoutManager);
            MorePaymentRelativeLayout = view.FindViewById<RelativeLayout>(Resource.Id.more_payment_options_layout);
            // Clickable also acts as a flag: InitializePaymentData sets it false when it forces
            // other payment on, then reads it to decide whether to set its own adapter.
            MorePaymentRelativeLayout.Clickable = true;
            MorePaymentRelativeLayout.Click += MorePaymentRelativeLayout_Click;
            MorePaymentOptionTickView = view.FindViewById<ImageView>(Resource.Id.more_payment_option_check);
            MorePaymentOptionTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.more_payment_option_text_view);
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Shows the loader, waits for GetCreditCardsAsync to load LstCreditCards, stops the
        /// loader, and only then runs InitializeData, so the payment list is built from the loaded
        /// cards.
        /// </summary>
        private async Task CallCreditCardData()
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            });
            await buyPointViewModel.GetCreditCardsAsync();
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });

            InitializeData();
        }

        /// <summary>
        /// Toggles OtherPaymentOption together with the tick and the row background, then rebuilds
        /// the list so the adapter sees the new flag. It leaves the cards' IsDefault flags
        /// unchanged.
        /// </summary>
        private void MorePaymentRelativeLayout_Click(object sender, EventArgs e)
        {
            if (buyPointViewModel.OtherPaymentOption)
            {
                buyPointViewModel.OtherPaymentOption = false;
                MorePaymentOptionTickView.Visibility = ViewStates.Gone;
                MorePaymentRelativeLayout.Background = Activity.GetDrawable(Resource.Drawable.white_background);
                RefreshPaymentAdapter();
            }
            else
            {
                MorePaymentOptionTickView.Visibility = ViewStates.Visible;
                buyPointViewModel.OtherPaymentOption = true;
                MorePaymentRelativeLayout.Background = Activity.GetDrawable(Resource.Drawable.selectedBuyPointBackground);
                RefreshPaymentAdapter();
            }
        }

        /// <summary>
        /// A new adapter is built on every call, with a null card list replaced by an empty one.
        /// The click handler is attached to each new adapter, because the old adapter's handler
        /// goes with it.
        /// </summary>
        private void RefreshPaymentAdapter()
        {
            var adapter = new BuyPointsPaymentAdapter(Activity, buyPointViewModel.LstCreditCards == null ? new System.Collections.Generic.List<Core.Models.Output.CreditCard>() : buyPointViewModel.LstCreditCards, buyPointViewModel.Language, buyPointViewModel.OtherPaymentOption);
            PaymentRecyclerView.SetAdapter(adapter);
            adapter.ItemClick += PaymentAdapter_ItemClick;
        }

        /// <summary>
        /// Fills the value rows from the view model, picks the payment layout by login type, then
        /// builds the payment list and sets the static labels, in that order.
        /// </summary>
        void InitializeData()
        {
            BubbleTextView.Visibility = ViewStates.Gone;
            PurchaseByVal.Text = buyPointViewModel.FullName;
            PurchaseByEmailVal.Text = buyPointViewModel.MemberEmail;
            ReceipientNameVal.Text = buyPointViewModel.RecepientFullName;
            RecipientEmailVal.Text = buyPointViewModel.RecipentEmail;
            // SelectedPoints must already be set by the points selection screen; every row below
            // reads from it.
            NoOfPointsVal.Text = buyPointViewModel.DisplayPoints(buyPointViewModel.SelectedPoints.Points);
            BonusPointsVal.Text = buyPointViewModel.DisplayPoints(buyPointViewModel.SelectedPoints.Bonus);
            // Charges and amount due are both formatted from LocalAmount, so the two rows always
            // show the same value.
            ChargesVal.Text = buyPointViewModel.DisplayAmoutWithLocalCurrency(buyPointViewModel.SelectedPoints.LocalAmount);
            AmountPaidVal.Text = buyPointViewModel.DisplayAmoutWithLocalCurrency(buyPointViewModel.SelectedPoints.LocalAmount);
            // Only the NonLogged login type gets the billing-info layout; any other login type
            // gets the saved-cards layout.
            if (buyPointViewModel.LoginType == Core.Configurations.LoginType.NonLogged)
            {
                NonLoggedPaymentLayout.Visibility = ViewStates.Visible;
                LoggedInPaymentLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                NonLoggedPaymentLayout.Visibility = ViewStates.Gone;
                LoggedInPaymentLayout.Visibility = ViewStates.Visible;
            }

            // When ShowPreferredCurrency is false, a second row shows the package Amount in the
            // other currency; when it is true, that row's value is blanked.
            if (buyPointViewModel.ShowPreferredCurrency)
            {
                LocalCurrencyVal.Text = "";
                LocalcurrencyLbl.Text = "";
            }
            else
            {
                LocalCurrencyVal.Text = buyPointViewModel.DisplayAmoutWithCurrency(buyPointViewModel.SelectedPoints.Amount);
                LocalcurrencyLbl.Text = buyPointViewModel.Language.Buy_points_preferred_currency;
            }

            // The recipient rows are hidden when this is not a gift. Nothing on this screen makes
            // them visible again.
            if (!buyPointViewModel.IsGiftToSomeone)
            {
                ReceipientNameVal.Visibility = ViewStates.Gone;
                RecipientEmailVal.Visibility = ViewStates.Gone;
                ReceipientNameLbl.Visibility = ViewStates.Gone;
                RecipientEmailLbl.Visibility = ViewStates.Gone;
            }
            InitializePaymentData();
            SetCopyRightLanguage();
        }

        private void SetCopyRightLanguage()
        {
            TitleText.Text = langBuyPoint.Buy_points_summary_payment;
            PurchaseSummaryLbl.Text = langBuyPoint.Buy_points_purchase_summary;
            PurchaseByLbl.Text = langBuyPoint.Buy_points_summary_purchased_by;
            PurchaseByEmailLbl.Text = langBuyPoint.Buy_points_summary_email;
            RecipientEmailLbl.Text = langBuyPoint.Buy_points_summary_email;
            ReceipientNameLbl.Text = langBuyPoint.Buy_points_summary_recipient_name;
            NoOfPointsLbl.Text = langBuyPoint.Buy_points_summary_no_of_points;
            BonusPointsLbl.Text = langBuyPoint.Buy_points_summary_bonus_points;
            ChargesLbl.Text = langBuyPoint.Buy_points_summary_charges;
            AmountPaidLbl.Text = langBuyPoint.Buy_points_summary_amount_due;
            LocalcurrencyLbl.Text = langBuyPoint.Buy_points_preferred_currency;
            AlternativeCurrencyLbl.Text = langBuyPoint.Buy_points_summary_payment_alternative_currency;
            PaymentMethodLbl.Text = langBuyPoint.Buy_points_summary_payment_method;
            SavedCardLbl.Text = langBuyPoint.Buy_points_summary_saved_cards;
            OtherLbl.Text = langBuyPoint.Buy_points_summary_other;
            MorePaymentLbl.Text = langBuyPoint.Buy_points_summary_more_payment_options;
            BubbleTextView.Text = langBuyPoint.Buy_points_payment_unsuccessful_msg;
            BtnMakePayment.Text = langBuyPoint.Buy_points_make_payment;
            // The description is chosen by whether a stored user profile exists, which is a
            // separate test from the LoginType check that picks the payment layout.
            PymentMethodInfoLbl.Text = localStorage.IsUserProfileAvailable() ? langBuyPoint.Buy_points_summary_payment_method_desc_loggedin : langBuyPoint.Buy_points_summary_payment_method_desc_nonlogged;
            NonLoggeedInPaymentText.Text = langBuyPoint.Buy_points_recipient_payment_billing_info_desc;
        }

        /// <summary>
        /// Builds the card list with other payment off. If there is no usable card, the toggle is
        /// clicked in code, which turns other payment on and sets that adapter, and the toggle is
        /// then locked. For example, three saved cards that are all disabled make valid false:
        /// OtherPaymentOption ends true, the list is rebuilt with that flag, and Clickable is
        /// false, so the adapter built here is never set.
        /// </summary>
        void InitializePaymentData()
        {
            var adapter = new BuyPointsPaymentAdapter(Activity, buyPointViewModel.LstCreditCards == null ? new System.Collections.Generic.List<Core.Models.Output.CreditCard>() : buyPointViewModel.LstCreditCards, buyPointViewModel.Language, false);
            adapter.ItemClick += PaymentAdapter_ItemClick;
            // With no cards (a null list becomes empty), the saved-card and other labels are
            // hidden and other payment becomes the only choice.
            if (adapter == null || adapter.ItemCount == 0)
            {
                OtherLbl.Visibility = ViewStates.Gone;
                SavedCardLbl.Visibility = ViewStates.Gone;
                // PerformClick runs the toggle handler, which flips OtherPaymentOption; the flag
                // is cleared first so the flip always turns it on.
                buyPointViewModel.OtherPaymentOption = false;
                MorePaymentRelativeLayout.PerformClick();
                MorePaymentRelativeLayout.Clickable = false;
            }
            else
            {
                SavedCardLbl.Visibility = ViewStates.Visible;
                // Cards are listed, but at least one must be enabled before the user can pay with
                // a saved card.
                var valid = buyPointViewModel.LstCreditCards.Any(o => o.Enabled);
                if (!valid)
                {
                    buyPointViewModel.OtherPaymentOption = false;
                    MorePaymentRelativeLayout.PerformClick();
                    MorePaymentRelativeLayout.Clickable = false;
                }
            }

            // Set only when no forced click ran above, because that click sets its own adapter.
            if (MorePaymentRelativeLayout.Clickable)
            {
                PaymentRecyclerView.SetAdapter(adapter);
            }
        }

        /// <summary>
        /// e is the tapped row's index into LstCreditCards. A disabled card is only logged. An
        /// enabled card turns other payment off and becomes the only default. For example, tapping
        /// index 1 of three cards leaves IsDefault false, true, false, and the list is rebuilt to
        /// show it.
        /// </summary>
        private void PaymentAdapter_ItemClick(object sender, int e)
        {
            if (buyPointViewModel.LstCreditCards[e].Enabled)
            {
                if (buyPointViewModel.OtherPaymentOption)
                {
                    buyPointViewModel.OtherPaymentOption = false;
                    MorePaymentOptionTickView.Visibility = ViewStates.Gone;
                }
                // With a null list, comparing against the null Count gives false, so the loop does
                // not run.
                for (int i = 0; i < buyPointViewModel.LstCreditCards?.Count; i++)
                {
                    if (i == e)
                    {
                        buyPointViewModel.LstCreditCards[i].IsDefault = true;
                    }
                    else
                    {
                        buyPointViewModel.LstCreditCards[i].IsDefault = false;
                    }
                }
                RefreshPaymentAdapter();
            }
            else
            {
                DALVIRENLoger.WriteLine("Invalid card", false);
            }
        }

        /// <summary>
        /// Add, not Replace, keeps this fragment underneath. The back stack entry lets back return
        /// here, and passing this as the IGoBack lets the confirmation screen call
        /// GoBackBaseScreen.
        /// </summary>
        void MoveToconfirmationScreen()
        {
            var fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction();
            fragmentTransaction.Add(ContainerViewId, new BuyPointsConfirmationFragment(this));
            fragmentTransaction.SetTransition((int)FragmentTransit.FragmentFade);
            fragmentTransaction.AddToBackStack(null);
            fragmentTransaction.Commit();
        }

        /// <summary>
        /// async void, so exceptions must be caught here; a failure stops the loader and shows the
        /// error dialog.
        /// </summary>
        private async void BtnMakePayment_Click(object sender, EventArgs e)
        {
            // Hides the unsuccessful-payment note left over from an earlier attempt.
            BubbleTextView.Visibility = ViewStates.Gone;
            try
            {
                Activity.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
                });
                // A response with a null or empty PaymentUrl is treated as a failure and shows the
                // dialog, just as a thrown exception does.
                var response = await buyPointViewModel.PurchasePointsAsync();
                Activity.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                });
                Activity.RunOnUiThread(() =>
                {
                    if (!string.IsNullOrEmpty(response?.PaymentUrl))
                    {
                        var intent = new Intent(this.Activity, typeof(RWDActivity));
                        intent.PutExtra("LoadUrl", response?.PaymentUrl);
                        intent.PutExtra("ActionBarLabel", "Payment");
                        // Request code 3000 is the one OnActivityResult checks for, and the
                        // transaction id comes back in the result intent.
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
        /// Acts only on request 3000 when it returns Ok with data. A cancelled result or any other
        /// request code leaves the screen as it is.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            if (resultCode != (int)Result.Canceled && requestCode == 3000 && resultCode == (int)Result.Ok && data != null)
            {
                string transactionId = data.GetStringExtra("TransactionId");
                ProcessRedirectUrl(transactionId);
            }
        }

        /// <summary>
        /// Checks the transaction returned by the payment page. Success adds the confirmation
        /// screen; failure shows the unsuccessful-payment note that SetCopyRightLanguage filled.
        /// </summary>
        async void ProcessRedirectUrl(string transactionId)
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            });
            bool transactionOk = await buyPointViewModel.GetTransactionStatusAsync(transactionId);
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            if (transactionOk)
            {
                MoveToconfirmationScreen();
            }
            else
            {
                BubbleTextView.Visibility = ViewStates.Visible;
            }
        }
        /// <summary>
        /// Each call makes a new dialog and replaces the stored one, so only the latest can be
        /// hidden by its OK handler.
        /// </summary>
        private void ShowFailureDialog()
        {
            failureDialog = new DalvirenSuccessDialog(Activity, langBuyPoint.Buy_points_title, langBuyPoint.Unexpected_error_popup_message, OnFailureOkClik);
            failureDialog.ShowDialog();
        }

        void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
        }

        /// <summary>
        /// First pops this fragment, then forwards the request to the listener so that earlier
        /// screens unwind as well.
        /// </summary>
        public void GoBackBaseScreen()
        {
            Activity.OnBackPressed();
            mListner.GoBackBaseScreen();
        }
    }
}
