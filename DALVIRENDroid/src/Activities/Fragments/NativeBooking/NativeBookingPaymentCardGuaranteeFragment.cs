/*
 * Collects the card details that guarantee a native booking, validates them, and saves them into
 * the shared booking view model before going back to the previous screen. The constructor receives
 * the view model, the supported card list and a summary listener. OnCreateView binds the views and
 * wires the handlers, then fills in the labels and any card saved earlier. The fragment is its own
 * text watcher: it groups the card number in fours, shapes the expiry as 00/00, and hides the
 * error of whichever field has focus. On confirm, every field is checked; then either a promo
 * card-bin check runs asynchronously, or the details are saved at once, the listener's
 * UpdatePaymentMethod is called and the screen goes back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;
using ConsoleApp;
using Java.Lang;
using Exception = System.Exception;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    /// <summary>
    /// Implements ITextWatcher so that one instance can watch all five input views, with
    /// AfterTextChanged picking its branch by focus. The fragment also passes itself to the card
    /// type bottom sheet.
    /// </summary>
    public class NativeBookingPaymentCardGuaranteeFragment : Android.Support.V4.App.Fragment, INativeBookingPaymentCardGuaranteeFragment, ITextWatcher
    {
        private ImageView BackButton;
        private DalvirenCustomTextView TitleTextView;
        private DalvirenCustomTextView NeedCreditCardMsg;
        private DalvirenCustomTextView CardTypeTextView;
        private DalvirenCustomTextView NameOnCardTextView;
        private DalvirenCustomTextView CardNumberTextView;
        private DalvirenCustomTextView ExpirationDateTextView;
        private DalvirenCustomTextView CVVTextView;
        private DalvirenCustomEditText NameOnCardEditText;
        private DalvirenCustomEditText CardnumberEditText;
        private DalvirenCustomEditText CVVEditText;
        private DalvirenCustomEditText ExpirationDateEditText;
        private DalvirenCustomButton ConfirmButton;
        private DalvirenCustomTextView CreditCardTextView;
        private DalvirenCustomTextView SelectCardErrorMsg;
        private DalvirenCustomTextView NameErrorMsg;
        private DalvirenCustomTextView CreditCardErrorMsg;
        private DalvirenCustomTextView CVVErrorMsg;
        private DalvirenCustomTextView ExpiryDateErrorMsg;
        /// <summary>
        /// Shared booking state: the saved CardInformation, the check-in date, language strings and
        /// the supported card list are all read from or written to this object.
        /// </summary>
        NativeBookingViewModel nativebookingviewmodel;
        private int containerViewId;
        private int expirationDateCount;
        /// <summary>
        /// Card types offered in the bottom sheet. After construction this is never null.
        /// </summary>
        private List<CardSupported> CardsSupported;
        /// <summary>
        /// Separator placed between groups of four card digits by AfterTextChanged and
        /// FormatCreaditCardNumber. HandleConfirmButtonClick strips it again before saving.
        /// </summary>
        private char space = ' ';
        private static int CARD_DATE_TOTAL_SYMBOLS = 5; // size of pattern 00/00
        private static int CARD_DATE_TOTAL_DIGITS = 4; // max numbers of digits in pattern: 00 + 00
        private static int CARD_DATE_DIVIDER_MODULO = 3; // means divider position is every 3rd symbol beginning with 1
        private static int CARD_DATE_DIVIDER_POSITION = CARD_DATE_DIVIDER_MODULO - 1; // means divider position is every 2nd symbol beginning with 0
        private static char CARD_DATE_DIVIDER = '/';
        /// <summary>
        /// Told through UpdatePaymentMethod once the card details have been stored on the view
        /// model.
        /// </summary>
        INativeBookingSummaryPaymentFragment SummaryPaymentListener;
        /// <summary>
        /// Outcomes of the most recent confirm click. Each flag is recomputed on every click before
        /// the flags are combined.
        /// </summary>
        private bool isValidCard;
        private bool isValidCVV;
        private bool isValidExpiryDate;
        /// <summary>
        /// Set to true only in ConfirmButton_Click when a card type is shown. Nothing in this class
        /// sets it back to false.
        /// </summary>
        bool IsCardSelected;
        /// <summary>
        /// When no supported list is given, a one-entry list holding an unselected "Visa" is built
        /// and also assigned to the view model's LstSupportedCreditCards. On that path
        /// nativeBookingViewModel1 must be non-null, because its property is written.
        /// </summary>
        public NativeBookingPaymentCardGuaranteeFragment(int containerViewId1, NativeBookingViewModel nativeBookingViewModel1, List<CardSupported> CardsSupported1, INativeBookingSummaryPaymentFragment SummaryPaymentListener1)
        {
            containerViewId = containerViewId1;
            nativebookingviewmodel = nativeBookingViewModel1;
            if(CardsSupported1!=null)
            {
                CardsSupported = CardsSupported1;
            }
            else
            {
                CardsSupported = new List<CardSupported>();
                CardSupported cardSupported = new CardSupported();
                cardSupported.CardType = "Visa";
                cardSupported.IsSelectedCard = false;
                CardsSupported.Add(cardSupported);
                nativebookingviewmodel.LstSupportedCreditCards = CardsSupported;
            }
            SummaryPaymentListener = SummaryPaymentListener1;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.native_booking_payment_card_guarantee_activity, container, false); 
            // Reads the host Activity's window, so the fragment must already be attached at this
            // point.
            ChangeStatusBarColor();   
            // InitializeView has to run before InitializeData, because InitializeData writes
            // labels, hints and restored card fields into the views that InitializeView finds.
            InitializeView(view);
            InitializeData();
            return view;
        }

        private void InitializeView(View view)
        {
            BackButton = view.FindViewById<ImageView>(Resource.Id.imageViewReverseButton);
            TitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NBPaymentCardname);
            NeedCreditCardMsg = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NeedCreditCardMsg);
            CardTypeTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CardType);
            NameOnCardTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NameOnCard);
            CardNumberTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CardNumber);
            ExpirationDateTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ExpirationDate);
            CVVTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CVV);
            NameOnCardEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.NameOnCardEditTextbox);
            CardnumberEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.CardNumberEditTextbox);
            ExpirationDateEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.ExpirationDateEditTextbox);
            CVVEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.CVVEditTextbox);
            ConfirmButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.confirmPayButton);
            ConfirmButton.Click += ConfirmButton_Click;
            CreditCardTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.spinnerValueTextView);
            CreditCardTextView.Clickable = true;
            CreditCardTextView.Click += CreditCardTextView_Click;
            SelectCardErrorMsg = view.FindViewById<DalvirenCustomTextView>(Resource.Id.cardTypeErrorMsg);
            NameErrorMsg = view.FindViewById<DalvirenCustomTextView>(Resource.Id.nameErrorMsg);
            CreditCardErrorMsg = view.FindViewById<DalvirenCustomTextView>(Resource.Id.creditCardErrorMsg);
            CVVErrorMsg = view.FindViewById<DalvirenCustomTextView>(Resource.Id.cvvErrorMsg);
            ExpiryDateErrorMsg = view.FindViewById<DalvirenCustomTextView>(Resource.Id.expiryDateErrorMsg);

            var paymentCardForm = view.FindViewById<LinearLayout>(Resource.Id.paymentCardForm);
            // Only Facebook sign-ins drop the form's padding. Every other login type keeps the
            // padding from the layout.
            if (nativebookingviewmodel?.LoginType == LoginType.Facebook)
            {
                paymentCardForm.SetPadding(0,0,0,0);
            }

            nativebookingviewmodel.PaymentInfoModel.ProcessCardTypesAccordingToVoucherCCBinPromo();
            // Apartments where the card is optional get a fixed English message. All others get
            // the localized guarantee text from the language bundle.
            if (nativebookingviewmodel.ApartmentInfoModel.IsCCOptionalPayment)
            {
                NeedCreditCardMsg.Text = "Booking is guaranteed to company. No deposit is required at the time of booking. We accept credit card or cash payment upon check-in.";
            }
            else
            {
                NeedCreditCardMsg.Text = nativebookingviewmodel.Language.NB_Payment_Method_CC_guarantee_we_need_your_credit_card_details_message;
            }

            // A single watcher serves every registered view. AfterTextChanged acts only on the
            // four editable fields, choosing among them by focus.
            CardnumberEditText.AddTextChangedListener(this);
            ExpirationDateEditText.AddTextChangedListener(this);
            CreditCardTextView.AddTextChangedListener(this);
            CVVEditText.AddTextChangedListener(this);
            NameOnCardEditText.AddTextChangedListener(this);
        }

        /// <summary>
        /// Each field is checked on its own instead of stopping at the first failure, so a single
        /// click shows or hides every error label. Saving goes ahead only when all the conditions
        /// at the end hold.
        /// </summary>
        private void ConfirmButton_Click(object sender, EventArgs e)
        {
              if (!string.IsNullOrEmpty(CreditCardTextView.Text))
              {
                IsCardSelected = true;
                  SelectCardErrorMsg.Visibility = ViewStates.Gone;
              }
              else
              {
                  SelectCardErrorMsg.Visibility = ViewStates.Visible;
                  SelectCardErrorMsg.Text = nativebookingviewmodel.Language.NB_Payment_Method_Required_field;
              }
              if(string.IsNullOrEmpty(NameOnCardEditText.Text))
                {
                NameErrorMsg.Visibility = ViewStates.Visible;
                    NameErrorMsg.Text = nativebookingviewmodel.Language.NB_Payment_Method_Required_field;

              }
              else
              {
                  NameErrorMsg.Visibility = ViewStates.Gone;
              }

              if (string.IsNullOrEmpty(CardnumberEditText.Text))
              {
                  isValidCard = false;
                  CreditCardErrorMsg.Visibility = ViewStates.Visible;
                  CreditCardErrorMsg.Text = nativebookingviewmodel.Language.NB_Payment_Method_Required_field;
              }
              else
              {
                  // The number is checked against the card type the user picked, not against a
                  // type detected from the digits. It is passed in with its grouping spaces.
                  isValidCard= ValidateCreditCardType(CreditCardTextView.Text);
                  if (isValidCard)
                  {
                      CreditCardErrorMsg.Visibility = ViewStates.Gone;
                   }
                   else
                   {
                      CreditCardErrorMsg.Visibility = ViewStates.Visible;
                      CreditCardErrorMsg.Text = nativebookingviewmodel.Language.NB_Payment_Method_enter_a_valid_card_number;
                      
                  }
              }

            if (TextUtils.IsEmpty(ExpirationDateEditText.Text))
            {
                ExpiryDateErrorMsg.Visibility = ViewStates.Visible;
                ExpiryDateErrorMsg.Text = nativebookingviewmodel.Language.NB_Payment_Method_Required_field;
                isValidExpiryDate= false;
            }
            else
            {
                // Besides the format and month range, this also rejects a card that expires before
                // the check-in date.
                if (IsValidExpirationDate())
                {
                    isValidExpiryDate = true;
                    ExpiryDateErrorMsg.Visibility = ViewStates.Gone;
               }
               else
                {
                    isValidExpiryDate = false;
                    ExpiryDateErrorMsg.Visibility = ViewStates.Visible;
                    ExpiryDateErrorMsg.Text = nativebookingviewmodel.Language.NB_Payment_Method_invalid_expiration_date;
               }
            }

              if (string.IsNullOrEmpty(CVVEditText.Text))
              {
                  isValidCVV = false;
                  CVVErrorMsg.Visibility = ViewStates.Visible;
                  CVVErrorMsg.Text = nativebookingviewmodel.Language.NB_Payment_Method_Required_field;
              }
              else
              {
                  // Only the length is tested here. See IsCVVNUmberValid.
                  if(IsCVVNUmberValid())
                  {
                     CVVErrorMsg.Visibility = ViewStates.Gone;
                     isValidCVV = true;
                  }
                  else
                  {
                      isValidCVV = false;
                      CVVErrorMsg.Visibility = ViewStates.Visible;
                      CVVErrorMsg.Text = nativebookingviewmodel.Language.NB_Payment_Method_CCV_is_invalid;
                  }

              }
            if (IsCardSelected && !string.IsNullOrEmpty(NameOnCardEditText.Text) && isValidCard && isValidExpiryDate && isValidCVV)
              {
                // A non-null result sends saving through the server's promo check on the card
                // number. If that succeeds, it reaches the same HandleConfirmButtonClick as the
                // direct path below.
                CcbinsupportedCard ccBinSupportedCard = nativebookingviewmodel.PromoCodeAppliedAndCCbinSupported();
                if (ccBinSupportedCard != null)
                {
                    CallPromoValidationApiOnConfirmClick(CardnumberEditText.Text);
                }
                else
                {
                    // On the direct path the save is synchronous, so the loader is shown and
                    // stopped around it on the same thread.
                    DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, false);
                    HandleConfirmButtonClick();
                    DalvirenProgressIndicator.Instance.StopLoader();
                }
              }
            
        }

        /// <summary>
        /// Builds a new CardInformation from the current field text, replacing any earlier one on
        /// the view model. The number is stored without spaces, so "4111 1111 1111 1111" becomes
        /// "4111111111111111"; FormatCreaditCardNumber splits it again when the screen reopens. It
        /// ends with OnBackPressed, so it must be the last step of a confirm.
        /// </summary>
        private void HandleConfirmButtonClick()
        {
            var cardInformation = new CardInformation();
            string creditCardNumber = CardnumberEditText.Text.ToString();
            creditCardNumber = creditCardNumber.Replace(" ", "");
            cardInformation.CardNumber = creditCardNumber;
            cardInformation.ExpireDate = ExpirationDateEditText.Text;
            cardInformation.SeriesCode = CVVEditText.Text;
            cardInformation.CardHolderName = NameOnCardEditText.Text;
            cardInformation.CardCode = CreditCardTextView.Text;
            // The display name is the last four characters of the spaced text. With four-digit
            // groups these are the last four digits. Shorter text is used whole.
            cardInformation.CreditCardDisplayName = CardnumberEditText.Text.Substring(System.Math.Max(0, CardnumberEditText.Text.Length - 4));
            nativebookingviewmodel.PaymentInfoModel.CardInformation = cardInformation;
            // The listener is told before the screen leaves, while the new CardInformation is
            // already in place.
            SummaryPaymentListener.UpdatePaymentMethod();

            Activity.OnBackPressed();
        }

        /// <summary>
        /// An async void handler: the click handler has already returned before the response
        /// arrives. The card number is sent with its grouping spaces, and the loader is stopped
        /// only after the response is handled.
        /// </summary>
        private async void CallPromoValidationApiOnConfirmClick(string cardnumber)
        { 
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(base.Activity, false);
            NativeBookingPromotionCodeCCBinResponse response = await nativebookingviewmodel.IsPromotionCodeValidForCCBin(cardnumber);
            HandlePromotionCallResponse(response);
            DalvirenProgressIndicator.Instance.StopLoader();
        }
        /// <summary>
        /// A null or empty ErrorCode counts as success and saves the card. Otherwise the server's
        /// ErrorDescription is shown under the card number. For a null response the label is made
        /// visible with the null-conditional result as its text, which is null.
        /// </summary>
        private void HandlePromotionCallResponse(NativeBookingPromotionCodeCCBinResponse response)
        {
            if(response != null)
            {
                if(string.IsNullOrEmpty(response?.ErrorCode))
                {
                    HandleConfirmButtonClick();
                }
                else
                {
                  CreditCardErrorMsg.Visibility = ViewStates.Visible;
                  CreditCardErrorMsg.Text = response?.ErrorDescription;
                }
            }
            else
            {
                CreditCardErrorMsg.Visibility = ViewStates.Visible;
                CreditCardErrorMsg.Text = response?.ErrorDescription;
            }
        }  

        /// <summary>
        /// Maps the card type's display name to a ConsoleApp.CardType and hands the number to
        /// CreditCardLuhnAlgo.IsValid. "American Express" and "AmericanExpress" both map to
        /// AmericanExpress. Any other name returns true without the number being checked.
        /// </summary>
        private bool ValidateCreditCardType(string ccType)
        {
            var ccValid = false;

            switch (ccType)
            {
                case "MasterCard":
                  ccValid = ConsoleApp.CreditCardLuhnAlgo.IsValid(CardnumberEditText.Text, ConsoleApp.CardType.MasterCard);
                  return ccValid;

                case "Visa":
                    ccValid = ConsoleApp.CreditCardLuhnAlgo.IsValid(CardnumberEditText.Text, ConsoleApp.CardType.Visa);
                    return ccValid;
                case "American Express":
                    ccValid = ConsoleApp.CreditCardLuhnAlgo.IsValid(CardnumberEditText.Text, ConsoleApp.CardType.AmericanExpress);
                    return ccValid;
                case "AmericanExpress":
                    ccValid = ConsoleApp.CreditCardLuhnAlgo.IsValid(CardnumberEditText.Text, ConsoleApp.CardType.AmericanExpress);
                    return ccValid;
                case "Union Pay":
                    ccValid = ConsoleApp.CreditCardLuhnAlgo.IsValid(CardnumberEditText.Text, ConsoleApp.CardType.UnionPay);
                    return ccValid;
                case "Diners Club":
                    ccValid = ConsoleApp.CreditCardLuhnAlgo.IsValid(CardnumberEditText.Text, ConsoleApp.CardType.Diners);
                    return ccValid;
                case "JCB":
                    ccValid = ConsoleApp.CreditCardLuhnAlgo.IsValid(CardnumberEditText.Text, ConsoleApp.CardType.JCB);
                    return ccValid;
                default:
                    ccValid = true;
                    return ccValid;
               
            }
        }

        /// <summary>
        /// Opens the picker with the supported list, the current selection and this fragment, so
        /// the chosen type can come back through CallAfterSelectingCard.
        /// </summary>
        private void CreditCardTextView_Click(object sender, EventArgs e)
        {
            NativeBookingSelectCardBottomSheet nativebookingselectcardbottomsheet= new NativeBookingSelectCardBottomSheet(base.Activity, CardsSupported,this,CreditCardTextView.Text, nativebookingviewmodel.Language);
            nativebookingselectcardbottomsheet.ShowBootomSheetDialog();
        }

        private void InitializeData()
        {
            ConfirmButton.Text = nativebookingviewmodel.Language.NB_Payment_Method_confirm;
            TitleTextView.Text = nativebookingviewmodel.Language.NB_Payment_Method_CC_title;
            BackButton.Clickable = true;
            BackButton.Click += BackButton_Click;
            CreditCardTextView.Hint = nativebookingviewmodel.Language.NB_Payment_Method_select_a_card_type;
            CreditCardTextView.SetHintTextColor(Color.Black);
            NameOnCardEditText.Hint = nativebookingviewmodel.Language.NB_Payment_Method_name_on_card_hint_text;
            CardnumberEditText.Hint = nativebookingviewmodel.Language.NB_Payment_Method_card_number_hint_text;
            ExpirationDateEditText.Hint = nativebookingviewmodel.Language.NB_Payment_Method_MM_YY;
            CVVEditText.Hint = nativebookingviewmodel.Language.NB_Payment_Method_CCV_hint_text;

            SpannableStringBuilder span = new SpannableStringBuilder();

            string cardTypeTextView = nativebookingviewmodel.Language.NB_Payment_Method_card_type;
            string nameOnCardTextView = nativebookingviewmodel.Language.NB_Payment_Method_name_on_card;
            string cardNumberTextView = nativebookingviewmodel.Language.NB_Payment_Method_card_number;
            string expirationDateTextView = nativebookingviewmodel.Language.NB_Payment_Method_expiration_date;
            string cvvTextView = nativebookingviewmodel.Language.NB_Payment_Method_CCV;

            // Each field label has its final character, and only that one, drawn in a fixed
            // colour; the span runs from Length - 1 to Length.
            var colourSpan = new SpannableString(cardTypeTextView);
            colourSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), cardTypeTextView.Length - 1, cardTypeTextView.Length, 0);
            CardTypeTextView.SetText(colourSpan, TextView.BufferType.Spannable);

            colourSpan = new SpannableString(nameOnCardTextView);
            colourSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), nameOnCardTextView.Length - 1, nameOnCardTextView.Length, 0);
            NameOnCardTextView.SetText(colourSpan, TextView.BufferType.Spannable);

            colourSpan = new SpannableString(cardNumberTextView);
            colourSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), cardNumberTextView.Length - 1, cardNumberTextView.Length, 0);
            CardNumberTextView.SetText(colourSpan, TextView.BufferType.Spannable);

            colourSpan = new SpannableString(expirationDateTextView);
            colourSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), expirationDateTextView.Length - 1, expirationDateTextView.Length, 0);
            ExpirationDateTextView.SetText(colourSpan, TextView.BufferType.Spannable);

            colourSpan = new SpannableString(cvvTextView);
            colourSpan.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), cvvTextView.Length - 1, cvvTextView.Length, 0);
            CVVTextView.SetText(colourSpan, TextView.BufferType.Spannable);
            // Restores a card saved earlier on the view model. The stored number has no spaces, so
            // it is regrouped for display. CallAfterSelectingCard is not called here, so the card
            // number length filter stays as the layout sets it until a type is picked.
            if (nativebookingviewmodel.PaymentInfoModel.CardInformation != null)
            {
                CardnumberEditText.Text = FormatCreaditCardNumber(nativebookingviewmodel.PaymentInfoModel.CardInformation?.CardNumber);
                ExpirationDateEditText.Text = nativebookingviewmodel.PaymentInfoModel.CardInformation?.ExpireDate;
                CVVEditText.Text = nativebookingviewmodel.PaymentInfoModel.CardInformation?.SeriesCode;
                NameOnCardEditText.Text = nativebookingviewmodel.PaymentInfoModel.CardInformation?.CardHolderName;
                CreditCardTextView.Text = nativebookingviewmodel.PaymentInfoModel.CardInformation?.CardCode;
            }

            ConfirmButton.Enabled = true;
        }

        /// <summary>
        /// Adds a space after every fourth character except at the very end. "12345678" gives "1234
        /// 5678", with no trailing space because of the (i + 1) != length test, and "123456789"
        /// gives "1234 5678 9". Null or empty input returns null.
        /// </summary>
        private string FormatCreaditCardNumber(string cardNumber)
        {
            if (!string.IsNullOrEmpty(cardNumber))
            {
                int length = cardNumber.Length;
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < length; i++)
                {
                    sb.Append(cardNumber[i]);
                    if ((i + 1) % 4 == 0 && (i + 1) != length)
                    {
                        sb.Append(space);
                    }
                }
                return sb.ToString();
            }
            return null;
        }

        /// <summary>
        /// The host must be a DashboardActivity. The ?. only guards against a null Activity, not
        /// against a different activity type.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();
            DashboardActivity activity = (DashboardActivity)Activity;
            activity?.HideTabBar();
        }

        private void ChangeStatusBarColor()
        {
            // Status bar colouring needs Lollipop or later. On older versions the whole method
            // returns early, including the tab bar hiding.
            if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
            {
                return;
            }

            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            // This assignment replaces any other system UI visibility flags already set on the
            // decor view.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.app_primary)));

            DashboardActivity activity = (DashboardActivity)Activity;
            activity?.HideTabBar();
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }

        private bool IsValidExpirationDate()
        {
            bool IsValidExpiryDate = false;
            if (!string.IsNullOrEmpty(ExpirationDateEditText.Text))
            {
                int expiryMonth = 0;
                try
                {
                    // A parse failure or text shorter than two characters leaves expiryMonth at 0,
                    // which the range check then rejects. For example, "1/" is rejected as a
                    // single-digit month.
                    expiryMonth = int.Parse(ExpirationDateEditText.Text.Substring(0, 2));
                }
                catch { }
                if (expiryMonth > 0 && expiryMonth <= 12)
                {
                    // A writable copy of the current culture. With TwoDigitYearMax set to 2099,
                    // every "yy" value parses into 2000–2099, so "35" becomes 2035.
                    CultureInfo format = new CultureInfo(CultureInfo.CurrentCulture.LCID);

                    format.Calendar.TwoDigitYearMax = 2099;

                    if (ExpirationDateEditText.Text.Contains("/"))
                    {
                        string expiryYear = ExpirationDateEditText.Text.Substring(ExpirationDateEditText.Text.LastIndexOf('/') + 1);
                        // The year needs at least two characters after the last slash, so "12/2"
                        // is rejected before any parsing.
                        if (string.IsNullOrEmpty(expiryYear) || expiryYear.ToCharArray().Count() < 2)
                        {
                            IsValidExpiryDate = false;
                        }
                        else
                        {
                            DateTime dateTime = DateTime.ParseExact(ExpirationDateEditText.Text, "MM/yy", format);
                                    
                            // ParseExact gives the first day of the month. Adding DaysInMonth - 1
                            // moves to the last day: "02/24" gives 1 Feb 2024, DaysInMonth is 29,
                            // plus 28 days gives 29 Feb 2024.
                            var lastDay = DateTime.DaysInMonth(dateTime.Year, dateTime.Month);
                            dateTime = dateTime.AddDays(lastDay - 1); //decrease 1 day to extend expire date of card till last date of month
                            var checkInDateTime = nativebookingviewmodel.CheckInDate;
                            // Valid only when the last day of the expiry month is not earlier than
                            // the view model's CheckInDate. A card that expires in the check-in
                            // month can therefore still pass.
                            if (dateTime >= checkInDateTime)
                            {
                                IsValidExpiryDate = true;
                            }
                            else
                            {
                                IsValidExpiryDate = false;
                            }
                        }

                    }
                    else
                    {
                        IsValidExpiryDate = false;
                    }
                }
                else
                {
                    IsValidExpiryDate = false;
                }               
            }
            else
            {
                IsValidExpiryDate = false;
            }
            return IsValidExpiryDate;
        }
        /// <summary>
        /// Only length is checked: 3 or 4 characters, of any kind, for every card type. Empty text
        /// returns false.
        /// </summary>
        private bool IsCVVNUmberValid()
        {
            bool IsValidCVV = false;
            if (!string.IsNullOrEmpty(CVVEditText.Text))
            {
                if(CVVEditText.Text.Length==3 || CVVEditText.Text.Length==4)
                {
                    IsValidCVV = true;
                }
                else
                {
                    IsValidCVV = false;
                }
            }
            return IsValidCVV;
        }
    /// <summary>
    /// Choosing a different type (ignoring case) wipes the number, expiry, CVV and name. The first
    /// selection, or picking the same type again, keeps them. The length filter is then 18 for
    /// exactly "AmericanExpress" (15 digits plus 3 grouping spaces) and 19 for everything else (16
    /// digits plus 3 spaces). SetFilters replaces any filters the field had.
    /// </summary>
    public void CallAfterSelectingCard(string cardtype)
        {
            if(!string.IsNullOrEmpty(CreditCardTextView.Text) && !cardtype.Equals(CreditCardTextView.Text,StringComparison.OrdinalIgnoreCase))
            {
                ClearCardDetails();
            }
            CreditCardTextView.Text = cardtype;
            SelectCardErrorMsg.Visibility = ViewStates.Gone;
            if (!string.IsNullOrEmpty(cardtype) && cardtype.Equals("AmericanExpress"))
            {
                var maxLength = 18;
                CardnumberEditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(maxLength) });
            }
            else
            {
                var maxLength = 19;
                CardnumberEditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(maxLength) });
            }
            
        }

        private void ClearCardDetails()
        {
            CardnumberEditText.Text = string.Empty;
            ExpirationDateEditText.Text = string.Empty;
            CVVEditText.Text = string.Empty;
            NameOnCardEditText.Text = string.Empty;
        }

        /// <summary>
        /// Android calls this for every watched view, and the focused field decides the branch, so
        /// text set in code while none of these fields has focus is not reformatted. Edits made to
        /// s here trigger this method again; each branch stops once the text has reached its target
        /// shape.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
            if (CardnumberEditText.HasFocus)
            {
                CreditCardErrorMsg.Visibility = ViewStates.Gone;
                // Backspace case: "1234 5" cut to "1234 " has length 5 and ends in a space, so
                // that space is deleted, leaving "1234".
                if (s.Length() > 0 && (s.Length() % 5) == 0)
                {
                    char ch = s.CharAt(s.Length() - 1);
                    if (space == ch)
                    {
                        s.Delete(s.Length() - 1, s.Length());
                    }
                }
                // Typing case: "12345" has length 5 and ends in a digit, so a space goes in before
                // the last digit, giving "1234 5". The new length is not a multiple of 5, so the
                // call this edit triggers changes nothing.
                if (s.Length() > 0 && (s.Length() % 5) == 0)
                {
                    char c = s.CharAt(s.Length() - 1);
                    // Requiring at most 3 space-separated parts limits grouping to four groups.
                    // "1234 5678 90123" splits into 3 parts and becomes "1234 5678 9012 3".
                    if (Character.IsDigit(c) && TextUtils.Split(s.ToString(), Java.Lang.String.ValueOf(space)).Length <= 3)
                    {
                        s.Insert(s.Length() - 1, Java.Lang.String.ValueOf(space));
                    }
                }
            }
            else if (ExpirationDateEditText.HasFocus)
            {
                ExpiryDateErrorMsg.Visibility = ViewStates.Gone;
              HandleCreditCardInputDateValidation(s);
            }
            else if(NameOnCardEditText.HasFocus)
            {
                NameErrorMsg.Visibility = ViewStates.Gone;
            }
            else if(CVVEditText.HasFocus)
            {
                CVVErrorMsg.Visibility = ViewStates.Gone;
            }

        }


        /// <summary>
        /// Text already in the 00/00 shape is left alone. Anything else is rebuilt from its first
        /// four digits: typing a third digit turns "123" into "12/3", and "1a2b25" becomes "12/25".
        /// </summary>
        private void HandleCreditCardInputDateValidation(IEditable s)
        {
            if (!isInputCorrect(s, NativeBookingPaymentCardGuaranteeFragment.CARD_DATE_TOTAL_SYMBOLS, NativeBookingPaymentCardGuaranteeFragment.CARD_DATE_DIVIDER_MODULO, NativeBookingPaymentCardGuaranteeFragment.CARD_DATE_DIVIDER))
            {
                s.Replace(0, s.Length(), concatString(getDigitArray(s, NativeBookingPaymentCardGuaranteeFragment.CARD_DATE_TOTAL_DIGITS), NativeBookingPaymentCardGuaranteeFragment.CARD_DATE_DIVIDER_POSITION, NativeBookingPaymentCardGuaranteeFragment.CARD_DATE_DIVIDER));
            }
        }

        /// <summary>
        /// Collects digits in order and skips other characters, stopping after size digits.
        /// Unfilled slots stay '\0', which concatString treats as empty. With size 4, "1/" gives
        /// ['1','\0','\0','\0'].
        /// </summary>
        private char[] getDigitArray(IEditable s, int size)
        {
            var digits = new char[size];
            for (int i = 0, index = 0; index < s.Length() && i < size; index++)
            {
                char current = s.CharAt(index);
                if (char.IsDigit(current))
                {
                    digits[i] = current;
                    i++;
                }
            }
            return digits;
        }

        /// <summary>
        /// Appends each non-'\0' slot. A divider follows a slot when (i + 1) is a multiple of
        /// dividerPosition and is not the last slot. With dividerPosition 2 and four slots, only
        /// index 1 qualifies, so at most one '/' appears, right after the second digit, and only if
        /// that digit exists: ['1','\0','\0','\0'] gives "1".
        /// </summary>
        private string concatString(char[] digits, int dividerPosition, char divider)
        {
            var formatted = new System.Text.StringBuilder();

            for (int i = 0; i < digits.Length; i++)
            {
                if (digits[i] != 0)
                {
                    formatted.Append(digits[i]);
                    if ((i > 0) && ((i + 1) < digits.Length) && (((i + 1) % dividerPosition) == 0))
                    {
                        formatted.Append(divider);
                    }
                }
            }

            return formatted.ToString();
        }

        /// <summary>
        /// Index 2, where (i + 1) % 3 == 0, must hold the divider; every other index must hold a
        /// digit, and the length may be at most 5. So "12", "12/" and "12/34" pass, while "123"
        /// fails at index 2 and "1/" fails at index 1.
        /// </summary>
        private bool isInputCorrect(IEditable s, int size, int dividerPosition, char divider)
        {
            bool isCorrect = s.Length() <= size;
            for (int i = 0; i < s.Length(); i++)
            {
                if (i > 0 && (i + 1) % dividerPosition == 0)
                {
                    isCorrect &= divider == s.CharAt(i);
                }
                else
                {
                    isCorrect &= char.IsDigit(s.CharAt(i));
                }
            }

            return isCorrect;
        }


        private bool isNumberChar(char str)
        {
            return char.IsNumber(str);
        }

        /// <summary>
        /// Required by ITextWatcher. All the formatting happens after the change, in
        /// AfterTextChanged.
        /// </summary>
        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
        }

        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
        }
    }
}
