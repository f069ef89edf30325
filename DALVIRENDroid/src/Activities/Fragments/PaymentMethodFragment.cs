/*
 * Shows the user's saved payment cards and lets them add a card, delete one or make one the
 * default, all through one CreditCardsViewModel whose CreditCards list drives the screen.
 * OnCreateView builds the view model and layout manager, wires the views, sets the localized text,
 * then starts the card fetch without awaiting it, so the list appears only once the fetch ends.
 * Adding a card opens a payment page in RWDActivity, and a returned transaction id is checked
 * before RefreshUi rebuilds the list. On Lollipop and later the dashboard tab bar is hidden at
 * creation, and OnStop shows it again.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DALVIREN.Droid.Activities.Fragments;
using DALVIREN.Droid.CustomRenderers;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Extensions;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels;
using DALVIREN.Droid.Adapters;
using Android.Text;
using DALVIREN.Core.Models.CopyWrite;
using Android.Text.Method;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Text.Style;
using DALVIREN.Core.ViewModels.AccountModule;
using System.Net.Http;
using Java.Lang;
using static Android.Support.V4.Widget.SwipeRefreshLayout;
using DALVIREN.Core.Configurations;

namespace DALVIREN.Droid.Activities.Fragments
{
    public class PaymentMethodFragment : Android.Support.V4.App.Fragment, IPaymentMethodFragment
    {
        IUpdateAccountFragment UpdateAccountFragListener;
        RecyclerView SavedCardsRecyclerView;
        DalvirenCustomButton AddCardsButtton;
        CreditCardsViewModel creditCardsViewModel;
        PaymentMehodAdapter paymentMethodAdapter;
        LangDashboard langdashboard;
        LinearLayoutManager mLayoutManager;
        DalvirenSuccessDialog failureDialog;
        string eventId = "";
        DalvirenCustomTextView Title_textView;
        ImageView BackButton;
        LinearLayout NodataLayout;
        DalvirenCustomTextView NodataTextView;


        public PaymentMethodFragment(IUpdateAccountFragment listener)
        {
            UpdateAccountFragListener = listener;
        }

        /// <summary>
        /// Android needs a public parameterless constructor to recreate a fragment, and an instance
        /// built this way has no listener.
        /// </summary>
        public PaymentMethodFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.PaymentMethodFragmentSection, null);
            // The view model is created before InitializeView and SetCopyrightLanguage because
            // langdashboard is read from it and both methods use that text.
            creditCardsViewModel = new CreditCardsViewModel(null);
            langdashboard = creditCardsViewModel.Language;
            // The layout manager must exist before InitializeView, which attaches it to the
            // recycler view.
            mLayoutManager = new LinearLayoutManager(Activity);
            AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.PaymentMethod);
            ChangeStatusBarColor();
            InitializeView(view);
            SetCopyrightLanguage();
            // The returned task is not awaited, so the view is returned at once and the loader and
            // list update when the fetch completes.
            CallCreditCardData();
            eventId = DALVIREN.Core.Configurations.DALVIRENAnalyticsEventConstant.GetAnalyticsInstance().GenerateSerialNumber();
            return view;
        }
        private void ChangeStatusBarColor()
        {
            // The window and tab bar are changed only on Lollipop and later; OnStop shows the tab
            // bar again.
            if (Build.VERSION.SdkInt >= BuildVersionCodes.Lollipop)
            {
                Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LayoutFullscreen);
                Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.ash)));
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LightStatusBar);

                DashboardActivity dashboardActivity = (DashboardActivity)Activity;
                if (dashboardActivity != null)
                    dashboardActivity.HideTabBar();
            }
        }
        /// <summary>
        /// Shows the loader, awaits GetCreditCards(false) to fill the view model's CreditCards,
        /// then fills the list through InitializeData; any error is logged, and the finally block
        /// stops the loader whether the fetch succeeded or not.
        /// </summary>
        private async Task CallCreditCardData()
        {
            try
            {
                Activity.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                });
                await creditCardsViewModel.GetCreditCards(false);
                InitializeData();
            }
            catch (System.Exception exc)
            {
                CommonUtility.ReportLog(exc, this.GetType()?.Name);
            }
            finally
            {
                Activity.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                });
            }
        }
        private void InitializeView(View view)
        {
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Title_textView);
            BackButton = view.FindViewById<ImageView>(Resource.Id.close_image);

            SavedCardsRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.savedcardsrecyclerview);
            // Uses the layout manager created in OnCreateView, so that step must run first.
            SavedCardsRecyclerView.SetLayoutManager(mLayoutManager);
            AddCardsButtton = view.FindViewById<DalvirenCustomButton>(Resource.Id.addcardsbtn);
            AddCardsButtton.Click += AddCardsButtton_Click;
            BackButton.Clickable = true;
            BackButton.Click += delegate { BackButtonOnClick(); };
            NodataLayout = view.FindViewById<LinearLayout>(Resource.Id.noLayout);
            NodataTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.nodatatextview);
        }
        void BackButtonOnClick()
        {
            Activity.OnBackPressed();
        }
        private void SetCopyrightLanguage()
        {
            // The button and title take their text from the language set loaded with the view
            // model.
            AddCardsButtton.Text = langdashboard.Preferences_payment_methods_add_payment_method;
            Title_textView.Text = langdashboard.Checkout_outstanding_payment_payment_method;

        }

        /// <summary>
        /// An async void click handler, so any exception from GetAddCreditCardUrl is caught and logged
        /// here. A null response or a null PaymentUrl shows the failure dialog instead of opening
        /// the payment page.
        /// </summary>
        private async void AddCardsButtton_Click(object sender, EventArgs e)
        {
            // The loader is started before the try, so the success branch, the failure branch and
            // the catch each stop it themselves.
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            try
            {
                var addcreditcardurl = await creditCardsViewModel.GetAddCreditCardUrl();
                if (addcreditcardurl != null && addcreditcardurl.PaymentUrl != null)
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                    var intent = new Intent(Activity, typeof(RWDActivity));
                    // RWDActivity gets the page address and header label as extras, and request
                    // code 3000 lets OnActivityResult recognise the reply.
                    intent.PutExtra("LoadUrl", addcreditcardurl.PaymentUrl);
                    intent.PutExtra("ActionBarLabel", "Payment");
                    // Starting it through the fragment sends the result to this fragment's
                    // OnActivityResult.
                    StartActivityForResult(intent, 3000);
                }
                else
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                    ShowFailureMessage();


                }
            }
            catch (System.Exception exc)
            {
                CommonUtility.ReportLog(exc, this.GetType()?.Name);
                DalvirenProgressIndicator.Instance.StopLoader();
            }

        }
        private void InitializeData()
        {
            RefreshUi();
        }

        public override void OnDetach()
        {
            if (UpdateAccountFragListener != null)
            {
                UpdateAccountFragListener.UpdateAccountFragmentCopyright();
                UpdateAccountFragListener.UpdateStatusBarBackground();

            }
            base.OnDetach();

        }

        #region Select Method

        /// <summary>
        /// Deleting goes through a confirmation dialog that receives this fragment, the language
        /// set and the card.
        /// </summary>
        public void OnSelectionDeleteCard(CreditCard card)
        {
            ShowPaymentMethodDialog("Delete", card);
        }
        /// <summary>
        /// Making a card the default needs no confirmation and goes straight to the update call.
        /// </summary>
        public void OnSelectionDefaultCard(CreditCard card)
        {
            OnSelectionDefaultCardYesClick(card);
        }

        private void ShowPaymentMethodDialog(string actionText, CreditCard card)
        {
            PaymentMethodDialog dialog = new PaymentMethodDialog(this.Activity, this, actionText, langdashboard, card);
            dialog.ShowDialog();
        }
        #endregion
        /// <summary>
        /// Shows the list when CreditCards has at least one entry and otherwise shows the no-data
        /// text; a null list or 0 cards both lead to the empty state.
        /// </summary>
        private void RefreshUi()
        {
            if (creditCardsViewModel.CreditCards != null && creditCardsViewModel.CreditCards.Count > 0)
            {
                if (SavedCardsRecyclerView != null)
                {
                    SavedCardsRecyclerView.Visibility = ViewStates.Visible;
                }
                if (NodataLayout != null)
                {
                    NodataLayout.Visibility = ViewStates.Gone;
                }

                // A new adapter is built from the current CreditCards on each refresh instead of
                // updating the old one.
                paymentMethodAdapter = new PaymentMehodAdapter(this.Activity, creditCardsViewModel.CreditCards, langdashboard, this);

                if (SavedCardsRecyclerView != null)
                {
                    SavedCardsRecyclerView.SetAdapter(paymentMethodAdapter);
                }

                paymentMethodAdapter.NotifyDataSetChanged();
            }
            else
            {
                if (SavedCardsRecyclerView != null)
                {
                    SavedCardsRecyclerView.Visibility = ViewStates.Gone;
                }
                if (NodataLayout != null)
                {
                    NodataLayout.Visibility = ViewStates.Visible;

                    // The no-data text is built only when its layout was found, because it writes
                    // to NodataTextView.
                    SetNodataTextView();

                }

            }
        }

        /// <summary>
        /// Awaits UpdateCreditCard and redraws only when it returns true; a false result leaves the
        /// list as it was with no message, and the loader is stopped after the try/catch either
        /// way.
        /// </summary>
        public async void OnSelectionDefaultCardYesClick(CreditCard card)
        {
            this.Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            });

            try
            {
                var responseBool = await creditCardsViewModel.UpdateCreditCard(card);
                if (responseBool)
                {
                    RefreshUi();
                }
            }
            catch (System.Exception exc)
            {
                CommonUtility.ReportLog(exc, this.GetType()?.Name);
            }
            this.Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
        }

        /// <summary>
        /// Same flow as setting a default, using RemoveCreditCard; the list is redrawn from
        /// CreditCards only when the removal returns true.
        /// </summary>
        public async void OnSelectionDeleteCardYesClick(CreditCard card)
        {
            this.Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            });

            try
            {
                var responseBool = await creditCardsViewModel.RemoveCreditCard(card);

                if (responseBool)
                {
                    RefreshUi();
                }
            }
            catch (System.Exception exc)
            {
                CommonUtility.ReportLog(exc, this.GetType()?.Name);
            }
            this.Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
        }

        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            // A cancelled payment page is not processed, and a missing or empty TransactionId is
            // also ignored.
            if (resultCode != (int)Result.Canceled)
            {
                // Only request 3000, started by AddCardsButtton_Click, carries a transaction id
                // back to this fragment.
                if (requestCode == 3000)
                {
                    if (resultCode == (int)Result.Ok)
                    {
                        if (data != null)
                        {
                            var TransactionID = data.GetStringExtra("TransactionId");

                            if (!string.IsNullOrEmpty(TransactionID))
                            {
                                ProcessRedirectUrl(TransactionID);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread from OnActivityResult, so it shows the loader directly; a true
        /// transaction status redraws the list from CreditCards, and a false one shows the failure
        /// dialog.
        /// </summary>
        private async void ProcessRedirectUrl(string transactionId)
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);

            var responseBool = await creditCardsViewModel.GetTransactionStatus(transactionId);
            DalvirenProgressIndicator.Instance.StopLoader();
            if (responseBool)
            {
                RefreshUi();
            }
            else
            {
                ShowFailureMessage();
            }
        }

        private void ShowFailureMessage()
        {
            // The dialog is kept in a field so OnFailureOkClik can hide it; each call creates a
            // new dialog and replaces the reference.
            failureDialog = new DalvirenSuccessDialog(this.Activity, (langdashboard.Checkout_outstanding_payment_payment_method), (langdashboard.Payment_method_failed_to_add_card), OnFailureOkClik);
            failureDialog.ShowDialog();
        }

        void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }

        }

        public override void OnStop()
        {
            // Restores the tab bar that ChangeStatusBarColor hid when the screen was created.
            DashboardActivity dashboardActivity = (DashboardActivity)Activity;
            if (dashboardActivity != null)
                dashboardActivity.ShowTabBar();

            base.OnStop();
        }
        /// <summary>
        /// Builds the no-data text as a bold title line followed by a normal-weight message line,
        /// each ending in a newline.
        /// </summary>
        private void SetNodataTextView()
        {
            SpannableStringBuilder stringBuilder = new SpannableStringBuilder();
            var mTitle = new SpannableString(creditCardsViewModel.Language.Payment_method_not_avaiable_title);
            // The span covers the whole title, and ExclusiveExclusive keeps the newline and
            // message appended after it from turning bold.
            mTitle.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, mTitle.Length(), SpanTypes.ExclusiveExclusive);
            stringBuilder.Append(mTitle);
            stringBuilder.Append("\n");
            var message = new SpannableString(creditCardsViewModel.Language.Payment_method_not_avaiable_message);
            message.SetSpan(new StyleSpan(TypefaceStyle.Normal), 0, message.Length(), SpanTypes.ExclusiveExclusive);
            stringBuilder.Append(message);
            stringBuilder.Append("\n");
            NodataTextView.SetText(stringBuilder, TextView.BufferType.Spannable);

        }
    }
}
