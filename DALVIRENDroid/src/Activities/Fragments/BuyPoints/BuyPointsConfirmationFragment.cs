/*
 * Shows the order confirmation screen after a points purchase, filling its labels and values from
 * the shared BuyPointViewModel.Current and its language strings. OnCreateView inflates the layout,
 * then finds the views, fills the data, sets the localized labels and builds the order id, in that
 * order, because each later step uses the view fields found first and the model fetched just
 * before. The download icon checks external storage permissions and requests them if needed; once
 * both are granted it downloads the receipt, writes it to external storage and opens it through a
 * file provider. The OK button and the back arrow both pop the back stack and then ask the IGoBack
 * listener to return to the base screen.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.ViewModels.BuyModule;
using DALVIREN.Droid.CustomRenderers;
using System;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Support.V4.Content;
using Android.Support.Design.Widget;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Droid.Activities.Fragments.BuyPoints
{
    public class BuyPointsConfirmationFragment : Fragment
    {
        /// <summary>
        /// The view fields stay null until InitializeViews runs from OnCreateView, so any method
        /// that touches them before that point would throw a NullReferenceException.
        /// </summary>
        DalvirenCustomTextView PurchaseByLbl = null;
        DalvirenCustomTextView PurchaseByEmailLbl = null;
        DalvirenCustomTextView PurchaseByVal = null;
        DalvirenCustomTextView PurchaseByEmailVal = null;
        DalvirenCustomTextView ReceipientNameLbl = null;
        DalvirenCustomTextView RecipientEmailLbl = null;
        DalvirenCustomTextView ReceipientNameVal = null;
        DalvirenCustomTextView RecipientEmailVal = null;
        DalvirenCustomTextView AmountPaidLbl = null;
        DalvirenCustomTextView AmountPaidVal = null;
        DalvirenCustomTextView LocalcurrencyLbl = null;
        DalvirenCustomTextView LocalCurrencyVal = null;
        DalvirenCustomTextView NoOfPointsLbl = null;
        DalvirenCustomTextView NoOfPointsVal = null;
        DalvirenCustomTextView BonusPointsLbl = null;
        DalvirenCustomTextView BonusPointsVal = null;
        DalvirenCustomTextView ChargesLbl = null;
        DalvirenCustomTextView ChargesVal = null;
        DalvirenCustomTextView PaymentDetailsLbl = null;
        DalvirenCustomTextView YourpurchaseLbl = null;
        DalvirenCustomTextView YourPurchaseInfo = null;
        DalvirenCustomTextView TitleText = null;
        DalvirenCustomTextView OrderTitleLbl = null;
        DalvirenCustomTextView OrderIdValue = null;

        /// <summary>
        /// Read from BuyPointViewModel.Current on every OnCreateView, so the screen shows whichever
        /// purchase the shared model holds at that moment.
        /// </summary>
        private BuyPointViewModel buyPointViewModel;
        private DALVIREN.Core.Models.CopyWrite.LangBuyPoint langBuyPoint;
        DalvirenCustomButton OkButton = null;
        ImageView BackButton = null;
        ImageView DownloadPdfButton = null;
        int ContainerViewId;
        private DalvirenCustomTextView BubbleTextView;
        private IGoBack mListener;
        LinearLayout BaseLinearLayout;
        /// <summary>
        /// Request code for the storage permission request; OnRequestPermissionsResult handles only
        /// results that carry it and passes every other code to the base class.
        /// </summary>
        private static readonly int REQUEST_STORAGE = 5002;
        /// <summary>
        /// The listener is stored once here and only used by OkButton_Click; a null listener is
        /// tolerated there through the null-conditional call.
        /// </summary>
        public BuyPointsConfirmationFragment(IGoBack goBack) {
            mListener = goBack;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself.
            View view = inflater.Inflate(Resource.Layout.fragment_buypoints_confirmation, container, false);


            buyPointViewModel = BuyPointViewModel.Current;
            langBuyPoint = buyPointViewModel.Language;
         
            // InitializeViews must run before the other three calls, since they write into the
            // view fields it assigns.
            InitializeViews(view);
            InitializeData();
            SetCopyrightLanguage();
            SetOrderId();
            return view;
        }

        void ChangeStatusBarColor()
        {
            // Returns early below Lollipop, because Window.SetStatusBarColor only exists from API
            // 21.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                return;
            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            // The status bar takes the bgColorPrimary color, and the light status bar flag makes
            // the system icons dark so they stay visible on it.
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.bgColorPrimary)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }

        public override void OnResume()
        {
            base.OnResume();
            // Running this in OnResume re-applies the status bar styling and hides the tab bar
            // every time the fragment returns to the foreground, not only on first display.
            ChangeStatusBarColor();
            // The host must be a DashboardActivity, because a direct cast throws for any other
            // activity type; the null check only covers a fragment that has no activity.
            var dashboardActivity = (DashboardActivity)Activity;
            if (dashboardActivity != null)
                dashboardActivity.HideTabBar();
        }
        void InitializeViews(View view)
        {
            PurchaseByLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.purchasebyLbl);
            PurchaseByVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.purchasebyVal);
            PurchaseByEmailLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.purchasebyEmailLbl);
            PurchaseByEmailVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.purchasebyEmailVal);
            ReceipientNameLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.recipientNameLbl);
            ReceipientNameVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.recipientNameVal);
            RecipientEmailLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.recipientEmailLbl);
            RecipientEmailVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.recipientEmailVal);
            NoOfPointsLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.noOfPointsLbl);
            NoOfPointsVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.noOfPointsVal);
            BonusPointsLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.bonusPointsLbl);
            BonusPointsVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.bonusPointsVal);
            ChargesLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.chargesLbl);
            ChargesVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.chargesVal);
            AmountPaidLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.amountPaidLbl);
            AmountPaidVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountPaidVal);
            LocalcurrencyLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.localCurrencyLbl);
            LocalCurrencyVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.localCurrencyVal);
            OrderIdValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.orderIdVal);

            OkButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.okBtn);
            PaymentDetailsLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.paymentDetailsLbl);
            YourpurchaseLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.yourpurchaseLbl);
            YourPurchaseInfo = view.FindViewById<DalvirenCustomTextView>(Resource.Id.yourpurchaseInfo);
            TitleText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.buyPointsLbl);
            BackButton = view.FindViewById<ImageView>(Resource.Id.backArrow);
            DownloadPdfButton = view.FindViewById<ImageView>(Resource.Id.downloadPdfBtn);
            OrderTitleLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.orderDetailsLbl);
            BubbleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.bubbleTextView);
            BaseLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.paymentDetailsBaseLayout);

            OkButton.Clickable = true;

            OkButton.Click += OkButton_Click;
            BackButton.Clickable = true;
            // The back arrow shares the OK handler, so both controls pop the back stack and notify
            // the listener in the same way.
            BackButton.Click += OkButton_Click;
            DownloadPdfButton.Clickable = true;
            DownloadPdfButton.Click += DownloadPdfButton_Click;
        }

        void InitializeData()
        {
            // The bubble is hidden by default and only shown further down when the model asks for
            // the registration success message.
            BubbleTextView.Visibility = ViewStates.Gone;
            PurchaseByVal.Text = buyPointViewModel.FullName;
            PurchaseByEmailVal.Text = buyPointViewModel.MemberEmail;
            ReceipientNameVal.Text = buyPointViewModel.RecepientFullName;
            RecipientEmailVal.Text = buyPointViewModel.RecipentEmail;
            NoOfPointsVal.Text = buyPointViewModel.DisplayPoints(buyPointViewModel.SelectedPoints.Points);
            BonusPointsVal.Text = buyPointViewModel.DisplayPoints(buyPointViewModel.SelectedPoints.Bonus);
            // Charges and amount paid are both formatted from SelectedPoints.LocalAmount, so the
            // two rows always show the same figure.
            ChargesVal.Text = buyPointViewModel.DisplayAmoutWithLocalCurrency(buyPointViewModel.SelectedPoints.LocalAmount);
            AmountPaidVal.Text = buyPointViewModel.DisplayAmoutWithLocalCurrency(buyPointViewModel.SelectedPoints.LocalAmount);
            YourPurchaseInfo.Text = buyPointViewModel.GetConfirmationEmailId();
            // When ShowPreferredCurrency is true, the local currency row is emptied rather than
            // hidden. Otherwise it shows SelectedPoints.Amount, formatted by
            // DisplayAmoutWithCurrency, under the preferred currency label.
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

            // For a purchase for oneself, all four recipient views are hidden; for a gift they
            // keep whatever visibility the layout gives them.
            if (!buyPointViewModel.IsGiftToSomeone) {
                ReceipientNameVal.Visibility = ViewStates.Gone;
                RecipientEmailVal.Visibility = ViewStates.Gone;
                ReceipientNameLbl.Visibility = ViewStates.Gone;
                RecipientEmailLbl.Visibility = ViewStates.Gone;
            }
            if (buyPointViewModel.ShowRegisterationSuccessMessage) {
                BubbleTextView.Visibility = ViewStates.Visible;
                // The message's format placeholder takes ReceiptMailId when the receipt goes to
                // another address, and MemberEmail otherwise.
                BubbleTextView.Text = string.Format(buyPointViewModel.Language.Buy_points_confirmation_Registeration_Success_Message, (buyPointViewModel.SendReceiptToAnotherMail ? buyPointViewModel.ReceiptMailId : buyPointViewModel.MemberEmail));
            }
            // For non-member logins, the payment details layout gets new parameters: full width,
            // content height and a left margin of 8. SetMargins works in pixels, so the visual gap
            // changes with screen density.
            if (buyPointViewModel.LoginType != Core.Configurations.LoginType.Member)

            {
                LinearLayout.LayoutParams leftMargins = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
                leftMargins.SetMargins(8, 0, 0, 0);
                BaseLinearLayout.LayoutParameters = leftMargins;
            }

        }

        void SetCopyrightLanguage()
        {
            PurchaseByLbl.Text = langBuyPoint.Buy_points_summary_purchased_by;
            PurchaseByEmailLbl.Text = langBuyPoint.Buy_points_summary_email;
            PaymentDetailsLbl.Text = langBuyPoint.Buy_points_payment_details;
            NoOfPointsLbl.Text = langBuyPoint.Buy_points_summary_no_of_points;
            BonusPointsLbl.Text = langBuyPoint.Buy_points_summary_bonus_points;
            ChargesLbl.Text = langBuyPoint.Buy_points_summary_charges;
            AmountPaidLbl.Text = langBuyPoint.Buy_points_amount_paid;
            OkButton.Text = langBuyPoint.Buy_points_confirmation_ok;
            YourpurchaseLbl.Text = langBuyPoint.Buy_points_confirmation_msg;
            ReceipientNameLbl.Text = langBuyPoint.Buy_points_summary_recipient_name;
            // The recipient email label reuses the same summary email string as the purchaser's
            // email label.
            RecipientEmailLbl.Text = langBuyPoint.Buy_points_summary_email;
            TitleText.Text = langBuyPoint.Buy_points_confirmation_order_confirmation;
            OrderTitleLbl.Text = langBuyPoint.Buy_points_order_details;
        }
        private bool CheckReadPermission()
        {
            // Both permission checks run against the hosting activity, so they must only be called
            // while the fragment is attached.
            if (ContextCompat.CheckSelfPermission(Activity, Android.Manifest.Permission.ReadExternalStorage) != Permission.Granted)
                return false;
            else return true;
        }
        private bool CheckWritePermission()
        {
            if (ContextCompat.CheckSelfPermission(Activity, Android.Manifest.Permission.WriteExternalStorage) != Permission.Granted)
                return false;
            else return true;
        }

        /// <summary>
        /// This is async void, so the try/catch is the only place its errors are handled. Any
        /// failure, including a failed download, is logged and the loader is stopped.
        /// </summary>
        async void GenerateAndOpenPdf()
        {
            try
            {
               

                Activity.RunOnUiThread(() =>
                {
                    // The loader is shown on the UI thread before the download starts, and stopped
                    // right after the receipt bytes arrive, before the file is written and the
                    // viewer is opened.
                    DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                });

                var pdfBytes = await buyPointViewModel.DownloadReceiptAsync();

                Activity.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                });

                // The file name is the current time in yyyyMMdd_HHmmss form, wrapped as
                // PDF_<time>_Receipt.pdf. Two downloads within the same second produce the same
                // name, so the existing file is skipped by CreateNewFile and then overwritten by
                // the output stream.
                string timeStamp = new Java.Text.SimpleDateFormat("yyyyMMdd_HHmmss").Format(new Java.Util.Date());
                string pdfFileName = "PDF_" + timeStamp + "_Receipt.pdf";

                // The receipt is saved at the root of external storage, which is why write and
                // read permission are both required before this method is called.
                Java.IO.File file = new Java.IO.File(Android.OS.Environment.ExternalStorageDirectory + "/" + pdfFileName);
                if (!file.Exists())
                {
                    file.CreateNewFile();
                }

                Java.IO.FileOutputStream fOut = new Java.IO.FileOutputStream(file);
                fOut.Write(pdfBytes);
                fOut.Close();

                // FileProvider turns the file path into a content URI. The authority string must
                // match a provider declared in the app manifest, or GetUriForFile throws and the
                // catch below only logs the error.
                var uri = FileProvider.GetUriForFile(Activity, "com.theascott.dalviren.fileprovider", file);

                Intent intent = new Intent(Intent.ActionView);
                intent.AddFlags(ActivityFlags.NewTask);
                // GrantReadUriPermission lets the receiving PDF viewer read the content URI. If no
                // app can open application/pdf, StartActivity throws and the exception ends up in
                // the catch.
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.SetDataAndType(uri, "application/pdf");
                StartActivity(intent);

            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace, false);
                // Activity is null-checked here because the fragment may have been detached while
                // the download was being awaited.
                Activity?.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                });
            }

        }

        void DownloadPdfButton_Click(object sender, EventArgs e)
        {
            // Both storage permissions must already be granted; if either is missing, the two are
            // requested together and the download continues in OnRequestPermissionsResult.
            if (CheckWritePermission() && CheckReadPermission())
            {
                GenerateAndOpenPdf();
            }
            else
            {
                RequestExternaStoragePermission();
            }
        }

        private void RequestExternaStoragePermission()
        {
            Log.Info("TAG", "Read TSorage permission has NOT been granted. Requesting permission.");

            // The result arrives asynchronously in OnRequestPermissionsResult, tagged with
            // REQUEST_STORAGE.
            RequestPermissions(new string[] { Android.Manifest.Permission.ReadExternalStorage, Android.Manifest.Permission.WriteExternalStorage },
                    REQUEST_STORAGE);

        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
            if (requestCode == REQUEST_STORAGE)
            {
                Log.Info("TAG", "Received response for Camera permission request.");

                // Check that every requested permission has been granted
                if (grantResults.Length > 0 && grantResults.All(result => result == Permission.Granted))
                {
                    Log.Info("TAG", "CAMERA permission has now been granted. Showing preview.");
                    // An empty grantResults array, which Android returns when the request is
                    // interrupted, falls to the denied branch. A grant resumes the download that
                    // the tap first asked for.
                    GenerateAndOpenPdf();
                }
                else
                {
                    // A denial is only logged, with nothing shown to the user; tapping the
                    // download icon again asks for the permissions again.
                    Log.Info("TAG", "CAMERA permission was NOT granted.");

                }

            }
            else
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }


        void OkButton_Click(object sender, EventArgs e)
        {
            // Pops this fragment through the activity's back handling first, and only then asks
            // the listener to go back to the base screen.
            Activity.OnBackPressed();
            mListener?.GoBackBaseScreen();
        }

        void SetOrderId()
        {
            SpannableStringBuilder textLabel = new SpannableStringBuilder();
            // The localized order id label is appended first as plain text, and the id is appended
            // after it with its own styling.
            textLabel.Append(new Android.Text.SpannableString(langBuyPoint.Buy_points_confirmation_order_id));

            // The text size is read as whole pixels from the dynamicPt22 dimension, because
            // AbsoluteSizeSpan expects pixels by default.
            int textSize = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.dynamicPt22);


            // The leading space keeps the id apart from the label. With a label of "Order ID:" and
            // an order id of 123, the text reads "Order ID: 123", and only " 123" is drawn bold at
            // the larger size.
            var spanText = new SpannableString(" " + buyPointViewModel.CurrentOrderId);
            spanText.SetSpan(new AbsoluteSizeSpan(textSize), 0, spanText.Length(), SpanTypes.ExclusiveExclusive);
            spanText.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, spanText.Length(), SpanTypes.InclusiveExclusive);
            textLabel.Append(spanText);
            OrderIdValue.SetText(textLabel, TextView.BufferType.Spannable);


        }

    }

}
