/*
 * Shows the receipt screen after a tier purchase and lets the user save that receipt as a PDF. The
 * constructor takes the view model, the chosen tier and a go-back listener. OnCreateView reads the
 * view model's language strings, finds the views, writes the labels and then fills the values from
 * the user profile and the tier. The OK button and the close icon both leave the screen and then
 * tell the listener. The download icon checks the storage permissions and asks for them if needed,
 * then fetches the receipt bytes, writes them to a timestamped PDF file and opens it in a viewer
 * app.
 */
namespace DALVIREN.Droid.Activities.Fragments.MaintainTier
{
    using Android;
    using Android.App;
    using Android.Content;
    using Android.Content.PM;
    using Android.OS;
    using Android.Runtime;
    using Android.Support.V4.App;
    using Android.Support.V4.Content;
    using Android.Text;
    using Android.Text.Style;
    using Android.Util;
    using Android.Views;
    using Android.Widget;
    using DALVIREN.Core.Helpers;
    using DALVIREN.Core.Models.CopyWrite;
    using DALVIREN.Core.Models.Output;
    using DALVIREN.Core.ViewModels.BuyModule.MaintainUpgradeTier;
    using DALVIREN.Droid.CustomRenderers;
    using Java.IO;
    using Java.Lang;
    using Java.Text;
    using Java.Util;
    using System;
    using File = Java.IO.File;
    using Resource = DALVIREN.Droid.Resource;

    /// <summary>
    /// Keeps no data of its own apart from the references given to the constructor. Everything it
    /// shows comes from the view model and the tier.
    /// </summary>
    public class MaintainTierConfirmationFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Request code that links the permission request in RequestExternaStoragePermission to its
        /// answer in OnRequestPermissionsResult.
        /// </summary>
        private static readonly int REQUEST_STORAGE = 5002;
        private DalvirenCustomTextView PurchaseByLbl;
        private DalvirenCustomTextView PurchaseByEmailLbl;
        private DalvirenCustomTextView PurchaseByVal;
        private DalvirenCustomTextView PurchaseByEmailVal;
        private DalvirenCustomTextView AmountPaidLbl;
        private DalvirenCustomTextView AmountPaidVal;
        private DalvirenCustomTextView LocalcurrencyLbl;
        private DalvirenCustomTextView LocalCurrencyVal;
        private DalvirenCustomTextView AlternativeCurrencyText;
        private DalvirenCustomTextView NoOfPointsLbl;
        private DalvirenCustomTextView NoOfPointsVal;
        private DalvirenCustomTextView BonusPointsLbl;
        private DalvirenCustomTextView BonusPointsVal;
        private DalvirenCustomTextView ChargesLbl;
        private DalvirenCustomTextView ChargesVal;
        private DalvirenCustomTextView PaymentDetailsLbl;
        private DalvirenCustomTextView YourpurchaseLbl;
        private DalvirenCustomTextView YourPurchaseInfo;
        private DalvirenCustomTextView TitleText;
        private DalvirenCustomTextView OrderTitleLbl;
        private DalvirenCustomTextView OrderIdValue;
        private DalvirenCustomButton OkButton;
        private ImageView BackButton;
        private ImageView DownloadPdfButton;
        private IGoBack mListener;
        private MaintainUpgradeTierViewModel maintainUpgradeTierViewModel;
        private TierInfo selectedUpgradeTierInfo;
        private RelativeLayout prefferredLayout;

        /// <summary>
        /// Built as "first last", with a null part replaced by an empty string. So a null first
        /// name gives a leading space, and a null last name gives a trailing space.
        /// </summary>
        public string Name { get; private set; }

        private LangMaintainUpgradeTier langMaintainUpgradeTier;
        /// <summary>
        /// Only stores the references. All view work waits until OnCreateView, when the layout
        /// exists.
        /// </summary>
        public MaintainTierConfirmationFragment(MaintainUpgradeTierViewModel maintainUpgradeTierViewModel, TierInfo upgradeTierInfo, IGoBack goBack)
        {
            this.maintainUpgradeTierViewModel = maintainUpgradeTierViewModel;
            this.selectedUpgradeTierInfo = upgradeTierInfo;
            this.mListener = goBack;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_maintain_tier_confirm, container, false);

            // This must be set before InitializeViews, because SetCopyRightLanguage runs inside it
            // and reads this field.
            langMaintainUpgradeTier = maintainUpgradeTierViewModel.Language;

            InitializeViews(view);

            // Runs after InitializeViews because it writes into the views found there.
            InitializeData();

            return view;
        }

        private void InitializeViews(View view)
        {
            this.PurchaseByLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PurchaseByLbl);
            this.PurchaseByVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PurchaseByVal);
            this.PurchaseByEmailLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PurchaseByEmailLbl);
            this.PurchaseByEmailVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PurchaseByEmailVal);
            NoOfPointsLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NoOfPointsLbl);
            NoOfPointsVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NoOfPointsVal);
            BonusPointsLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BonusPointsLbl);
            BonusPointsVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BonusPointsVal);
            ChargesLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ChargesLbl);
            ChargesVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ChargesVal);
            AmountPaidLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountPaidLbl);
            AmountPaidVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountPaidVal);
            LocalcurrencyLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.LocalcurrencyLbl);
            LocalCurrencyVal = view.FindViewById<DalvirenCustomTextView>(Resource.Id.LocalcurrencyVal);
            OrderIdValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.OrderIdValue);
            prefferredLayout = view.FindViewById<RelativeLayout>(Resource.Id.prefferredLayout);
            AlternativeCurrencyText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AlternativeCurrencyText);
            this.OkButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.OkButton);
            this.PaymentDetailsLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PaymentDetailsLbl);
            this.YourpurchaseLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.YourpurchaseLbl);
            this.YourPurchaseInfo = view.FindViewById<DalvirenCustomTextView>(Resource.Id.YourPurchaseInfo);
            TitleText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleText);
            this.BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            DownloadPdfButton = view.FindViewById<ImageView>(Resource.Id.DownloadPdf);
            OrderTitleLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.OrderTitleLbl);

            // The download icon starts the permission check and PDF flow in
            // DownloadPdfButton_Click.
            this.DownloadPdfButton.Click += DownloadPdfButton_Click;

            BackButton.Clickable = true;
            // The close icon uses the same handler as the OK button, so both ways out act the
            // same.
            this.BackButton.Click += OkButton_Click;
            BackButton.SetImageDrawable(Activity.GetDrawable(Resource.Drawable.close_wht_ic));


            this.OkButton.Click += OkButton_Click;
            SetCopyRightLanguage();
        }

        /// <summary>
        /// Sets only the static label texts. The value texts are set later in InitializeData and
        /// SetOrderId.
        /// </summary>
        private void SetCopyRightLanguage()
        {
            PurchaseByLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Purchased;
            PurchaseByEmailLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Title_Email;
            NoOfPointsLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Title_Points;  
            ChargesLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Title_Charges;
            AmountPaidLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Amount_Paid;
            LocalcurrencyLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Title_Pref_Currency;
            this.OkButton.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Title_Ok;
            PaymentDetailsLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Title_Payment_Details;
            YourpurchaseLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Points_confirmed;
            OrderTitleLbl.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Order_Details;
            TitleText.Text = langMaintainUpgradeTier.Maintain_Upgrade_Tier_Title_Confirmation;
        }

        private void InitializeData()
        {
            // Writes the tier shown here back into the view model, so its SelectedTier matches
            // this screen before any later view-model call such as the receipt download.
            maintainUpgradeTierViewModel.SelectedTier = this.selectedUpgradeTierInfo;
            Name = $"{maintainUpgradeTierViewModel.User.profile.firstName ?? string.Empty} {maintainUpgradeTierViewModel.User.profile.lastName ?? string.Empty}";
            PurchaseByVal.Text = Name;
            PurchaseByEmailVal.Text = maintainUpgradeTierViewModel.User.profile.email;
            NoOfPointsVal.Text = this.selectedUpgradeTierInfo.DisplayPointstoPurchase;
            // Charges and amount paid both show the same DisplayDefaultCurrencyAmount.
            ChargesVal.Text = this.selectedUpgradeTierInfo.DisplayDefaultCurrencyAmount;
            AmountPaidVal.Text = this.selectedUpgradeTierInfo.DisplayDefaultCurrencyAmount;

            // The preferred-currency row and the alternative-currency text are made visible only
            // when this flag is true. Otherwise they keep the visibility set in the layout.
            if (this.selectedUpgradeTierInfo.IsPreferredCurrencyVisible)
            {
                LocalCurrencyVal.Text = selectedUpgradeTierInfo.DisplayAmount;
                prefferredLayout.Visibility = ViewStates.Visible;
                AlternativeCurrencyText.Visibility = ViewStates.Visible;
            }
            // The user's email is passed as the first format argument to the localized
            // confirmation text.
            YourPurchaseInfo.Text = string.Format(maintainUpgradeTierViewModel.Language.Buy_points_confirmation_email_sent, maintainUpgradeTierViewModel.User.profile.email);
            SetOrderId();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // The activity handles the back step first. The listener is optional and is skipped
            // when null.
            Activity.OnBackPressed();
            mListener?.GoBackBaseScreen();
        }
        private void SetOrderId()
        {
            // Builds the localized order-id label, followed by a space and the order id. Only the
            // id part gets the larger size and bold style.
            SpannableStringBuilder myTextSStringBuilder = new SpannableStringBuilder();
            SpannableString spannableString = new SpannableString(langMaintainUpgradeTier.Maintain_Upgrade_Tier_Title_Orderid);

            myTextSStringBuilder.Append(spannableString);

            var fontSizeMid = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.text_mid);
            // The leading space separates the id from the label. Both spans cover index 0 to
            // Length, so the space is styled too.
            SpannableString spanorderId = new SpannableString(" " + maintainUpgradeTierViewModel.CurrentOrderId);
            // The span flags only matter for text inserted at the span edges later. This text is
            // set once, so both flags give the same look.
            spanorderId.SetSpan(new AbsoluteSizeSpan(fontSizeMid), 0, spanorderId.Length(), SpanTypes.InclusiveInclusive);
            spanorderId.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, spanorderId.Length(), SpanTypes.ExclusiveInclusive);
            myTextSStringBuilder.Append(spanorderId);
            OrderIdValue.SetText(myTextSStringBuilder, TextView.BufferType.Spannable);
        }

        async void DownloadPdfButton_Click(object sender, EventArgs e)
        {
            // Both read and write permission must already be granted. If either one is missing,
            // both are requested again.
            if (CheckWritePermission() && CheckReadPermission())
            {
                GenerateAndOpenPdf();
            }
            else
            {
                RequestExternaStoragePermission();
            }
        }
        private bool CheckReadPermission()
        {
            if (ContextCompat.CheckSelfPermission(Activity, Manifest.Permission.ReadExternalStorage) != Permission.Granted)
            {
                return false;
            }
            return true;
        }
        private bool CheckWritePermission()
        {
            if (ContextCompat.CheckSelfPermission(Activity, Manifest.Permission.WriteExternalStorage) != Permission.Granted)
            {
                return false;
            }
            return true;
        }
        private void RequestExternaStoragePermission()
        {
            Log.Info("TAG", "Read TSorage permission has NOT been granted. Requesting permission.");
            // Asks for both permissions in one call. The answer arrives in
            // OnRequestPermissionsResult with REQUEST_STORAGE as its code.
            RequestPermissions(new string[] { Manifest.Permission.ReadExternalStorage, Manifest.Permission.WriteExternalStorage }, REQUEST_STORAGE);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            // Answers to other request codes go on to the base fragment.
            if (requestCode == REQUEST_STORAGE)
            {
                Log.Info("TAG", "Received response for Camera permission request.");
                // Check if all requested permissions have been granted
                if (grantResults.Length > 0 && System.Array.TrueForAll(grantResults, result => result == Permission.Granted))
                {
                    // Storage permission has been granted, show Pdf preview.
                    Log.Info("TAG", "CAMERA permission has now been granted. Showing preview.");
                    // Reached only when the result array is non-empty and every entry is Granted.
                    // A cancelled request gives an empty array and counts as denied.
                    GenerateAndOpenPdf();
                }
                else
                {
                    // On denial the result is only logged. The user sees no message and the
                    // request is not repeated.
                    Log.Info("TAG", "CAMERA permission was NOT granted.");
                }
            }
            else
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }

        private async void GenerateAndOpenPdf()
        {
            try
            {
                // The progress indicator is shown on the UI thread before the network await
                // starts.
                Activity.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                });

                // The receipt comes back as raw bytes, which are written to the file unchanged.
                var result = await maintainUpgradeTierViewModel.DownloadReceiptAsync();

                // The loader is stopped here after a successful download. An exception goes
                // straight to the catch, which stops it there.
                Activity.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                });

                // The timestamp is precise to the second, so two downloads in the same second get
                // the same file name. FileOutputStream then replaces the earlier file's contents.
                string timeStamp = new SimpleDateFormat("yyyyMMdd_HHmmss").Format(new Date());
                string outPdf = "PDF_" + timeStamp + "_Receipt.pdf";
                File dir = new File(Android.OS.Environment.ExternalStorageDirectory + "/" + outPdf);
                // The result of CreateNewFile is not used. FileOutputStream creates the file
                // anyway if it does not exist.
                if (!dir.Exists())
                {
                    bool IsResult = dir.CreateNewFile();
                }

                FileOutputStream fos = new FileOutputStream(dir);
                fos.Write(result);
                fos.Close();
                // A FileProvider content URI is used so another app can open the file. The
                // authority string must match a provider declared in the app manifest, or this
                // call throws.
                var photoURI = FileProvider.GetUriForFile(Activity, "com.example.rewards.fileprovider", dir);
                Intent intentUrl = new Intent(Intent.ActionView);
                intentUrl.AddFlags(ActivityFlags.NewTask);
                // Gives the viewer app read access to the content URI. NewTask is needed for the
                // viewer to start in its own task.
                intentUrl.AddFlags(ActivityFlags.GrantReadUriPermission);
                intentUrl.SetDataAndType(photoURI, "application/pdf");
                // If no app can show application/pdf, StartActivity throws
                // ActivityNotFoundException. The catch below then handles it.
                Activity.StartActivity(intentUrl);
            }
            catch (System.Exception ex)
            {
                // Only the stack trace is logged. The user gets no error message.
                DALVIRENLoger.WriteLine(ex.StackTrace, false);
                // Uses a null-conditional call because the fragment may have been detached from
                // its activity during the await. The loader is stopped here for any failure,
                // including one after the success path already stopped it.
                Activity?.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                });
            }
        }
    }
}
