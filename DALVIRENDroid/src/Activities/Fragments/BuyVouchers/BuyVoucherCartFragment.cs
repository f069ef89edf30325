/*
 * Runs the voucher cart screen. It lists the cart items and a summary of charges, collects
 * billing, registration and contact details, lets the user choose a saved card or another payment
 * option, and starts payment. OnCreateView builds the BVCartViewModel and finds the views, then
 * starts CallCreditCardData, which loads configuration and saved cards before filling the screen
 * and attaching most listeners. Each input writes its value into the view model and then
 * recomputes whether the payment button is enabled. Payment continues on a web page opened with
 * request code 3000; the returned transaction id is checked, and on success the confirmation
 * fragment is added to the same container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using Android.Gms.Common;
using DALVIREN.Droid.Activities.Fragments;
using DALVIREN.Droid.Activities.Fragments.BuyPoints;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Services;
using DALVIREN.Core.ViewModels.BuyModule.BuyVouchers;
using DALVIREN.Core.Configurations;
using Java.Lang;
using Xamarin.Essentials;
using Microsoft.AppCenter.Crashes;
using Android.Support.V4.Widget;
using Plugin.CurrentActivity;
using DALVIREN.Droid.AndroidHelpers;

namespace DALVIREN.Droid.Activities.Fragments.BuyVouchers
{
    /// <summary>
    /// Serves as the cart view model's interaction target, the listener for cart rows and dialogs,
    /// and the single text watcher for every edit field. Because one watcher serves all fields,
    /// OnTextChanged works out which field changed by checking which one has focus.
    /// </summary>
    public class BuyVoucherCartFragment : DalvirenBaseFragment, ICartViewModelInteraction, IBuyVoucherCartListener, IBuyVoucherCartEditDeleteDialog, ITextWatcher
    {
        private RecyclerView SelectedVouchersList, VoucherChargesList, CardsListView;
        private LinearLayoutManager PaymentVerticalLManager, VerticalLayoutManager, SelectedVouchersLayoutManager;
        private DalvirenCustomButton MakePaymentButton;
        /// <summary>
        /// Created in OnCreateView with this fragment passed in. It holds the form values, cart
        /// lists, card list, login type and validity flags that every handler here reads and
        /// writes, and IsFormValid reads those flags rather than the views.
        /// </summary>
        private BVCartViewModel bVCartViewModel;
        private LocalStorageUtility localStorage;
        private DalvirenCustomTextView TitleText, SummaryTextLabel, AmountPaidLabel, AmountPaidValue, PreferedCurrencyLabel,
            PrefferedCurrencyValue, AlternativeText, BiilingLabel, ConfirmationLabel, SavedCardLbl, SendReceiptEmailText,
            PaymentMethodLbl, PymentMethodInfoLbl, OtherLbl, MorePaymentLbl, FirstNameLabel, LastNameLabel, EmailLabel,
            MobileNumberTextView, MobileExistErrortv, ContactNumberText, ReferalTextView;
        private DalvirenCustomEditText BillingFirstName, BillingLastName, BillingEmailIdMember, SendReceiptEmail, MobileNumberEditText,
            PasswordEditText, ReenterPasswordEditText, ReferelEditText;
        private RelativeLayout AgreeConsentLayout, MorePaymentRelativeLayout;
        private DalvirenCustomTextView MorePaymentOptionTextView, GalrerelMailingTextView;
        private ImageView MorePaymentOptionTickView;
        private DalvirenCustomTextView EmailReceiptWrongFormat, 
            BubbleMessage, RegistrationBubbleMessage, LblJoinGalrerel;
        private CheckBox GalrerelMailingCheckbox, TermsCheckBoxBilling, AgrrementChk;

        /// <summary>
        /// Id of the container holding this fragment. The edit, confirmation and fragment-removal
        /// paths all add or look up fragments in this same container.
        /// </summary>
        int ContainerViewId;
        private DalvirenCustomTextView Salutationtv, MemberEmailWrongText, ViewTermsConditions,
            CountryTextView, Countrytv, SingaporeCustomTextView, Passwordtv, ReenterPasstv, PasswordValidationtextView,
            PasswordMismatchErrortv, BillingNameAssistTextView, NonLoggeedInPaymentText;
        private Spinner SalutationDropDown;
        private LinearLayout RegisterFormLinearLayout, MobileNumberLayout;
        private RadioButton YesRadioButton, NoRadioButton;
        private DalvirenCustomTextView ViewTermsConditionsLabel, ReferralCodeErrorLabel,GalrerelTermsTextViewLabel;
        private RadioGroup YesNoRadioGroup;
        private VoucherCartAdapter voucherCartAdapter;
        private VoucherChargesSummaryAdapter itemlistadpter;
        private LinearLayout NonLoggedPaymentLayout,LoggedInPaymentLayout;
        private LinearLayout NodataLayout;
        private DalvirenCustomTextView NodataTextView;
        private NestedScrollView NestedScrollView;
        /// <summary>
        /// Told to refresh the cart icon on stop and after payment, and told which voucher category
        /// was picked for similar vouchers. Every call uses ?. so a null listener is skipped.
        /// </summary>
        private IUdapteCartIconData mListener;
        private DalvirenCustomTextView UserCORTV, UserCORValueTV, UserContactNoTitleTV, UserMobileCodeTV,UserContactNoExistTV;
        private LinearLayout CORContactNoLL,UserContactNoLL;
        private DalvirenCustomEditText UserContactNoET;
        /// <summary>
        /// Set only when a member's profile had neither a first nor a last name, so the name fields
        /// were left editable. OnStop reads it to make the BookFragment reload its text.
        /// </summary>
        private bool UpdateWelcomeScreenFirstName;
        /// <summary>
        /// Loaded from local storage only for member logins. The payment path compares it with the
        /// edited names, country and number to decide whether to update the member profile.
        /// </summary>
        private UserProfile userProfile;
        private LinearLayout TopLinearLayout;
        /// <summary>
        /// Holds dial code, '|', then number, and is written by IsContactNoExistsLoggedUser. It
        /// stays null until that check has run, and the payment path compares it with the stored
        /// profile number.
        /// </summary>
        public string Loggedinusermobilenumber;
         /// <summary>
         /// Result of the last MakePaymentAsync call. Item1 is a registration message that is shown
         /// in the bubble and handed to the confirmation screen. Item2 is a payment page URL; when
         /// it is non-empty, that page is opened.
         /// </summary>
         private Tuple<string, string> MakePaymentTuple;
        private BuyVoucherCartEditDeleteDialog buyVoucherCartEditDeleteDialog;
        private RemoveVoucherFromCartDialog removeVoucherDialog;
        private DalvirenSuccessDialog failureDialog;
        /// <summary>
        /// Only stores the container id and the listener. The views and the view model are created
        /// later, in OnCreateView.
        /// </summary>
        public BuyVoucherCartFragment(int containerViewId, IUdapteCartIconData listner)
        {
            ContainerViewId = containerViewId;
            mListener = listner;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The view model has to exist before InitializeView, because that method reads LoginType
        /// to drop the top padding for guests. CallCreditCardData is not awaited, so the view is
        /// returned at once and the rest of the set-up runs once the saved cards have arrived.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with attachToRoot false, because the fragment manager attaches the returned
            // view to the container itself.
            View view = inflater.Inflate(Resource.Layout.buy_voucher_cart_layout, container, false);
            localStorage = LocalStorageUtility.GetInstance();
            bVCartViewModel = new BVCartViewModel(this);
            InitializeView(view);
            // When this call finishes it runs InitializeData and InitializeListeners. Until then
            // the screen shows the bare layout, with only the handlers attached in InitializeView
            // active.
            CallCreditCardData();
            return view;
        }
        /// <summary>
        /// Only looks up views and attaches the payment-button, receipt-email, billing-checkbox and
        /// more-payment handlers. The remaining listeners wait for InitializeListeners, which runs
        /// after the view model has its data.
        /// </summary>
        private void InitializeView(View view)
        {
            TopLinearLayout=view.FindViewById<LinearLayout>(Resource.Id.TopLinearLayout);
            ViewTermsConditions = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ViewTermsConditions);

            BillingFirstName = view.FindViewById<DalvirenCustomEditText>(Resource.Id.BillingFirstName);
            BillingLastName = view.FindViewById<DalvirenCustomEditText>(Resource.Id.BillingLastName);
            BillingEmailIdMember = view.FindViewById<DalvirenCustomEditText>(Resource.Id.BillingEmailIdMember);

            LblJoinGalrerel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.LblJoinGalrerel);
            BubbleMessage = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BubbleMessage);
            TitleText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleText);
            CardsListView = view.FindViewById<RecyclerView>(Resource.Id.CardsListView);
            SelectedVouchersList = view.FindViewById<RecyclerView>(Resource.Id.SelectedVouchersList);
            VoucherChargesList = view.FindViewById<RecyclerView>(Resource.Id.VoucherChargesList);
            MakePaymentButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.MakePaymentButton);
            MakePaymentButton.Click += MakePaymentButton_Click;

            SummaryTextLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SummaryTextLabel);
            AmountPaidLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountPaidLabel);
            AmountPaidValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountPaidValue);
            PreferedCurrencyLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PreferedCurrencyLabel);
            PrefferedCurrencyValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PrefferedCurrencyValue);
            AlternativeText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AlternativeText);

            BiilingLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BiilingLabel);
            ConfirmationLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ConfirmationLabel);

            FirstNameLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.FirstNameLabel);
            LastNameLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.LastNameLabel);
            EmailLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.EmailLabel);

            PaymentMethodLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PaymentMethodLbl);
            PymentMethodInfoLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PymentMethodInfoLbl);
            SavedCardLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SavedCardLbl);

            OtherLbl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.OtherLbl);
            NodataLayout = view.FindViewById<LinearLayout>(Resource.Id.NodataLayout);
            NodataTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NodataTextView);
            MorePaymentRelativeLayout = view.FindViewById<RelativeLayout>(Resource.Id.MorePaymentRelativeLayout);
            ViewTermsConditionsLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ViewTermsConditionsLabel);

            NestedScrollView = view.FindViewById<NestedScrollView>(Resource.Id.NestedScrollView);
            ReferralCodeErrorLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ReferralCodeErrorLabel);

            EmailReceiptWrongFormat = view.FindViewById<DalvirenCustomTextView>(Resource.Id.EmailReceiptWrongFormat);

            SendReceiptEmail = view.FindViewById<DalvirenCustomEditText>(Resource.Id.SendReceiptEmail);
            // This fragment is the watcher for the field. Its typing is handled in OnTextChanged
            // under the SendReceiptEmail focus branch.
            SendReceiptEmail.AddTextChangedListener(this);
            SendReceiptEmailText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SendReceiptEmailText);

            TermsCheckBoxBilling = view.FindViewById<CheckBox>(Resource.Id.TermsCheckBoxBilling);
            TermsCheckBoxBilling.CheckedChange += TermsCheckBoxBilling_CheckedChange;

            // Made clickable so the toggle works and so InitializePaymentData can fire it with
            // PerformClick. That method later sets Clickable to false to lock the choice, and the
            // flag also records that the forced click already set the card adapter.
            MorePaymentRelativeLayout.Clickable = true;
            MorePaymentRelativeLayout.Click += MorePaymentRelativeLayout_Click;

            MorePaymentOptionTickView = view.FindViewById<ImageView>(Resource.Id.MorePaymentOptionTickView);
            MorePaymentOptionTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MorePaymentOptionTextView);

            AgrrementChk = view.FindViewById<CheckBox>(Resource.Id.AgrrementChk);
            GalrerelTermsTextViewLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.GalrerelTermsTextViewLabel);

            RegisterFormLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.RegisterFormLinearLayout);

            MemberEmailWrongText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MemberEmailWrongText);
            MobileNumberEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.MobileNumberEditText);
            CountryTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CountryTextView);
            PasswordEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.PasswordEditText);
            ReenterPasswordEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.ReenterPasswordEditText);
            MobileNumberTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MobileNumberTextView);
            MobileExistErrortv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MobileExistErrortv);
            MobileNumberLayout = view.FindViewById<LinearLayout>(Resource.Id.MobileNumberLayout);

            ContactNumberText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ContactNumberText);
            Countrytv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Countrytv);
            SingaporeCustomTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SingaporeCustomTextView);
            YesRadioButton = view.FindViewById<RadioButton>(Resource.Id.YesRadioButton);
            NoRadioButton = view.FindViewById<RadioButton>(Resource.Id.NoRadioButton);
            YesNoRadioGroup = view.FindViewById<RadioGroup>(Resource.Id.YesNoRadioGroup);

            Passwordtv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Passwordtv);
            ReenterPasstv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ReenterPasstv);
            PasswordValidationtextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PasswordValidationtextView);
            PasswordMismatchErrortv = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PasswordMismatchErrortv);
            AgreeConsentLayout = view.FindViewById<RelativeLayout>(Resource.Id.AgreeConsentLayout);
            GalrerelMailingCheckbox = view.FindViewById<CheckBox>(Resource.Id.GalrerelMailingCheckbox);
            GalrerelMailingTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.GalrerelMailingTextView);
            BillingNameAssistTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BillingNameAssistTextView);
            NonLoggedPaymentLayout = view.FindViewById<LinearLayout>(Resource.Id.NonLoggedPaymentLayout);
            LoggedInPaymentLayout = view.FindViewById<LinearLayout>(Resource.Id.LoggedInPaymentLayout);
            NonLoggeedInPaymentText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NonLoggeedInPaymentText);
            RegistrationBubbleMessage = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RegistrationBubbleMessage);
            ReferalTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ReferalTextView);
            ReferelEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.ReferelEditText);
            // Guests get no padding on the top layout. For every other login type the layout's own
            // padding stays.
            if (bVCartViewModel?.LoginType == LoginType.GuestLogin)
            {
                TopLinearLayout.SetPadding(0, 0, 0, 0);
            }
            UserCORTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.UserCORTV);
            UserCORValueTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.UserCORValueTV);
            UserContactNoTitleTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.UserContactNoTitleTV);
            CORContactNoLL = view.FindViewById<LinearLayout>(Resource.Id.CORContactNoLL);
            UserMobileCodeTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.UserMobileCodeTV);
            UserContactNoET = view.FindViewById<DalvirenCustomEditText>(Resource.Id.UserContactNoET);
            UserContactNoExistTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.UserContactNoExistTV);
            UserContactNoLL = view.FindViewById<LinearLayout>(Resource.Id.UserContactNoLL);
        }
        
        /// <summary>
        /// Runs only after the configuration and saved cards have loaded, so these handlers never
        /// act on a view model without that data. The billing names, billing email, receipt email,
        /// mobile number, passwords, referral code and member contact number all share this
        /// fragment as their text watcher.
        /// </summary>
        private void InitializeListeners()
        {
            ViewTermsConditions.Clickable = true;
            ViewTermsConditions.Click += ViewTermsConditions_Click;

            TermsCheckBoxBilling.CheckedChange += TermsCheckBoxBilling_CheckedChange;
            // Both checkboxes copy their state into the view model before the form is rechecked,
            // because IsFormValid reads the view model flags and not the views.
            GalrerelMailingCheckbox.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs e)
            {
                bVCartViewModel.ILikeToJoinMailTnC = GalrerelMailingCheckbox.Checked;
                EnableMakePaymentButton(bVCartViewModel.IsFormValid());
            };
            AgrrementChk.CheckedChange += delegate (object sender, CompoundButton.CheckedChangeEventArgs e)
            {
                bVCartViewModel.IHaveReadAndAgreeTnC = AgrrementChk.Checked;
                EnableMakePaymentButton(bVCartViewModel.IsFormValid());
            };
            BillingFirstName.AddTextChangedListener(this);
            BillingLastName.AddTextChangedListener(this);
            BillingEmailIdMember.AddTextChangedListener(this);

            BillingFirstName.Focusable = true;
            BillingLastName.Focusable = true;
            BillingEmailIdMember.Focusable = true;
            SendReceiptEmail.AddTextChangedListener(this);
            MobileNumberEditText.AddTextChangedListener(this);

            CountryTextView.Clickable = true;
            // Guest fields open the picker with 'Country' or 'CountryCode'. The type comes back in
            // the result, so OnActivityResult knows whether to fill the country or the dial-code
            // view.
            CountryTextView.Click += (a, c) =>
            {
                OpenCountryListActivity("Country", CountryTextView.Text);
            };

            MobileNumberTextView.Clickable = true;
            MobileNumberTextView.Click += (a, c) =>
            {
                OpenCountryListActivity("CountryCode", MobileNumberTextView.Text);
            };
            YesNoRadioGroup.CheckedChange += YesNoRadioGroup_CheckedChange;

            PasswordEditText.AddTextChangedListener(this);
            ReenterPasswordEditText.AddTextChangedListener(this);
            // The guest mobile number is checked against existing accounts only when the field
            // loses focus and has text in it. Typing alone does not start the lookup.
            MobileNumberEditText.FocusChange += CheckContactNumberValidation;
            ReferelEditText.AddTextChangedListener(this);
            ReferralCodeErrorLabel.Text = bVCartViewModel.Language.Buy_vouchers_referral_code_is_not_valid;
            UserContactNoET.AddTextChangedListener(this);
            // For members the existence check runs on focus loss. AfterTextChanged also runs it on
            // each edit while the field has focus and both the code and the number are filled.
            UserContactNoET.FocusChange += CheckLoggedInUserContactNoValidation;
        }
        /// <summary>
        /// Called once, after the async load. It sets up the three lists, shows the guest or member
        /// payment layout, fills member data, builds the payment list, loads the cart and the
        /// localised text, and finally evaluates the button. InitializeLoginUserData runs before
        /// the last EnableMakePaymentButton, so the names and email are already in the view model
        /// when the form is checked.
        /// </summary>
        private void InitializeData()
        {
            // Nested scrolling is turned off, so these lists move with the outer NestedScrollView
            // instead of scrolling on their own.
            SelectedVouchersList.NestedScrollingEnabled = false;
            VoucherChargesList.NestedScrollingEnabled = false;
             // Each RecyclerView gets its own LinearLayoutManager, because a layout manager can
             // belong to only one RecyclerView at a time.
             SelectedVouchersLayoutManager = new LinearLayoutManager(Activity);
            VerticalLayoutManager = new LinearLayoutManager(Activity);
            PaymentVerticalLManager = new LinearLayoutManager(Activity);
            SelectedVouchersList.SetLayoutManager(SelectedVouchersLayoutManager);
            VoucherChargesList.SetLayoutManager(VerticalLayoutManager);
            CardsListView.SetLayoutManager(PaymentVerticalLManager);

            // When ShowPreferredCurrency is true, the preferred-currency value, its label and the
            // alternative text are hidden. Otherwise the value and the label are filled from the
            // view model.
            if (bVCartViewModel.ShowPreferredCurrency)
            {
                PrefferedCurrencyValue.Visibility = ViewStates.Gone;
                PreferedCurrencyLabel.Visibility = ViewStates.Gone;
                AlternativeText.Visibility = ViewStates.Gone;
            }
            else
            {
                PrefferedCurrencyValue.Text = bVCartViewModel.DisplayPreferredCurrencyCharges;
                PreferedCurrencyLabel.Text = this.bVCartViewModel.Language.Buy_points_preferred_currency;
            }

                if (bVCartViewModel.LoginType == LoginType.GuestLogin)
                {
                NonLoggedPaymentLayout.Visibility = ViewStates.Visible;
                    LoggedInPaymentLayout.Visibility = ViewStates.Gone;
                }
                else
                {
                     NonLoggedPaymentLayout.Visibility = ViewStates.Gone;
                     LoggedInPaymentLayout.Visibility = ViewStates.Visible;
                }


                if (bVCartViewModel.LoginType == LoginType.MemberLogin)
                {
                    // The profile is read here only for members. InitializeLoginUserData and the
                    // payment path both depend on userProfile being set at this point.
                    this.userProfile = this.localStorage.GetuserProfile();
                    InitializeLoginUserData();
                }
                else
                {
                    InitializeGuestUserData();
                }

                InitializePaymentData();

                // ReloadData chooses between the empty-cart view and the lists. It runs again
                // whenever the view model calls ReloadUI or a refresh succeeds.
                ReloadData();

                SetCopyRightLanguage();

                SetConsentLayoutVisibility();

                EnableMakePaymentButton(bVCartViewModel.IsFormValid());


        }
        private void InitializeGuestUserData()
        {
        }

        /// <summary>
        /// The configuration is awaited first and the saved cards second, and both finish before
        /// InitializeData and InitializeListeners run. The progress indicator is shown and stopped
        /// through RunOnUiThread around the two loads.
        /// </summary>
        private async System.Threading.Tasks.Task CallCreditCardData()
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            await bVCartViewModel.GetGlobalPropertyConfigurations();
            
            await bVCartViewModel.GetCreditCardsAsync();
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
         
            InitializeData();
            InitializeListeners();
        }
        /// <summary>
        /// Any exception in the payment flow is logged, the loader is stopped and the generic error
        /// dialog is shown.
        /// </summary>
        private async void MakePaymentButton_Click(object sender, EventArgs e)
        {
            // An exception from the payment call, the profile update or the UI steps lands in the
            // catch, which logs it, stops the loader and shows the failure dialog.
            try
            {
                // Hides any bubble left over from an earlier attempt before the new one starts.
                BubbleMessage.Visibility = ViewStates.Gone;
                Activity.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                });

                MakePaymentTuple = await bVCartViewModel.MakePaymentAsync();
                // Only members can have their profile updated here. Guests go straight on to the
                // UI step.
                if (this.bVCartViewModel?.LoginType == LoginType.MemberLogin)
                {
                    // The profile is updated when the first name, last name or country differs
                    // from the stored profile, or when the country is "CN" and the checked number
                    // differs from the stored one. && binds tighter than ||, so the number
                    // comparison counts only with "CN". Example: the names are unchanged and the
                    // country has changed, so UpdateMemberProfile runs.
                    if (!string.Equals(this.userProfile.firstName, this.bVCartViewModel.Firstname) || !string.Equals(this.userProfile.lastName, this.bVCartViewModel.Lastname) || !string.Equals(this.userProfile.countryOfResidence, this.bVCartViewModel.CountryCode) || this.bVCartViewModel.CountryCode.Equals("CN") && !string.Equals(this.userProfile.mobileNumber, Loggedinusermobilenumber))
                    {
                        // When the numbers differ, "CN" sends the number typed in the contact
                        // field. Any other country resends the stored number: empty when there is
                        // none, otherwise the part after the separator.
                        if (!string.Equals(this.userProfile.mobileNumber, Loggedinusermobilenumber))
                        {
                            if (this.bVCartViewModel.CountryCode.Equals("CN"))
                            {
                                this.bVCartViewModel.ContactNumber = UserContactNoET.Text;
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(this.userProfile?.mobileNumber))
                                {
                                    this.bVCartViewModel.ContactNumber = string.Empty;
                                }
                                else
                                {
                                    // The stored number is split on '|' when it contains one,
                                    // otherwise on a space. For example, 'CODE|NUM' or 'CODE NUM'
                                    // both give 'NUM'.
                                    var parts = this.userProfile?.mobileNumber.Contains("|") == true ? this.userProfile?.mobileNumber.Split('|') : this.userProfile?.mobileNumber.Split(' ');
                                    this.bVCartViewModel.ContactNumber = parts[1];
                                }
                            }
                        }
                        // Runs after the payment call and uses the names, country and contact
                        // number already held in the view model.
                        this.bVCartViewModel.UpdateMemberProfile();
                    }
                }

                // The loader is stopped before the result is handled, including when a payment
                // page is about to open.
                Activity.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                });

                Activity.RunOnUiThread(() =>
                {
                    UpdateUIForRegistration(MakePaymentTuple?.Item1);

                    // A non-empty Item2 means payment continues in RWDActivity with that page
                    // loaded. The bubble and cart checks below are then skipped, and the outcome
                    // arrives later in OnActivityResult.
                    if (!string.IsNullOrEmpty(MakePaymentTuple?.Item2))
                    {
                        Intent intent = new Intent(Activity, typeof(RWDActivity));
                        intent.PutExtra("LoadUrl", MakePaymentTuple?.Item2);
                        intent.PutExtra("ActionBarLabel", "Payment");
                        // Request code 3000 pairs with the OnActivityResult branch that reads
                        // TransactionId and checks the transaction status.
                        StartActivityForResult(intent, 3000);
                        return;
                    }

                    // With no payment page, the cart items are scanned for error codes. The bubble
                    // is then shown either way: it carries the unavailable-vouchers text when an
                    // error exists, and otherwise whatever text it last held.
                    bool success = CheckForError();
                    BubbleMessage.Visibility = ViewStates.Visible;
                    if (!success)
                    {
                        this.BubbleMessage.Text = this.bVCartViewModel.Language.Buy_voucher_one_or_more_vouchers_no_longer_available;
                        // Passing false turns the button off until another input re-evaluates it.
                        EnableMakePaymentButton(success);
                    }
                });
            }
            catch (System.Exception ex)
            {
                // Only the stack trace is written to the log; the exception message is not.
                DALVIRENLoger.WriteLine(ex.StackTrace);
                // Activity can be null once the fragment has been detached during the await, so ?.
                // skips the UI work in that case.
                Activity?.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                    ShowFailureDialog();
                });
            }
        }

        /// <summary>
        /// Acts only when the view model's ShowRegisterationSuccessMessage is set. A non-empty
        /// message is then shown in the registration bubble and an empty or null one hides it. When
        /// the flag is off, the bubble is left as it was.
        /// </summary>
        private void UpdateUIForRegistration(string registrationtextMessage)
        {
            if (bVCartViewModel.ShowRegisterationSuccessMessage)
            {
                if (!string.IsNullOrEmpty(registrationtextMessage))
                {
                    RegistrationBubbleMessage.Visibility = ViewStates.Visible;
                    RegistrationBubbleMessage.Text = registrationtextMessage;
                }
                else
                {
                    RegistrationBubbleMessage.Visibility = ViewStates.Gone;
                }
            }
        }

        /// <summary>
        /// Rebuilds both adapters from the view model lists on every call instead of updating the
        /// existing ones. Count &lt;= 0 is true only for an empty list; a null list makes the
        /// lifted comparison false, so a null list takes the else branch.
        /// </summary>
        private void ReloadData()
        {
            if (bVCartViewModel?.LstCartItems?.Count <= 0)
            {
                NodataLayout.Visibility = ViewStates.Visible;
                NestedScrollView.Visibility = ViewStates.Gone;
                SetNodataTextView();
            }
            else
            {
                NodataLayout.Visibility = ViewStates.Gone;
                NestedScrollView.Visibility = ViewStates.Visible;
                // This fragment is passed in as the adapter's callback target, together with the
                // language, the view model and the 'cartpage' tag.
                voucherCartAdapter = new VoucherCartAdapter(bVCartViewModel?.LstCartItems, bVCartViewModel?.Language, this, Activity, bVCartViewModel, "cartpage");
                SelectedVouchersList.SetAdapter(voucherCartAdapter);

                // A null charges summary is replaced with an empty list, so the summary list shows
                // no rows.
                if (bVCartViewModel?.LstChargesSummary != null)
                {
                    itemlistadpter = new VoucherChargesSummaryAdapter(bVCartViewModel.LstChargesSummary, bVCartViewModel?.Language);
                    VoucherChargesList.SetAdapter(itemlistadpter);
                }
                else
                {
                    itemlistadpter = new VoucherChargesSummaryAdapter(new List<VoucherChargesSummary>(), bVCartViewModel?.Language);

                    VoucherChargesList.SetAdapter(itemlistadpter);
                }
            }
            BubbleMessage.Visibility = ViewStates.Gone;

            // The amounts are refreshed in both branches, so even the empty-cart view updates the
            // view model's current totals.
            AmountPaidValue.Text = bVCartViewModel?.DisplayAmountDue;
            PrefferedCurrencyValue.Text = bVCartViewModel?.DisplayPreferredCurrencyCharges;
            // The view model is dereferenced here without ?., so this method needs it to exist.
            EnableMakePaymentButton(bVCartViewModel.IsFormValid());
        }

        /// <summary>
        /// IsEUResident follows the Yes button alone; choosing No makes it false.
        /// </summary>
        private void YesNoRadioGroup_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
        {
            bVCartViewModel.IsEUResident = YesRadioButton.Checked;
            EnableMakePaymentButton(bVCartViewModel.IsFormValid());
        }

        /// <summary>
        /// Toggles the other-payment choice. The flag, the tick icon and the border drawable change
        /// together, and then the card list is rebuilt so its adapter sees the new flag.
        /// </summary>
        private void MorePaymentRelativeLayout_Click(object sender, EventArgs e)
        {
            if (bVCartViewModel.OtherPaymentOption)
            {
                bVCartViewModel.OtherPaymentOption = false;
                MorePaymentOptionTickView.Visibility = ViewStates.Gone;
                MorePaymentRelativeLayout.Background = Activity.GetDrawable(Resource.Drawable.login_fields);
                RefreshPaymentAdapter();
            }
            else
            {
                MorePaymentOptionTickView.Visibility = ViewStates.Visible;
                bVCartViewModel.OtherPaymentOption = true;
                MorePaymentRelativeLayout.Background = Activity.GetDrawable(Resource.Drawable.box_border_green_field);
                RefreshPaymentAdapter();
            }
        }

        /// <summary>
        /// Has three outcomes. No saved cards hides the card list and its labels and forces other
        /// payment on. Cards with none enabled also force other payment on through the toggle and
        /// lock it. Otherwise the saved-card adapter is attached and the toggle stays usable.
        /// </summary>
        private void InitializePaymentData()
        {
            // A null card list is replaced with an empty one, so the count check below covers both
            // null and empty.
            var buyPointsAdapter = new BuyPointsPaymentAdapter(Activity, bVCartViewModel.LstCreditCards == null ? new List<CreditCard>() : bVCartViewModel.LstCreditCards);
            buyPointsAdapter.ItemClick += PaymentAdapter_ItemClick;
            if (buyPointsAdapter == null || buyPointsAdapter.ItemCount == 0)
            {
                CardsListView.Visibility = ViewStates.Gone;
                OtherLbl.Visibility = ViewStates.Gone;
                SavedCardLbl.Visibility = ViewStates.Gone;
                MorePaymentOptionTextView.Text = bVCartViewModel.Language.Buy_vouchers_more_payment_options;
                // PerformClick runs the toggle handler, which flips OtherPaymentOption and updates
                // the tick and border; the flag is cleared first so the flip always turns it on.
                bVCartViewModel.OtherPaymentOption = false;
                MorePaymentRelativeLayout.PerformClick();
                // Set again after the click, so other payment is on no matter what the handler
                // did.
                bVCartViewModel.OtherPaymentOption = true;
                // Turning Clickable off locks the choice, so the user cannot switch away from
                // other payment when no card exists.
                MorePaymentRelativeLayout.Clickable = false;
            }
            else
            {
                CardsListView.Visibility = ViewStates.Visible;
                SavedCardLbl.Visibility = ViewStates.Visible;
                // When cards exist but none is enabled, the flag is cleared so the forced click
                // turns other payment on. The card list stays visible and is filled by that
                // click's RefreshPaymentAdapter.
                if (!bVCartViewModel.LstCreditCards.Any(o => o.Enabled))
                {
                    bVCartViewModel.OtherPaymentOption = false;
                    MorePaymentRelativeLayout.PerformClick();
                    MorePaymentRelativeLayout.Clickable = false;

                }
            }
            // Set only when no forced click ran above, because that click sets its own adapter.
            if (MorePaymentRelativeLayout.Clickable)
            {
                CardsListView.SetAdapter(buyPointsAdapter);
            }
        }

        /// <summary>
        /// Fills the member fields from the stored profile and from the view model's User. The
        /// names are editable only when both are empty; otherwise they are locked, greyed out, and
        /// copied into the view model from User.profile.
        /// </summary>
        private void InitializeLoginUserData()
        {
            CORContactNoLL.Visibility = ViewStates.Visible;
            // Both names must be empty to unlock the fields. A profile with only one name set
            // shows both fields locked.
            if (string.IsNullOrEmpty(this.userProfile?.firstName) && string.IsNullOrEmpty(this.userProfile?.lastName))
            {
                this.UpdateWelcomeScreenFirstName = true;
                this.BillingFirstName.Focusable = true;
                this.BillingFirstName.Enabled = true;
                this.BillingFirstName.Clickable = true;
                this.BillingLastName.Clickable = true;
                this.BillingLastName.Enabled = true;
                this.BillingLastName.Focusable = true;

                this.BillingFirstName.SetBackgroundResource(Resource.Drawable.login_fields);
                this.BillingLastName.SetBackgroundResource(Resource.Drawable.login_fields);
                this.BillingFirstName.SetTextColor(Color.Black);
                this.BillingLastName.SetTextColor(Color.Black);
            }
            else
            {
                this.BillingFirstName.Focusable = false;
                this.BillingLastName.Focusable = false;
                this.BillingFirstName.Enabled = false;
                this.BillingLastName.Enabled = false;
                this.BillingFirstName.Clickable = false;
                this.BillingLastName.Clickable = false;
                this.BillingFirstName.Text = this.userProfile?.firstName;
                this.BillingLastName.Text = this.userProfile?.lastName;

                this.BillingFirstName.SetBackgroundResource(Resource.Drawable.billing_info_fields);
                this.BillingLastName.SetBackgroundResource(Resource.Drawable.billing_info_fields);
                this.BillingFirstName.SetTextColor(Color.ParseColor("#696969"));
                this.BillingLastName.SetTextColor(Color.ParseColor("#696969"));
                // These values come from User.profile, not from the locally stored userProfile
                // used to fill the fields above.
                this.bVCartViewModel.Firstname = bVCartViewModel.User.profile.firstName;
                this.bVCartViewModel.Lastname = bVCartViewModel.User.profile.lastName;
            }

            // The country name shown is looked up from the profile's country code. A code with no
            // match leaves the text null and hides the contact-number row below.
            var countrydata = DALVIRENApplication.Current.commonUtilityHelper.GetCountryDataFromCode(this.userProfile?.countryOfResidence);
            this.UserCORValueTV.Text = countrydata?.name;
            this.UserCORValueTV.Clickable = true;
            this.UserCORValueTV.SetTextColor(Color.Black);
            // Members change their country through the same 'Country' picker as guests; the result
            // lands in UserCORValueTV.
            this.UserCORValueTV.Click += (a, c) =>
            {
                OpenCountryListActivity("Country", UserCORValueTV.Text);
            };

            // The stored number has the form 'code|number' or 'code number'. The first part goes
            // to the code view and the second to the edit field, and the number is marked distinct
            // without a server lookup.
            if (!string.IsNullOrEmpty(this.userProfile?.mobileNumber))
            {
                var parts = this.userProfile?.mobileNumber.Contains("|") == true ? this.userProfile?.mobileNumber.Split('|') : this.userProfile?.mobileNumber.Split(' ');
                this.UserMobileCodeTV.Text = parts[0];
                this.UserContactNoET.Text = parts[1];

                this.bVCartViewModel.ContactNumberCode = this.UserMobileCodeTV.Text;
                this.bVCartViewModel.ContactNumber = this.UserContactNoET.Text;
                this.bVCartViewModel.IsContactNumberDistinct = true;
            }
        
            // The contact-number row and its title are shown only when the resolved country code
            // is "CN".
            if (countrydata != null && countrydata.code.Equals("CN"))
            {
                this.UserContactNoLL.Visibility = ViewStates.Visible;
                this.UserContactNoTitleTV.Visibility = ViewStates.Visible;
            }
            else
            {
                this.UserContactNoLL.Visibility = ViewStates.Gone;
                this.UserContactNoTitleTV.Visibility = ViewStates.Gone;
            }
            this.UserMobileCodeTV.Clickable = true;
            this.UserMobileCodeTV.Click += (a, c) =>
            {
                OpenCountryListActivity("CountryCode", UserMobileCodeTV.Text);
            };

            // The member email is shown read-only and greyed out, and it is also stored as
            // MemberEmail below.
            this.BillingEmailIdMember.Focusable = false;
            this.BillingEmailIdMember.Text = this.bVCartViewModel.User?.profile?.email;
            this.BillingEmailIdMember.SetBackgroundResource(Resource.Drawable.billing_info_fields);
            this.BillingEmailIdMember.SetTextColor(Color.ParseColor("#696969"));

            this.bVCartViewModel.MemberEmail = this.bVCartViewModel.User?.profile?.email;
            // An empty string rather than null is stored for a missing country, so the later
            // CountryCode.Equals("CN") calls have a value to be called on.
            this.bVCartViewModel.CountryCode = string.IsNullOrEmpty(this.userProfile?.countryOfResidence) ? string.Empty : this.userProfile?.countryOfResidence;
        }

        /// <summary>
        /// Ignores the field gaining focus, and ignores it losing focus while empty.
        /// </summary>
        private void CheckContactNumberValidation(object sender, View.FocusChangeEventArgs focusChangedEventArgs)
        {
            if (!(focusChangedEventArgs.HasFocus) && !string.IsNullOrEmpty(MobileNumberEditText.Text))
            {
                IsContactNoExists();
            }
        }
        /// <summary>
        /// Asks whether the guest's dial code and number belong to an existing user; false is
        /// passed here, while the email lookup passes true. The answer sets IsContactNumberDistinct
        /// and the error text, and an existing number blocks the form.
        /// </summary>
        private async void IsContactNoExists()
        {
            // Example: a code view showing CODE and the typed number NUM give 'CODE|NUM', the same
            // shape the stored profile number is split on.
            string mobileNumber = this.MobileNumberTextView.Text + "|" + (this.MobileNumberEditText.Text);
            bool isuserexists = await bVCartViewModel.UserAlreadyExistsAsync(mobileNumber, false);
            // ContactNumber is stored after the await, whatever the answer was.
            this.bVCartViewModel.ContactNumber = this.MobileNumberEditText.Text;
            if (isuserexists)
            {
                bVCartViewModel.IsContactNumberDistinct = false;
                MobileExistErrortv.Visibility = ViewStates.Visible;
            }
            else
            {
                bVCartViewModel.IsContactNumberDistinct = true;
                MobileExistErrortv.Visibility = ViewStates.Gone;
            }
            EnableMakePaymentButton(bVCartViewModel.IsFormValid());
        }




        /// <summary>
        /// Same rule as the guest check: only losing focus with text present starts the lookup.
        /// </summary>
        private void CheckLoggedInUserContactNoValidation(object sender, View.FocusChangeEventArgs focusChangedEventArgs)
        {
            if (!(focusChangedEventArgs.HasFocus) && !string.IsNullOrEmpty(UserContactNoET.Text))
            {
                IsContactNoExistsLoggedUser();
            }
        }
        /// <summary>
        /// Member version of the existence check. The joined number is also kept in
        /// Loggedinusermobilenumber, where the payment path compares it with the stored profile
        /// number.
        /// </summary>
        private async void IsContactNoExistsLoggedUser()
        {
            this.Loggedinusermobilenumber = this.UserMobileCodeTV.Text + "|" + (this.UserContactNoET.Text);
            bool isloggedinuserexists = await bVCartViewModel.UserAlreadyExistsAsync(Loggedinusermobilenumber, false);
            this.bVCartViewModel.ContactNumber = this.UserContactNoET.Text;
            if (isloggedinuserexists)
            {
                bVCartViewModel.IsContactNumberDistinct = false;
                UserContactNoExistTV.Visibility = ViewStates.Visible;
            }
            else
            {
                bVCartViewModel.IsContactNumberDistinct = true;
                UserContactNoExistTV.Visibility = ViewStates.Gone;
            }
            EnableMakePaymentButton(bVCartViewModel.IsFormValid());
        }
        /// <summary>
        /// The country picker is opened for a result with request code 1000. typeOfInput must be
        /// "Country" or "CountryCode" for OnActivityResult to act on the result.
        /// </summary>
        private void OpenCountryListActivity(string typeOfInput, string selectedText)
        {
            Intent intent = new Intent(Activity, typeof(CountrySearchFragment));
            // Both extras are sent to the picker; OnActivityResult reads TypeOfInput back to
            // decide which view to fill.
            intent.PutExtra("TypeOfInput", typeOfInput);
            intent.PutExtra("SelectedText", selectedText);
            StartActivityForResult(intent, 1000);
        }

        private void ViewTermsConditions_Click(object sender, EventArgs e)
        {
            // The terms URL is read from local storage for the current copy language and opened
            // with ACTION_VIEW, so another app shows it.
            var url = LocalStorageHelper.GetInstance().getBuyPointTandC(CopyWriteHelper.Instance().CurrentLanguage);
            var intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse(url));
            StartActivity(intent);
        }

        /// <summary>
        /// Builds a new adapter each time and passes the OtherPaymentOption flag along with the
        /// cards. A null card list becomes an empty one.
        /// </summary>
        private void RefreshPaymentAdapter()
        {
            var buyPointsAdapter = new BuyPointsPaymentAdapter(Activity, bVCartViewModel.LstCreditCards == null ? new List<CreditCard>() : bVCartViewModel.LstCreditCards, null, bVCartViewModel.OtherPaymentOption);
            CardsListView.SetAdapter(buyPointsAdapter);
            buyPointsAdapter.ItemClick += PaymentAdapter_ItemClick;
        }

        /// <summary>
        /// e is the index of the tapped row in LstCreditCards. Only enabled cards can be chosen:
        /// picking one turns other payment off, hides its tick, and marks exactly that card as
        /// default. Example: with three cards and e = 1, IsDefault ends as false, true, false. A
        /// disabled card is only logged.
        /// </summary>
        private void PaymentAdapter_ItemClick(object sender, int e)
        {
            if (bVCartViewModel.LstCreditCards[e].Enabled)
            {
                if (bVCartViewModel.OtherPaymentOption)
                {
                    bVCartViewModel.OtherPaymentOption = false;
                    MorePaymentOptionTickView.Visibility = ViewStates.Gone;
                }
                for (var i = 0; i < bVCartViewModel.LstCreditCards?.Count; i++)
                {
                    if (i == e)
                    {
                        bVCartViewModel.LstCreditCards[i].IsDefault = true;
                    }
                    else
                    {
                        bVCartViewModel.LstCreditCards[i].IsDefault = false;
                    }
                }
                // The rebuilt adapter shows the new default card and the cleared other-payment
                // flag.
                RefreshPaymentAdapter();
            }
            else
            {
                DALVIRENLoger.WriteLine("Invalid card");
            }
        }

        /// <summary>
        /// Fills every label from the view model's Language strings. Required-field labels get a
        /// fixed colour span on their last character only, so each of those strings needs at least
        /// one character, because an empty one would make the span start at -1.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            var strBuilder = new SpannableStringBuilder();
            this.TitleText.Text = bVCartViewModel.Language.Buy_vouchers_cart;
            this.SummaryTextLabel.Text = bVCartViewModel.Language.Buy_vouchers_summary_of_charges;
            this.AmountPaidLabel.Text = bVCartViewModel.Language.Buy_vouchers_amount_paid;
            this.PreferedCurrencyLabel.Text = this.bVCartViewModel.Language.Buy_points_preferred_currency;
            this.AlternativeText.Text = this.bVCartViewModel.Language.Buy_points_summary_payment_alternative_currency;
            this.BiilingLabel.Text = bVCartViewModel.Language.Buy_vouchers_billing_information;
            this.FirstNameLabel.Text = bVCartViewModel.Language.Buy_vouchers_first_name;
            this.LastNameLabel.Text = bVCartViewModel.Language.Buy_vouchers_last_name;
            this.EmailLabel.Text = bVCartViewModel.Language.Buy_vouchers_member_email;
            this.ConfirmationLabel.Text = bVCartViewModel.Language.Buy_vouchers_member_email_desc;
            GalrerelTermsTextViewLabel.Text = bVCartViewModel.Language.Buy_vouchers_agree_TnC;
            SendReceiptEmailText.Text = bVCartViewModel.Language.Buy_vouchers_email_address;
            // Members see the send-receipt text on this label; guests see the join text.
            if (bVCartViewModel.LoginType == LoginType.MemberLogin)
            {
                this.LblJoinGalrerel.Text = bVCartViewModel.Language.Buy_vouchers_send_receipt;
            }
            else
            {
                this.LblJoinGalrerel.Text = bVCartViewModel.Language.Buy_vouchers_join_galrerel_rewards;
            }

            var starSpan = new SpannableString(bVCartViewModel.Language.Buy_vouchers_first_name);
            // Example: for a label of length 12, the span runs from 11 to 12, which colours only
            // the final character.
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), bVCartViewModel.Language.Buy_vouchers_first_name.Length - 1, bVCartViewModel.Language.Buy_vouchers_first_name.Length, 0);
            strBuilder.Append(starSpan);
            this.FirstNameLabel.SetText(starSpan, TextView.BufferType.Spannable);
            starSpan = new SpannableString(bVCartViewModel.Language.Buy_vouchers_last_name);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), bVCartViewModel.Language.Buy_vouchers_last_name.Length - 1, bVCartViewModel.Language.Buy_vouchers_last_name.Length, 0);
            strBuilder.Append(starSpan);
            this.LastNameLabel.SetText(starSpan, TextView.BufferType.Spannable);
            starSpan = new SpannableString(bVCartViewModel.Language.Buy_vouchers_member_email);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), bVCartViewModel.Language.Buy_vouchers_member_email.Length - 1, bVCartViewModel.Language.Buy_vouchers_member_email.Length, 0);
            strBuilder.Append(starSpan);
            this.EmailLabel.SetText(starSpan, TextView.BufferType.Spannable);
            starSpan = new SpannableString(bVCartViewModel.Language.Buy_vouchers_country_Region_of_Residence);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), bVCartViewModel.Language.Buy_vouchers_country_Region_of_Residence.Length - 1, bVCartViewModel.Language.Buy_vouchers_country_Region_of_Residence.Length, 0);
            strBuilder.Append(starSpan);
            this.Countrytv.SetText(starSpan, TextView.BufferType.Spannable);
             // The guest country text starts empty every time the labels are set, until the picker
             // fills it.
             this.CountryTextView.Text = "";

            starSpan = new SpannableString(bVCartViewModel.Language.Buy_vouchers_EU_Resident);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), bVCartViewModel.Language.Buy_vouchers_EU_Resident.Length - 1, bVCartViewModel.Language.Buy_vouchers_EU_Resident.Length, 0);
            strBuilder.Append(starSpan);
            this.SingaporeCustomTextView.SetText(starSpan, TextView.BufferType.Spannable);

            starSpan = new SpannableString(bVCartViewModel.Language.Buy_vouchers_contact_number);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), bVCartViewModel.Language.Buy_vouchers_contact_number.Length - 1, bVCartViewModel.Language.Buy_vouchers_contact_number.Length, 0);
            strBuilder.Append(starSpan);
            this.ContactNumberText.SetText(starSpan, TextView.BufferType.Spannable);

            starSpan = new SpannableString(bVCartViewModel.Language.Buy_vouchers_password);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), bVCartViewModel.Language.Buy_vouchers_password.Length - 1, bVCartViewModel.Language.Buy_vouchers_password.Length, 0);
            strBuilder.Append(starSpan);
            this.Passwordtv.SetText(starSpan, TextView.BufferType.Spannable);

            starSpan = new SpannableString(bVCartViewModel.Language.Buy_vouchers_confirm_password);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), bVCartViewModel.Language.Buy_vouchers_confirm_password.Length - 1, bVCartViewModel.Language.Buy_vouchers_confirm_password.Length, 0);
            strBuilder.Append(starSpan);
            this.ReenterPasstv.SetText(starSpan, TextView.BufferType.Spannable);

            this.MobileExistErrortv.Text = this.bVCartViewModel.Language.Buy_points_contact_exists;
            this.YesRadioButton.Text = bVCartViewModel.Language.Buy_vouchers_yes;
            this.NoRadioButton.Text = bVCartViewModel.Language.Buy_vouchers_no;
            this.MemberEmailWrongText.Text = this.bVCartViewModel.Language.Buy_points_invalid_email_format;
            this.PaymentMethodLbl.Text = bVCartViewModel.Language.Buy_vouchers_payment_method;
            this.SavedCardLbl.Text = bVCartViewModel.Language.Buy_vouchers_saved_cards;
            this.OtherLbl.Text = bVCartViewModel.Language.Buy_vouchers_summary_other;
            this.PasswordValidationtextView.Text = this.bVCartViewModel.Language.Buy_points_password_min_8_character_required_message;
            this.PasswordMismatchErrortv.Text = this.bVCartViewModel.Language.Buy_points_password_not_match;
            // The marketing consent comes from app config: the guest text for guest logins, the
            // login-or-join text otherwise. The HTML is converted and then flattened with
            // ToString, so only its plain text reaches the view.
            this.GalrerelMailingTextView.SetText(HtmlTextHelper.FromHtmlCompact(this.bVCartViewModel?.LoginType == LoginType.GuestLogin ? AppConfigHelper.Current.MarketingConsentForBookAsGuestCase : AppConfigHelper.Current.MarketingConsentForLoginOrJoinAndBookCase).ToString(), TextView.BufferType.Normal);
            this.BillingNameAssistTextView.Text = bVCartViewModel.Language.Buy_vouchers_name_assist;
            this.NonLoggeedInPaymentText.Text = this.bVCartViewModel.Language.Buy_points_recipient_payment_billing_info_desc;
            // The bubble starts with the payment-unsuccessful text. MakePaymentButton_Click may
            // replace it with the unavailable-vouchers text.
            this.BubbleMessage.Text = this.bVCartViewModel.Language.Buy_points_payment_unsuccessful_msg;
            MakePaymentButton.Text = bVCartViewModel.Language.Buy_vouchers_Proceed_to_payment;
            PymentMethodInfoLbl.Text = bVCartViewModel.Language.Buy_vouchers_add_credit_card_or_preferred_payment;
            BillingFirstName.Hint = string.Empty;
            BillingLastName.Hint = string.Empty;
            BillingEmailIdMember.Hint = string.Empty;
            SendReceiptEmail.Hint = "";
            EmailReceiptWrongFormat.Text = this.bVCartViewModel.Language.Buy_points_invalid_email_format;
            this.ReferalTextView.Text = this.bVCartViewModel.Language.Buy_vouchers_referral_code;
            ReferelEditText.Hint = "";
            MorePaymentOptionTextView.Text = bVCartViewModel.Language.Buy_vouchers_more_payment_options;
            starSpan = new SpannableString(bVCartViewModel.Language.Buy_vouchers_country_Region_of_Residence);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), bVCartViewModel.Language.Buy_vouchers_country_Region_of_Residence.Length - 1, bVCartViewModel.Language.Buy_vouchers_country_Region_of_Residence.Length, 0);
            strBuilder.Append(starSpan);
            this.UserCORTV.SetText(starSpan, TextView.BufferType.Spannable);
            starSpan = new SpannableString(bVCartViewModel.Language.Buy_vouchers_contact_number);
            starSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), bVCartViewModel.Language.Buy_vouchers_contact_number.Length - 1, bVCartViewModel.Language.Buy_vouchers_contact_number.Length, 0);
            strBuilder.Append(starSpan);
            this.UserContactNoTitleTV.SetText(starSpan, TextView.BufferType.Spannable);
        }

        /// <summary>
        /// Shows the empty-cart message in bold across its whole length.
        /// </summary>
        private void SetNodataTextView()
        {
            var strBuilder = new SpannableStringBuilder();
            SpannableString emptyCartText = new SpannableString(bVCartViewModel.Language.Buy_vouchers_your_cart_is_empty);

            emptyCartText.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, emptyCartText.Length(), SpanTypes.ExclusiveExclusive);
            strBuilder.Append(emptyCartText);
            NodataTextView.SetText(strBuilder, TextView.BufferType.Spannable);

        }

        public void ReloadUI()
        {
            // Called by the view model. Posting to the UI thread lets ReloadData touch views
            // whichever thread made the call.
            Activity.RunOnUiThread(() => ReloadData());
        }

        public void DidReceiveSuccess()
        {
        }
    
        /// <summary>
        /// The voucher's ErrorCode decides the action. When ShowDeleteIcon returns true, the remove
        /// dialog opens directly for that row. Otherwise VoucherOptionClick is called with the
        /// code, and the edit/delete dialog opens with the view model's LstMenuOption.
        /// </summary>
        public void CartEditDeleteButtonClick(InCartVocuher voucherPurchaseOption, int position)
        {
            if (bVCartViewModel.ShowDeleteIcon(voucherPurchaseOption.ErrorCode))
            {
                // The row is taken from LstCartItems at the given position, not from the voucher
                // passed in.
                RemoveClickHandle(bVCartViewModel?.LstCartItems[position], position);
            }
            else 
            { 
                bVCartViewModel.VoucherOptionClick(voucherPurchaseOption.ErrorCode);
                buyVoucherCartEditDeleteDialog = new BuyVoucherCartEditDeleteDialog(Activity, this, voucherPurchaseOption, bVCartViewModel.Language, bVCartViewModel.LstMenuOption, position);
                buyVoucherCartEditDeleteDialog.ShowDialog();
            }
        }

        public void EditClickhandle(InCartVocuher selctedVoucher, int selectedposition)
        {
            // Adds the detail fragment on top of this one in the same container and records the
            // step on the back stack, so going back returns to the cart.
            FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
            ft.Add(ContainerViewId, new BuyVoucherSelectedVoucherDetailfragment(ContainerViewId, selctedVoucher, this, mListener));
            ft.AddToBackStack(null);
            ft.Commit();
        }

        public void RemoveClickHandle(InCartVocuher selctedVoucher, int selectedposition)
        {
            // Only the language, this fragment and the row position are handed to the dialog.
            removeVoucherDialog = new RemoveVoucherFromCartDialog(Activity, bVCartViewModel.Language, this, selectedposition);
            removeVoucherDialog.ShowDialog();
        }

        /// <summary>
        /// Refreshes the cart voucher at the given position. The lists and the button are rebuilt
        /// only when the view model reports success, and the loader is stopped in both cases.
        /// </summary>
        public async void RefreshClickHandle(InCartVocuher selctedVoucher, int selectedposition)
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            bool isrefreshed = await bVCartViewModel.RefreshVouchersAsync(selectedposition);

            if (isrefreshed)
            {
                ReloadData();
                EnableMakePaymentButton(bVCartViewModel.IsFormValid());
            }
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
        }

        public void SimilarVouchersClickHandle(InCartVocuher selctedVoucher, int selectedposition)
        {
            // Tells the view model which row was chosen. The listener then gets the category from
            // BVCartViewModel.VoucherCategory, which is read from the class rather than from this
            // instance.
            bVCartViewModel.SimilarVoucherClicked(selectedposition);

            mListener?.SimilarVoucherSelectionClicked(BVCartViewModel.VoucherCategory);
            // After the listener has been told, a back press closes the cart.
            Activity.OnBackPressed();
        }
        /// <summary>
        /// One checkbox, two meanings. For members it turns on sending the receipt to another
        /// email: the field appears and any text already in it is validated. For guests it means
        /// joining, which shows the registration form and may start an email lookup.
        /// </summary>
        private void TermsCheckBoxBilling_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (this.bVCartViewModel?.LoginType == LoginType.MemberLogin)
            {
                this.bVCartViewModel.SendReceiptToAnotherMail = this.TermsCheckBoxBilling.Checked;
                this.EnableMakePaymentButton(this.bVCartViewModel.IsFormValid());
                if (this.TermsCheckBoxBilling.Checked)
                {
                    this.SendReceiptEmail.Visibility = ViewStates.Visible;
                    this.SendReceiptEmailText.Visibility = ViewStates.Visible;
                    this.SendReceiptEmailText.Text = bVCartViewModel.Language.Buy_vouchers_email_address;
                    if (!string.IsNullOrEmpty(this.SendReceiptEmail.Text))
                    {
                        var success = DALVIRENApplication.Current.ValidationService.IsValidEmail(SendReceiptEmail.Text);
                        this.EmailReceiptWrongFormat.Visibility = success? ViewStates.Gone: ViewStates.Visible;
                        // An invalid address sets ReceiptMailId to empty, so a value stored
                        // earlier is cleared.
                        this.bVCartViewModel.ReceiptMailId = success?SendReceiptEmail.Text:string.Empty;
                    }
                }
                else
                {
                    this.SendReceiptEmailText.Visibility = ViewStates.Gone;
                    this.SendReceiptEmail.Visibility = ViewStates.Gone;
                    this.EmailReceiptWrongFormat.Visibility = ViewStates.Gone;

                }
            }
            else
            {
                this.bVCartViewModel.JoinDalvirenForFreeAndEnjoy = this.TermsCheckBoxBilling.Checked;
                // Validity is worked out before the branch, from the billing email field's current
                // text. A lookup happens only when the email is valid.
                bool isEmailValid = DALVIRENApplication.Current.ValidationService.IsValidEmail(BillingEmailIdMember.Text);
                if (this.TermsCheckBoxBilling.Checked)
                {
                    this.RegisterFormLinearLayout.Visibility = ViewStates.Visible;
                 
                    // Joining with a valid email checks whether the address already belongs to an
                    // account. Leaving calls IsEmailExists(true), which marks the email distinct
                    // and hides its error without a lookup.
                    if(isEmailValid)
                    this.IsEmailExists(false);
                }
                else
                {
                    this.RegisterFormLinearLayout.Visibility = ViewStates.Gone;
                   
                    if(isEmailValid)
                    this.IsEmailExists(true);
                }
                EnableMakePaymentButton(bVCartViewModel.IsFormValid());
            }
         
        }
        /// <summary>
        /// Both names must pass IsValidName. EnableMakePaymentButton applies this check on top of
        /// the form check it is given.
        /// </summary>
        private bool CheckValidityForName()
        {
            bool isFirstNameValid = DALVIRENApplication.Current.ValidationService.IsValidName(BillingFirstName.Text);
            bool isLastNameValid = DALVIRENApplication.Current.ValidationService.IsValidName(BillingLastName.Text);
            if (isFirstNameValid && isLastNameValid)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The button is enabled only when the agreement box is ticked, the given form check is
        /// true and both names are valid. Callers pass false to force it off. Example: form valid
        /// and names valid but the box unticked leaves it disabled.
        /// </summary>
        private void EnableMakePaymentButton(bool isFormValid)
        {
            bool areNamesValid = CheckValidityForName();
            if (AgrrementChk.Checked && isFormValid&& areNamesValid)
            {
                // Assigns Checked, which is always true on this branch.
                MakePaymentButton.Enabled = AgrrementChk.Checked;
            }
            else
            {
                MakePaymentButton.Enabled = false;
            }
        }

        /// <summary>
        /// Scans the cart items for a non-empty ErrorCode and stops at the first one, returning
        /// false. Each clean item hides both bubbles, so a cart with no errors ends with both
        /// hidden. An empty cart returns true. foreach over a null list throws, and
        /// MakePaymentButton_Click's catch receives that exception.
        /// </summary>
        private bool CheckForError()
        {
            bool noErrors = true;
            foreach (var voucher in bVCartViewModel?.LstCartItems)
            {
                if (!string.IsNullOrEmpty(voucher.ErrorCode))
                {
                    noErrors = false;
                    BubbleMessage.Visibility = ViewStates.Visible;
                    RegistrationBubbleMessage.Visibility = ViewStates.Gone;
                    break;

                }
                else
                {
                    noErrors = true;
                    BubbleMessage.Visibility = ViewStates.Gone;
                    RegistrationBubbleMessage.Visibility = ViewStates.Gone;
                }
            }
            return noErrors;
        }
        

        /// <summary>
        /// Only the member contact number uses this callback. While it has focus and both the code
        /// and the number are filled, each edit re-runs the existence check.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
            if (UserContactNoET.HasFocus && (!string.IsNullOrEmpty(UserMobileCodeTV.Text)) && (!string.IsNullOrEmpty(UserContactNoET.Text)))
            {
                this.IsContactNoExistsLoggedUser();
            }
        }

        /// <summary>
        /// Nothing is needed before a change; the method exists because ITextWatcher requires it.
        /// </summary>
        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        /// <summary>
        /// Every watched field reports here, and the field with focus picks the branch. Each branch
        /// copies its value into the view model and shows or hides its error. A branch that finds a
        /// blocking error disables the button and returns early; all others fall through to the
        /// final IsFormValid check.
        /// </summary>
        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            // The assist text hides only when this name is valid and the other name is not empty.
            // Example: a valid first name with an empty last name shows the assist text and
            // disables the button.
            if (BillingFirstName.HasFocus)
            {
                bVCartViewModel.Firstname = BillingFirstName.Text;
                if (BillingFirstName.Text?.Length > 0)
                {
                    // This branch uses ValidationHelper's service, while the other checks use the
                    // application's ValidationService.
                    bool isValidName = ValidationHelper.GetInstance().ValidationService.IsValidName(BillingFirstName.Text);
                    if (BillingLastName.Text?.Length > 0 && isValidName)
                    {
                        BillingNameAssistTextView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        BillingNameAssistTextView.Visibility = ViewStates.Visible;
                        // No return follows, so the closing call at the end of the method decides
                        // the final state. Its name check still keeps the button off for an
                        // invalid name.
                        EnableMakePaymentButton(false);
                      }
                }
                else
                {
                    BillingNameAssistTextView.Visibility = ViewStates.Visible;
                }
            }
            else if (BillingLastName.HasFocus)
            {
                bVCartViewModel.Lastname = BillingLastName.Text;
                if (BillingLastName.Text?.Length > 0)
                {
                    bool isValidName = ValidationHelper.GetInstance().ValidationService.IsValidName(BillingLastName.Text);
                    if (BillingFirstName.Text?.Length > 0 && isValidName)
                    {
                        BillingNameAssistTextView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        BillingNameAssistTextView.Visibility = ViewStates.Visible;
                        EnableMakePaymentButton(false);
                    }
                }
                else
                {
                    BillingNameAssistTextView.Visibility = ViewStates.Visible;
                }
            }
         
            else if (BillingEmailIdMember.HasFocus)
            {
                // The email check stores MemberEmail when the address is valid and, for guests
                // joining, may start the existence lookup.
                bool isItEmail = this.CheckEmailIdValidations();
                if (!isItEmail)
                {
                    this.EnableMakePaymentButton(false);
                    return;
                }
               
            }
            else if (SendReceiptEmail.HasFocus)
            {
                // ReceiptMailId is stored before validation, so it holds the text even when the
                // text is invalid.
                bVCartViewModel.ReceiptMailId = this.SendReceiptEmail.Text;
                var isValidEmail = DALVIRENApplication.Current.ValidationService.IsValidEmail(this.SendReceiptEmail.Text);
                if (isValidEmail)
                {
                    this.EmailReceiptWrongFormat.Visibility = ViewStates.Gone;
                }
                else
                {
                    this.EmailReceiptWrongFormat.Visibility = ViewStates.Visible;
                    this.EnableMakePaymentButton(false);
                    return;
                }

            }
            else if (MobileNumberEditText.HasFocus)
            {
                // Typing a number hides the exists error. The lookup itself waits until the field
                // loses focus.
                this.bVCartViewModel.ContactNumber = this.MobileNumberEditText.Text;
                this.MobileExistErrortv.Visibility = ViewStates.Gone;
            }
            else if (PasswordEditText.HasFocus)
            {
                // The password is stored only when valid and cleared otherwise. If the
                // confirmation already has text, the pair is compared again, so editing the first
                // field can raise or clear the mismatch error.
                bool valid = IsPasswordValid();
                if (valid)
                {
                    bVCartViewModel.Password = PasswordEditText.Text;
                    PasswordValidationtextView.Visibility = ViewStates.Gone;
                    if (!string.IsNullOrEmpty(ReenterPasswordEditText.Text))
                    {
                        bool match = IsPasswordMatches();
                        if (!match)
                        {
                            this.PasswordMismatchErrortv.Visibility = ViewStates.Visible;
                            EnableMakePaymentButton(false);
                            return;
                        }
                        else if (match)
                        {
                            this.PasswordMismatchErrortv.Visibility = ViewStates.Gone;
                        }
                    }
                    
                }
                else
                {
                    bVCartViewModel.Password = "";
                    PasswordValidationtextView.Visibility = ViewStates.Visible;
                    EnableMakePaymentButton(false);
                    return;
                }
            }
            else if (ReenterPasswordEditText.HasFocus)
            {
                // ReEnterPassword is stored only when it equals the password field and is cleared
                // otherwise, so the view model never holds a mismatched confirmation.
                var match = IsPasswordMatches();
                if (match)
                {
                    bVCartViewModel.ReEnterPassword = ReenterPasswordEditText.Text;
                    PasswordMismatchErrortv.Visibility = ViewStates.Gone;
                }
                else
                {
                    bVCartViewModel.ReEnterPassword = "";
                    PasswordMismatchErrortv.Visibility = ViewStates.Visible;
                    EnableMakePaymentButton(false);
                    return;
                }
            }
         
            else if (ReferelEditText.HasFocus)
            {
                // An empty referral code is allowed and hides the error. A non-empty invalid code
                // blocks the button. The code itself is not written into the view model here.
                string ReferralCode = ReferelEditText.Text;
                var successRC = DALVIRENApplication.Current.ValidationService.ValidReferralCode(ReferralCode);
                if (!string.IsNullOrEmpty(ReferelEditText.Text))
                {
                    if (successRC)
                    {
                        ReferralCodeErrorLabel.Visibility = ViewStates.Gone;

                    }
                    else
                    {
                        ReferralCodeErrorLabel.Visibility = ViewStates.Visible;
                        ReferralCodeErrorLabel.Text = bVCartViewModel.Language.Buy_vouchers_referral_code_is_not_valid;
                        EnableMakePaymentButton(false);
                        return;
                    }
                }
                else
                {
                    ReferralCodeErrorLabel.Visibility = ViewStates.Gone;
                }
            }
            else if (UserContactNoET.HasFocus)
            {
                // Only the number is stored on each edit. The existence check runs from
                // AfterTextChanged or on focus loss.
                bVCartViewModel.ContactNumber = UserContactNoET.Text;
            }

            EnableMakePaymentButton(bVCartViewModel.IsFormValid());
        }

        /// <summary>
        /// When status is false, the billing email is looked up if it is not empty: a found user
        /// marks it not distinct and shows the exists message, and an unknown email marks it
        /// distinct but leaves any shown error text as it was. When status is true, the lookup is
        /// skipped, the email is marked distinct and the error is hidden.
        /// </summary>
        private async void IsEmailExists(bool status)
        {
            if (!status)
            {
                if (!string.IsNullOrEmpty(BillingEmailIdMember.Text))
                {
                    // true marks this as an email lookup; the contact-number checks pass false.
                    bool isuserexists = await bVCartViewModel.UserAlreadyExistsAsync(BillingEmailIdMember.Text, true);

                    if (isuserexists)
                    {
                        bVCartViewModel.IsEmailDistinct = false;
                        MemberEmailWrongText.Visibility = ViewStates.Visible;
                        MemberEmailWrongText.Text = bVCartViewModel.Language.Buy_points_email_exist;
                    }
                    else
                    {
                        bVCartViewModel.IsEmailDistinct = true;
                    }
                }
            }
            else
            {
                // Without a lookup the email always counts as distinct; this is the path used when
                // the user is not joining.
                bVCartViewModel.IsEmailDistinct = true;
                MemberEmailWrongText.Visibility = ViewStates.Gone;
            }
            EnableMakePaymentButton(bVCartViewModel.IsFormValid());
        }

        /// <summary>
        /// Handles the country picker (1000) and the payment page (3000). For 1000, the login type
        /// decides whether the guest or the member views get the values, and TypeOfInput picks dial
        /// code or country. A "CN" country shows that form's contact-number row, and any other
        /// country hides it.
        /// </summary>
        public override void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Results other than Ok are ignored for both request codes.
            if (resultCode == (int)Android.App.Result.Ok)
            {
                if (requestCode == 1000)
                {
                    string typeOfInput = data.GetStringExtra("TypeOfInput");
                    string countryName = data.GetStringExtra("SELECTEDCOUNTRYNAME");
                    string countryCode = data.GetStringExtra("SELECTEDCOUNTRYCODE");
                    string dialCode = data.GetStringExtra("SELECTEDCOUNTRYDIALCODE");
                    if (bVCartViewModel?.LoginType == LoginType.GuestLogin)
                    {
                        if (typeOfInput.Equals("CountryCode"))
                        {
                            MobileNumberTextView.Text = dialCode;
                            bVCartViewModel.ContactNumberCode = dialCode;
                            EnableMakePaymentButton(bVCartViewModel.IsFormValid());
                        }
                        else if (typeOfInput.Equals("Country"))
                        {
                            CountryTextView.Text = countryName;
                            bVCartViewModel.CountryCode = countryCode;
                            if (countryCode.Equals("CN"))
                            {
                                MobileNumberLayout.Visibility = ViewStates.Visible;
                                ContactNumberText.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                MobileNumberLayout.Visibility = ViewStates.Gone;
                                ContactNumberText.Visibility = ViewStates.Gone;
                            }
                            EnableMakePaymentButton(bVCartViewModel.IsFormValid());
                        }
                    }
                    else
                    {
                        if (typeOfInput.Equals("CountryCode"))
                        {
                            UserMobileCodeTV.Text = dialCode;
                            bVCartViewModel.ContactNumberCode = dialCode;
                            EnableMakePaymentButton(bVCartViewModel.IsFormValid());
                        }
                        else if (typeOfInput.Equals("Country"))
                        {
                            UserCORValueTV.Text = countryName;
                            bVCartViewModel.CountryCode = countryCode;
                            if (countryCode.Equals("CN"))
                            {
                                UserContactNoLL.Visibility = ViewStates.Visible;
                                UserContactNoTitleTV.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                UserContactNoLL.Visibility = ViewStates.Gone;
                                UserContactNoTitleTV.Visibility = ViewStates.Gone;
                            }
                            EnableMakePaymentButton(bVCartViewModel.IsFormValid());
                        }
                    }
                }
                
                else if (requestCode == 3000)
                {
                    // The transaction id is read only when the result carries data.
                    if (data != null)
                    {
                        string transactionId = data.GetStringExtra("TransactionId");


                        ProcessRedirectUrl(transactionId);
                    }
                }
            }
        }



        /// <summary>
        /// Asks the view model for the transaction's status. Success moves to the confirmation
        /// screen; failure shows the bubble with whatever text it holds.
        /// </summary>
        private async void ProcessRedirectUrl(string transactionId)
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            bool isSuccessFulPayment = await bVCartViewModel.GetTransactionStatusAsync(transactionId);
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            if (isSuccessFulPayment)
            {
                MoveToconfirmationScreen();
            }
            else
            {
                BubbleMessage.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Refreshes the cart icon, pops the top back-stack entry, then adds the confirmation
        /// fragment with this view model and the registration message from MakePaymentTuple.Item1.
        /// MakePaymentTuple has to be set, which the payment click does before opening the page.
        /// </summary>
        private void MoveToconfirmationScreen()
        {
            mListener?.UpdateCartIconData();
            Activity.SupportFragmentManager.PopBackStack();
            FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
            ft.Add(ContainerViewId, new BuyVoucherConfirmationFragment(bVCartViewModel, ContainerViewId, MakePaymentTuple.Item1));
            ft.AddToBackStack(null);
            ft.Commit();
        }

        /// <summary>
        /// Hides the consent block when the stored member-offer preference is true and shows it
        /// otherwise.
        /// </summary>
        private void SetConsentLayoutVisibility()
        {
            if (this.localStorage.GetMemberOffersPrefrences())
            {
                this.AgreeConsentLayout.Visibility = ViewStates.Gone;
                return;
            }
            this.AgreeConsentLayout.Visibility = ViewStates.Visible;
        }
        /// <summary>
        /// Returns whether the billing email is well formed. A valid address hides the error, may
        /// start a lookup when joining, marks the email distinct when not joining, and is stored as
        /// MemberEmail. An invalid one shows the format error.
        /// </summary>
        private bool CheckEmailIdValidations()
        {
            bool isValidEmail = DALVIRENApplication.Current.ValidationService.IsValidEmail(this.BillingEmailIdMember.Text);
            if (isValidEmail)
            {
                this.MemberEmailWrongText.Visibility = ViewStates.Gone;
                if (this.bVCartViewModel.JoinDalvirenForFreeAndEnjoy)
                {
                    // The lookup runs only when the text differs from the last stored MemberEmail,
                    // so typing that stores the same valid address again does not query a second
                    // time.
                    if (!this.BillingEmailIdMember.Text.Equals(bVCartViewModel?.MemberEmail))
                    {
                        this.IsEmailExists(false);
                    }

                }
                else
                {
                    bVCartViewModel.IsEmailDistinct = true;

                }
                // Stored after the comparison above, so the next keystroke compares against this
                // address.
                bVCartViewModel.MemberEmail = this.BillingEmailIdMember.Text;
            }
            else
            {
                this.MemberEmailWrongText.Text = this.bVCartViewModel.Language.Buy_points_invalid_email_format;
                this.MemberEmailWrongText.Visibility = ViewStates.Visible;

            }
            return isValidEmail;
        }
        private bool IsPasswordValid()
        {
            string password = this.PasswordEditText.Text;
            return DALVIRENApplication.Current.ValidationService.IsValidPassword(password);
        }
        private bool IsPasswordMatches()
        {
            string reenteredPassword = ReenterPasswordEditText.Text;
            // An exact, case-sensitive comparison of the two password fields.
            return PasswordEditText.Text.Equals(reenteredPassword);
        }

        private void ShowFailureDialog()
        {
            // Kept in a field so OnFailureOkClik can hide the same dialog instance.
            failureDialog = new DalvirenSuccessDialog(Activity, this.bVCartViewModel.Language.Unexpected_error_popup_title, this.bVCartViewModel.Language.Unexpected_error_popup_message, OnFailureOkClik);
            failureDialog.ShowDialog();
        }
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
        }

        /// <summary>
        /// Only asks the view model to reload the cart items from its cache; nothing on screen is
        /// changed here.
        /// </summary>
        public  void UpdateCalculations()
        {
            bVCartViewModel.GetCartItemsFromCache();
        }

        /// <summary>
        /// The cart icon is refreshed on every stop. When a member entered missing names here, the
        /// first BookFragment found reloads its text and is told of the return.
        /// </summary>
        public override void OnStop()
        {
            mListener?.UpdateCartIconData();
            if (UpdateWelcomeScreenFirstName)
            {
                // The fragment list is walked from the start and the loop stops at the first
                // BookFragment. If there is none, nothing more happens.
                IList<Android.Support.V4.App.Fragment> fragmentList = Activity.SupportFragmentManager.Fragments;
                for (int i = 0; i < fragmentList?.Count; i++)
                {
                    if (fragmentList[i] is BookFragment)
                    {
                        BookFragment bookFragment = (BookFragment)fragmentList[i];
                        bookFragment?.SetCopyRightLanguage();
                        bookFragment?.ComeBackFromBuyPoints();
                        break;
                    }
                }
            }
            base.OnStop();
        }

        /// <summary>
        /// Deletion is left to the view model; this method does not refresh the lists itself.
        /// </summary>
        public void RemoveCurrentSelectedVoucher(int selectedposition)
        {
            bVCartViewModel.DeleteVoucherClicked(selectedposition);
        }
        /// <summary>
        /// Removes the container's top fragment again and again until a BuyVoucherListFragment is
        /// on top or the container is empty. Any exception is logged with its message and ends the
        /// loop.
        /// </summary>
        public void RemoveAllPreviousFragments()
        {
            try
            {
                while (true)
                {
                    // Looks up whichever fragment occupies the container right now.
                    Android.Support.V4.App.Fragment topFragment = Activity.SupportFragmentManager.FindFragmentById(ContainerViewId);
                    var transaction = Activity.SupportFragmentManager.BeginTransaction();
                    if (topFragment is BuyVoucherListFragment)
                    {
                        break;
                    }
                    else if (topFragment != null)
                    {
                        transaction.Remove(topFragment);
                        // CommitNow applies the removal at once, so the next FindFragmentById sees
                        // the fragment underneath.
                        transaction.CommitNow();
                    }
                    else
                    {
                        break;
                    }
                }
            }
            catch (System.Exception ex)
            {
                DALVIRENLoger.WriteLine("Exception Occured" + ex.Message);
            }

        }
    }
}
