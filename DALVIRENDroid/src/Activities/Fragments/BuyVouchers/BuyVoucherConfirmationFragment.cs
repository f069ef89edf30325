/*
 * Shows the order confirmation screen after a voucher purchase, filling labels, a list of
 * purchased vouchers and a charges summary from the cart view model given to the constructor.
 * OnCreateView inflates the layout and then, in order, finds the views, fills the data, sets the
 * localized labels and builds the order number text; each later step writes to views that
 * InitializeView found. The back arrow and the OK button both trigger the activity's back press.
 * The PDF icon checks storage read and write permissions: if both are granted it downloads the
 * receipt, saves it and opens it in a viewer; otherwise it requests them, and
 * OnRequestPermissionsResult starts the same download once every permission is granted.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BuyModule.BuyVouchers;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.BuyVouchers
{
    public class BuyVoucherConfirmationFragment : DalvirenBaseFragment, IBuyVoucherCartListener
    {
        private RecyclerView ChargesRecyclerView;
        /// <summary>
        /// Request code passed to RequestPermissions and matched in OnRequestPermissionsResult, so
        /// results for this request are handled here and all others go to the base class.
        /// </summary>
        private static readonly int REQUEST_STORAGE = 5002;
        private RecyclerView SelectedVouchersList;
        private LinearLayoutManager VerticalLayoutManager;
        private LinearLayoutManager SelectedVouchersLayoutManager;
        private int ContainerViewId;

        private DalvirenCustomTextView TitleText;
        private DalvirenCustomTextView PurchaseTitleLabel;
        private DalvirenCustomTextView ConfirmationDescLabel;
        private DalvirenCustomTextView OrderIdLabel;
        private DalvirenCustomTextView SummaryTextLabel;
        private DalvirenCustomTextView EarnedPointsLabel;
        private DalvirenCustomButton ConfirmationButton;
        private DalvirenCustomTextView AmountPaidLabel;
        private DalvirenCustomTextView AmountPaidValue;
        private DalvirenCustomTextView PreferedCurrencyLabel;
        private DalvirenCustomTextView PrefferedCurrencyValue;
        private ImageView BackButton;
        private ImageView DownloadPdfButton;
        BVCartViewModel bVCartViewModel;

        private DalvirenCustomTextView BubbleMessageTextView;
        private DalvirenCustomTextView RegistrationBubbleMessageTextView;
        string registrationMessage;
        private LinearLayout TopLinearLayout;

        /// <summary>
        /// bVCartViewModel must not be null, because InitializeData, SetCopyRightLanguage and
        /// SetOrderId read its members directly.
        /// </summary>
        public BuyVoucherConfirmationFragment(BVCartViewModel bVCartViewModel, int containerViewId, string registrationMessage)
        {
            ContainerViewId = containerViewId;
            this.bVCartViewModel = bVCartViewModel;
            this.registrationMessage = registrationMessage;
        }

        public override void OnCreate(Bundle savedInstanceState) => base.OnCreate(savedInstanceState);

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // attachToRoot is false because the fragment manager adds the returned view to the
            // container itself; attaching it here as well would add it twice.
            View view = inflater.Inflate(Resource.Layout.fragment_buy_voucher_end_page, container, false);
            // InitializeView must run first, since the three calls after it write to fields it
            // assigns and would throw NullReferenceException on unset fields.
            InitializeView(view);
            InitializeData();
            SetCopyRightLanguage();
            SetOrderId();
            return view;
        }

        private void InitializeView(View view)
        {
            TopLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.topLayout);
            RegistrationBubbleMessageTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TextViewBubbleMessage);
            BubbleMessageTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.textViewAccountSuccessMessage);
            SelectedVouchersList = view.FindViewById<RecyclerView>(Resource.Id.SelectedVouchersList);
            // With nested scrolling off, the list hands scroll gestures to an enclosing scrolling
            // parent instead of scrolling on its own; the charges list below is set up the same
            // way.
            SelectedVouchersList.NestedScrollingEnabled = false;
            SelectedVouchersLayoutManager = new LinearLayoutManager(Activity);
            SelectedVouchersList.SetLayoutManager(SelectedVouchersLayoutManager);
            ChargesRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.ChargesRecyclerView);
            VerticalLayoutManager = new LinearLayoutManager(Activity);
            ChargesRecyclerView.NestedScrollingEnabled = false;
            ChargesRecyclerView.SetLayoutManager(VerticalLayoutManager);
            TitleText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleText);
            PurchaseTitleLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PurchaseTitleLabel);
            ConfirmationDescLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ConfirmationDescLabel);
            OrderIdLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.OrderIdLabel);
            SummaryTextLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SummaryTextLabel);
            EarnedPointsLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.EarnedPointsLabel);
            ConfirmationButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.ConfirmationButton);
            AmountPaidLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountPaidLabel);
            AmountPaidValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountPaidValue);
            PreferedCurrencyLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PreferedCurrencyLabel);
            PrefferedCurrencyValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PrefferedCurrencyValue);
            DownloadPdfButton = view.FindViewById<ImageView>(Resource.Id.DownloadPdfButton);
            BackButton = view.FindViewById<ImageView>(Resource.Id.backButton);
            BackButton.SetImageResource(Resource.Drawable.ico_blackArrow);
            BackButton.Clickable = true;
            // The back arrow and the confirmation button both call Activity.OnBackPressed, so they
            // leave this page in the same way.
            BackButton.Click += OkButton_Click;
            ConfirmationButton.Clickable = true;
            ConfirmationButton.Click += ConfirmationButton_Click;
            DownloadPdfButton.Clickable = true;
            DownloadPdfButton.Click += DownloadPdfButton_Click;
            // With LoginType None, all padding is cleared from the top layout. If the view model
            // is null, the comparison is false and the padding stays.
            if (bVCartViewModel?.LoginType == Core.Configurations.LoginType.None)
            {
                TopLinearLayout.SetPadding(0, 0, 0, 0);
            }
        }

        private void ConfirmationButton_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }

        private void InitializeData()
        {
            // The amount due from the cart is what this page shows as the amount paid.
            AmountPaidValue.Text = bVCartViewModel.DisplayAmountDue;
            // This ToString text is only seen on the hidden branch. When ShowPreferredCurrency is
            // false, the else branch replaces it with the formatted
            // DisplayPreferredCurrencyCharges.
            PrefferedCurrencyValue.Text = bVCartViewModel.PreferredCurrencyCharges.ToString();
            // When ShowPreferredCurrency is true, both the value and its label are set to Gone, so
            // they take no space. When it is false, both show localized, formatted text.
            if (bVCartViewModel.ShowPreferredCurrency)
            {
                PrefferedCurrencyValue.Visibility = ViewStates.Gone;
                PreferedCurrencyLabel.Visibility = ViewStates.Gone;
            }
            else
            {
                PrefferedCurrencyValue.Text = bVCartViewModel.DisplayPreferredCurrencyCharges;
                PreferedCurrencyLabel.Text = bVCartViewModel.Language.Buy_points_preferred_currency;
            }


            // This fragment is passed as the adapter's IBuyVoucherCartListener, and the
            // "confirmationpage" tag and true flag go to the adapter unchanged; the listener
            // callbacks at the end of this class do nothing.
            VoucherCartAdapter voucherCartAdapter = new VoucherCartAdapter(bVCartViewModel?.LstCartItems, bVCartViewModel.Language, this, Activity, bVCartViewModel, "confirmationpage", true);
            SelectedVouchersList.SetAdapter(voucherCartAdapter);

            // The earned points label is hidden on every path through this page.
            EarnedPointsLabel.Visibility = ViewStates.Gone;

            // A null charges list is replaced by an empty one, so the charges RecyclerView always
            // gets an adapter and simply shows no rows.
            if (bVCartViewModel.LstChargesSummary != null)
            {
                var summaryAdapter = new VoucherChargesSummaryAdapter(bVCartViewModel.LstChargesSummary, bVCartViewModel.Language);
                ChargesRecyclerView.SetAdapter(summaryAdapter);
            }
            else
            {
                var summaryAdapter = new VoucherChargesSummaryAdapter(new List<VoucherChargesSummary>(), bVCartViewModel.Language);
                ChargesRecyclerView.SetAdapter(summaryAdapter);
            }
            
            // The bubble is shown only when the flag is set and the message has text. In every
            // other case it is Gone, so an empty bubble never takes space.
            if (bVCartViewModel.ShowRegisterationSuccessMessage && !string.IsNullOrEmpty(bVCartViewModel.RegisterSuccessBubbleMessage))
            {
                BubbleMessageTextView.Visibility = ViewStates.Visible;
                BubbleMessageTextView.Text = bVCartViewModel.RegisterSuccessBubbleMessage;
            }
            else
            {
                BubbleMessageTextView.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Fills the fixed localized texts. ConfirmationDescLabel instead gets the text returned by
        /// GetConfirmationEmailId, and PreferedCurrencyLabel receives the same string
        /// InitializeData may already have set.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            TitleText.Text = bVCartViewModel.Language.Buy_vouchers_confirmation;
            PurchaseTitleLabel.Text = bVCartViewModel.Language.Buy_vouchers_order_is_confirmed;
            ConfirmationDescLabel.Text = bVCartViewModel.GetConfirmationEmailId();
            ConfirmationButton.Text = bVCartViewModel.Language.Go_green_ok;
            AmountPaidLabel.Text = bVCartViewModel.Language.Buy_vouchers_amount_paid;
            PreferedCurrencyLabel.Text = bVCartViewModel.Language.Buy_points_preferred_currency;
            SummaryTextLabel.Text = bVCartViewModel.Language.Buy_vouchers_summary_of_charges;
        }

        /// <summary>
        /// Builds the label followed by a space and the order id. Only the id part, including its
        /// leading space, is bold and set to the small_text_extra pixel size. For example, a label
        /// "Order No:" and id 123 give "Order No: 123", where " 123" is styled.
        /// </summary>
        private void SetOrderId()
        {
            var orderLabelBuilder = new SpannableStringBuilder();
            var spannableStringLabel = new SpannableString(bVCartViewModel.Language.Buy_points_transaction_no);
            orderLabelBuilder.Append(spannableStringLabel);
            int textSize = Activity.Resources.GetDimensionPixelSize(Resource.Dimension.small_text_extra);
            var spannableStringValue = new SpannableString(" " + bVCartViewModel.CurrentOrderId);
            // The span flags only matter if text is later inserted at a span's edges. This text is
            // built once, so both spans cover the whole value.
            spannableStringValue.SetSpan(new AbsoluteSizeSpan(textSize), 0, spannableStringValue.Length(), SpanTypes.InclusiveInclusive);
            spannableStringValue.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, spannableStringValue.Length(), SpanTypes.ExclusiveExclusive);
            orderLabelBuilder.Append(spannableStringValue);
            // BufferType.Spannable keeps the size and bold spans on the text the TextView stores.
            OrderIdLabel.SetText(orderLabelBuilder, TextView.BufferType.Spannable);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }

        private void DownloadPdfButton_Click(object sender, EventArgs e)
        {
            // Both permissions must be granted before the download starts. The write check runs
            // first, and the read check is skipped once the write check fails.
            if (CheckWritePermission() && CheckReadPermission()) GenerateAndOpenPdf();
            else RequestExternaStoragePermission();
        }

        private void RequestExternaStoragePermission()
        {
            Log.Info("TAG", "Read TSorage permission has NOT been granted. Requesting permission.");
            // Both storage permissions are requested in one prompt. The answer arrives in
            // OnRequestPermissionsResult under REQUEST_STORAGE.
            RequestPermissions(new string[] {
                                   Manifest.Permission.ReadExternalStorage,
                                   Manifest.Permission.WriteExternalStorage
                               }, REQUEST_STORAGE);
        }

        /// <summary>
        /// Returns true only for Permission.Granted; any other result counts as not granted.
        /// </summary>
        private bool CheckReadPermission()
        {
            // Check if the read external storage permission has been granted
            var readpermission = ContextCompat.CheckSelfPermission(Activity, Manifest.Permission.ReadExternalStorage);
            if (readpermission != Permission.Granted)
            {
                // Permission is not granted
                return false;
            }
            return true;
        }

        private bool CheckWritePermission()
        {
            var writepermission = ContextCompat.CheckSelfPermission(Activity, Manifest.Permission.WriteExternalStorage);
            // Check if the write external storage permission has been granted
            if (writepermission != Permission.Granted)
            {
                // Permission is not granted
                return false;
            }
            return true;
        }

        /// <summary>
        /// Because this is async void, callers cannot observe its exceptions, so the catch block is
        /// the only place failures from the download, file writing or viewer launch are handled.
        /// </summary>
        private async void GenerateAndOpenPdf()
        {
            try
            {
                Activity.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
                });

                // If the download throws, the catch below stops the loader.
                var PdfBytes = await bVCartViewModel.DownloadReceiptAsync();
                Activity.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                });

                // The name follows PDF_yyyyMMdd_HHmmss_Receipt.pdf in local time. Two downloads
                // within the same second get the same path, and the second overwrites the first,
                // because FileOutputStream without append truncates the file.
                var timeStamp = new Android.Icu.Text.SimpleDateFormat("yyyyMMdd_HHmmss").Format(new Java.Util.Date());
                var fileName = "PDF_" + timeStamp + "_Receipt" + ".pdf";
                // The file is written at the root of the external storage directory, which needs
                // the storage permissions checked before this method runs.
                var filePath = Android.OS.Environment.ExternalStorageDirectory + "/" + fileName;
                Java.IO.File file = new Java.IO.File(filePath);
                // CreateNewFile only runs for a missing file; an existing file is reused and
                // truncated when the stream opens.
                if (!file.Exists())
                {
                    file.CreateNewFile();
                }
                Java.IO.FileOutputStream outputStream = new Java.IO.FileOutputStream(file);
                outputStream.Write(PdfBytes);
                outputStream.Close();
                // FileProvider turns the file path into a content URI that another app can read.
                // The authority string must match a provider declared in the app manifest, or
                // GetUriForFile throws.
                Android.Net.Uri pdfUri = Android.Support.V4.Content.FileProvider.GetUriForFile(Activity, "com.theascott.dalviren.fileprovider", file);
                Intent intent = new Intent(Intent.ActionView);
                // NewTask starts the viewer as its own task. GrantReadUriPermission lets the
                // receiving app read the content URI.
                intent.AddFlags(ActivityFlags.NewTask);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                intent.SetDataAndType(pdfUri, "application/pdf");
                // If no installed app handles application/pdf, StartActivity throws
                // ActivityNotFoundException, which the catch below logs.
                Activity.StartActivity(intent);
            }
            catch (Exception ex)
            {
                // Activity may be null if the fragment was detached during the await, hence the
                // null-conditional call. The loader is stopped and the stack trace logged; the
                // user gets no message.
                Activity?.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                });
                Core.Helpers.DALVIRENLoger.WriteLine(ex.StackTrace, false);
            }           
        }

        /// <summary>
        /// An empty grantResults array, which Android delivers when the prompt is cancelled, counts
        /// as a denial. So does any single permission left ungranted.
        /// </summary>
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
            if (requestCode == REQUEST_STORAGE)
            {
                // Received permission result for external storage permission.
                Log.Info("TAG", "Received response for Camera permission request.");

                // Check if all requested permissions have been granted
                if ((grantResults.Length > 0) && Array.TrueForAll(grantResults, result => result == Permission.Granted))
                {
                    Log.Info("TAG", "CAMERA permission has now been granted. Showing preview.");
                    GenerateAndOpenPdf();
                }
                else
                {
                    Log.Info("TAG", "CAMERA permission was NOT granted.");
                }
            }
            else
            {
                base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
        }

        public void CartEditDeleteButtonClick(InCartVocuher voucherPurchaseOption, int position)
        {
            //Not implemented intentionally
        }

        public void UpdateCalculations()
        {
            //Not implemented intentionally
        }

        public void RemoveCurrentSelectedVoucher(int selectedposition)
        {
            //Not implemented intentionally
        }
    }
}
