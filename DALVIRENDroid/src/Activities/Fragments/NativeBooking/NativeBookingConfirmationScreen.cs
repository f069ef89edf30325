/*
 * Shows the result of a finished booking as an Android support fragment. It inflates a
 * confirmation layout, caches its views, and fills them with localized labels and values from a
 * booking view model held in a field. Which charge rows, currency rows and payment block appear
 * depends on payment-mode flags on the apartment info model, tested in a fixed order. Handlers let
 * the user add the stay to the device calendar, expand or collapse a long special request, and go
 * back. When destroyed, it restores the status bar, shows the tab bar, clears shared booking state
 * and, on a modify-and-confirm journey, removes reservation fragments from the fragment manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Adapters.NativeBookingAdapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Java.Util;
using Microsoft.AppCenter.Analytics;
using static Android.Provider.CalendarContract;
using Android.Graphics;
using static Android.OS.Build;
using Android.Text.Style;
using Android.Text;
using Android.Text.Method;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Helpers;
using Android.Support.V7.Widget;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    /// <summary>
    /// Takes its data from the view model passed to the two-argument constructor; every screen
    /// method reads it through the nativebookingviewmodel field.
    /// </summary>
    public class NativeBookingConfirmationScreen : Android.Support.V4.App.Fragment
    {

        /// <summary>
        /// Shared view model that this screen both reads and changes: the constructor sets a flag
        /// on it, and OnDestroy resets parts of its state.
        /// </summary>
        private NativeBookingViewModel nativebookingviewmodel;

        //View Intilization

        DalvirenCustomTextView TitleText, PurchaseTitleTV, ConfirmationEmailMsg, PropertyNameTV, PropertyAddressTV, PropertyContactNoTV, MoreDetailsTV;
        DalvirenCustomTextView CheckInTitle, CheckOutTitle, CheckInValue, CheckoutValue;
        DalvirenCustomTextView NoOfRoomsTV, NoOfGuestTV, NoOfRoomsValue, NoOfGuestValue;
        DalvirenCustomTextView GuestNameTitle, GuestNameValue;
        DalvirenCustomTextView TotalChargesTitle, TotalChargesValue, AmountPaidTitle, AmountPaidValue, SummaryOfChargesTV;
        DalvirenCustomTextView OutStandingAmountTV, OutStandingAmtValue, PreferredCurrencyTV, PreferredCurrencyValue, AlternateCurrencyText;
        DalvirenCustomTextView AddToCalendarTV, PointsEarningTV;
        DalvirenCustomTextView SpecialRequestTitle, SpecialRequestValue;
        DalvirenCustomTextView PaymentInformationTitle,PaymentDisplayName , CardEndingTV, PaymentDescTV;
        RecyclerView roomdescRecyclerView;
        DalvirenCustomButton BackToHomeButton;
        ImageView CardImage;
        private int containerViewId;
        /// <summary>
        /// First entry of the search result's property list; it supplies the property name, address
        /// and phone, and the title of the calendar event.
        /// </summary>
        private BookingPropertyList SelectedProperty;
        LinearLayout TotalChargesLL, OutstandingAmtLL, PaymentInfoLayout , PointsEarnedLayout;
        private RelativeLayout TCAmountPaidRL , PreferredCurrencyLayout,CardInfoLayout;

        /// <summary>
        /// True while the special request text is clamped to two lines; set by the post-layout
        /// check in InitializeData and flipped by MoreDetailsEXpandCollapse.
        /// </summary>
        private bool isTextCollapsed;
        private RelativeLayout AddToCalenderLayout;

        /// <summary>
        /// Leaves the view model and selected property unset, so the screen gets its data only
        /// through the other constructor.
        /// </summary>
        public NativeBookingConfirmationScreen()
        {
        }

        /// <summary>
        /// Stores the container id and view model, then picks the first property from the booking
        /// search response as the one being confirmed.
        /// </summary>
        public NativeBookingConfirmationScreen(int containerViewId, NativeBookingViewModel nativeBookingViewModel)
        {
            this.containerViewId = containerViewId;
            nativebookingviewmodel = nativeBookingViewModel;
            SelectedProperty = nativebookingviewmodel?.ApartmentInfoModel?. BookingSearchResultResponse?.PropertyList[0];
            // Records on the shared view model that the booking flow has reached its confirmation
            // step.
            nativebookingviewmodel.IsuserReachedToConfirmationNativeBooking = true;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Order matters: InitializeView must assign the view fields before InitializeData writes
        /// text and visibility into them.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.N_NativeBookingConfirmation, container, false);
            InitializeView(view);
            ChangeStatusBarColor();
            InitializeData();
            return view;
        }

        /// <summary>
        /// Looks up every view from the inflated layout by resource id and wires the back button;
        /// it sets no data except the summary padding for guest users.
        /// </summary>
        private void InitializeView(View view)
        {
            SummaryOfChargesTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SummaryOfChargesTV);
            AddToCalendarTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AddToCalendarTV);
            AddToCalenderLayout = view.FindViewById<RelativeLayout>(Resource.Id.AddToCalenderLayout);
            TitleText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleText);
            PurchaseTitleTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PurchaseTitleTV);
            ConfirmationEmailMsg = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ConfirmationEmailMsg);
            PropertyNameTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PropertyNameTV);
            PropertyAddressTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PropertyAddressTV);
            PropertyContactNoTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PropertyContactNoTV);
            CheckInTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CheckInTitle);
            CheckOutTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CheckOutTitle);
            CheckInValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CheckInValue);
            CheckoutValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CheckoutValue);
            NoOfRoomsTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NoOfRoomsTV);
            NoOfGuestTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NoOfGuestTV);
            NoOfRoomsValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NoOfRoomsValue);
            NoOfGuestValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NoOfGuestValue);
            GuestNameTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.GuestNameTitle);
            GuestNameValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.GuestNameValue);
            TotalChargesTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalChargesTitle);
            TotalChargesValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalChargesValue);
            AmountPaidTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountPaidTitle);
            AmountPaidValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountPaidValue);
            OutStandingAmountTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.OutStandingAmountTV);
            OutStandingAmtValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.OutStandingAmtValue);
            PreferredCurrencyTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PreferredCurrencyTV);
            PreferredCurrencyValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PreferredCurrencyValue);
            AlternateCurrencyText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AlternateCurrencyText);
            PointsEarningTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PointsEarningTV);
            SpecialRequestTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SpecialRequestTitle);
            SpecialRequestValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SpecialRequestValue);
            MoreDetailsTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MoreDetailsTV);
            PaymentInformationTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PaymentInformationTitle);
            PaymentDisplayName = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PaymentDisplayName);
            CardEndingTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CardEndingTV);
            PaymentDescTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PaymentDescTV);
            CardImage = view.FindViewById<ImageView>(Resource.Id.CardImage);
            BackToHomeButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.BackToHomeButton);
            // The handler is attached to the button instance of this inflation, so each newly
            // created view gets its own subscription.
            BackToHomeButton.Click += BackButton_Click;
            TotalChargesLL = view.FindViewById<LinearLayout>(Resource.Id.TotalChargesLL);
            OutstandingAmtLL = view.FindViewById<LinearLayout>(Resource.Id.OutstandingAmtLL);
            TCAmountPaidRL = view.FindViewById<RelativeLayout>(Resource.Id.TCAmountPaidRL);
            PaymentInfoLayout = view.FindViewById<LinearLayout>(Resource.Id.PaymentInfoLayout);
            roomdescRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.SummaryOfRoomRecycle);
            // Keeps the room summary list out of nested scroll handling with any scrolling parent.
            roomdescRecyclerView.NestedScrollingEnabled = false;

          PreferredCurrencyLayout = view.FindViewById<RelativeLayout>(Resource.Id.PreferredCurrencyLayout);

            // A LinearLayoutManager built from just a context lays its rows out vertically.
            LinearLayoutManager grdLayoutManager = new LinearLayoutManager(Activity);
            roomdescRecyclerView.SetLayoutManager(grdLayoutManager);

            PointsEarnedLayout = view.FindViewById<LinearLayout>(Resource.Id.PointsEarnedLayout);
            CardInfoLayout = view.FindViewById<RelativeLayout>(Resource.Id.CardInfoLayout);
            var SummaryOfChargesL = view.FindViewById<LinearLayout>(Resource.Id.SummaryOfChargesll);

            // Only guest logins lose the padding on the summary-of-charges container; other logins
            // keep the layout's padding.
            if (nativebookingviewmodel?.LoginType == LoginType.Guest)
                SummaryOfChargesL.SetPadding(0, 0, 0, 0);            
            
        }

        /// <summary>
        /// Binds labels and values, attaches click handlers, and then picks which payment and
        /// currency sections are visible from the payment-mode flags.
        /// </summary>
        private void InitializeData()
        {
            AddToCalenderLayout.Clickable = true;
            AddToCalenderLayout.Click += AddToCalenderLayout_Click;
            TitleText.Text = nativebookingviewmodel.Language.NB_Confirmation_title;
            PurchaseTitleTV.Text = nativebookingviewmodel.Language.NB_Confirmation_you_are_all_set_for_your_stay;
            ConfirmationEmailMsg.Text = nativebookingviewmodel.PaymentInfoModel.ConfirmationEmailMsg;
            PropertyNameTV.Text = SelectedProperty.PropertyName;
            PropertyAddressTV.Text = SelectedProperty.Address;
            PropertyContactNoTV.Text = SelectedProperty.Phone;
            CheckInTitle.Text = nativebookingviewmodel.Language.NB_Confirmation_check_in;
            CheckOutTitle.Text = nativebookingviewmodel.Language.NB_Confirmation_check_out;
            CheckInValue.Text   = nativebookingviewmodel.PaymentInfoModel.DisplayCheckInDate;
            CheckoutValue.Text = nativebookingviewmodel.PaymentInfoModel.DisplayCheckOutDate;
            GuestNameTitle.Text = nativebookingviewmodel.Language.NB_Confirmation_guest_name;
            // Given and surname are joined with one space, e.g. "Ana" and "Lee" give "Ana Lee".
            GuestNameValue.Text = nativebookingviewmodel.PaymentInfoModel.GuestInformation.GivenName +" "+ nativebookingviewmodel.PaymentInfoModel.GuestInformation.Surname;
            AddToCalendarTV.Text = nativebookingviewmodel.Language.NB_Confirmation_add_to_calendar;
            SummaryOfChargesTV.Text = nativebookingviewmodel.Language.NB_Confirmation_summary_of_charges;
            TotalChargesTitle.Text = nativebookingviewmodel.Language.NB_Confirmation_total_charges_incl_tax;
            // The amount values start empty and are filled only by the payment-mode branch further
            // down; if no branch matches, they stay empty.
            TotalChargesValue.Text = "";
            AmountPaidTitle.Text = nativebookingviewmodel.Language.NB_Confirmation_amount_paid_incl_tax;
            AmountPaidValue.Text = "";
            OutStandingAmountTV.Text = nativebookingviewmodel.Language.NB_Confirmation_outstanding_amount_due_incl_tax;
            OutStandingAmtValue.Text = "";
            PreferredCurrencyTV.Text = nativebookingviewmodel.Language.NB_Confirmation_preferred_currency;
            PreferredCurrencyValue.Text = "";
            AlternateCurrencyText.Text = nativebookingviewmodel.Language.NB_Confirmation_alternative_currency_message;
            SpecialRequestTitle.Text = nativebookingviewmodel.Language.NB_Confirmation_special_request;

            

            // An empty or null comment shows the localized "no special request" text, and the
            // expand toggle is hidden.
            if (!string.IsNullOrEmpty(nativebookingviewmodel.PaymentInfoModel.SpecialRequestComments))
            {
                SpecialRequestValue.Text = nativebookingviewmodel.PaymentInfoModel.SpecialRequestComments;
            }
            else
            {
                SpecialRequestValue.Text = nativebookingviewmodel.Language.NB_Confirmation_no_special_request;
                MoreDetailsTV.Visibility = ViewStates.Gone;
            }


            // The toggle handler is always attached, but it can only be tapped while the toggle is
            // visible.
            MoreDetailsTV.Click += MoreDetailsEXpandCollapse;
            // Post defers the check until the text view has been laid out; before layout LineCount
            // is still 0, so counting lines here would always give too few.
            SpecialRequestValue.Post(() =>
            {
                int lineCount = SpecialRequestValue.LineCount;

                // Text longer than two lines is clamped to two, and the toggle appears with a
                // "more details" label and a right arrow. For example, a five-line request shows
                // its first two lines. Two lines or fewer hide the toggle.
                if (lineCount > 2)
                {
                    MoreDetailsTV.Visibility = ViewStates.Visible;
                    isTextCollapsed = true;
                    SpecialRequestValue.SetMaxLines(2);
                    MoreDetailsTV.Text = nativebookingviewmodel.Language.NB_Property_Details_guest_reviews_more_details;
                    MoreDetailsTV.SetCompoundDrawablesWithIntrinsicBounds(null, null,
                   Activity.GetDrawable(Resource.Drawable.Next_Arrow_Black), null);
                }
                else
                {

                    MoreDetailsTV.Visibility = ViewStates.Gone;

                }
            });

            //Payment Information
            PaymentInformationTitle.Text = nativebookingviewmodel.Language.NB_Confirmation_payment_information;
            // Nothing in this block runs when there is no card information, so the payment name,
            // card text and card image keep their layout defaults.
            if (nativebookingviewmodel.PaymentInfoModel.CardInformation != null)
            {
                // An alternative payment option with no card number hides the holder name and puts
                // the card code in the card-ending line instead.
                if (nativebookingviewmodel.PaymentInfoModel.CardInformation.OtherPaymentOption && string.IsNullOrEmpty(nativebookingviewmodel.PaymentInfoModel.CardInformation?.CardNumber))
                {
                    PaymentDisplayName.Visibility = ViewStates.Gone;
                   CardEndingTV.Text = nativebookingviewmodel.PaymentInfoModel.CardInformation?.CardCode;
                }
                else
                {
                    PaymentDisplayName.Text = nativebookingviewmodel.PaymentInfoModel.CardInformation?.CardHolderName;
                    // The localized "card ending with" format gets the card's display name; a null
                    // display name becomes an empty string.
                    CardEndingTV.Text = string.Format(nativebookingviewmodel.Language.NB_Confirmation_card_ending_with, nativebookingviewmodel.PaymentInfoModel.CardInformation?.CreditCardDisplayName ?? string.Empty);
                }
                // Both branches choose the card image from the card code.
                SetCardTypeImageView(nativebookingviewmodel.PaymentInfoModel.CardInformation?.CardCode);
            }
           
                
            
            BackToHomeButton.Text = nativebookingviewmodel.Language.NB_Confirmation_back_to_home;

            // When the user's stored preferred currency equals the property currency, the
            // converted-amount row and the alternate-currency message are hidden, since they would
            // repeat the property-currency figure.
            if (LocalStorageUtility.GetInstance().GetPreferredCurrency() == nativebookingviewmodel.PropertyCurrencyCode)
            {
                PreferredCurrencyLayout.Visibility = ViewStates.Gone;
                AlternateCurrencyText.Visibility = ViewStates.Gone;
            }
            else
            {
                PreferredCurrencyLayout.Visibility = ViewStates.Visible;
                AlternateCurrencyText.Visibility = ViewStates.Visible;
            }

            // Payment modes are tested in order and the first match wins. A booking that is both
            // prepaid and CC-guaranteed takes the second branch and never reaches the prepaid-only
            // or guarantee-only branches.
            if (nativebookingviewmodel.ApartmentInfoModel.IsCCOptionalPayment)
            {
                TotalChargesLL.Visibility = ViewStates.Gone;
                OutStandingAmtValue.Text = nativebookingviewmodel.GetAmountStringWithProprtyCurrency(nativebookingviewmodel.PaymentInfoModel.OutstandingAmountPropertyCurrency);
                PreferredCurrencyValue.Text = nativebookingviewmodel.GetAmountStringWithUserCurrency(nativebookingviewmodel.PaymentInfoModel.OutstandingAmountPrefCurrency);

                // The comparison is on the raw string, so only the exact text "0" counts as
                // nothing owing; any other text keeps the payment block visible.
                if(nativebookingviewmodel.PaymentInfoModel.OutstandingAmountPropertyCurrency == "0")
                {
                    PaymentInfoLayout.Visibility = ViewStates.Gone;
                }
                else
                {
                    PaymentInfoLayout.Visibility = ViewStates.Visible;
                    // With an amount still owing, the card details row appears only if card
                    // information exists.
                    if(nativebookingviewmodel.PaymentInfoModel.CardInformation !=null)
                    {
                        CardInfoLayout.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        CardInfoLayout.Visibility = ViewStates.Gone;
                    }
                }

                PaymentDescTV.Text = nativebookingviewmodel.ApartmentInfoModel.DisplayCcOptionalReservationMessage;
            }
            else if (nativebookingviewmodel.ApartmentInfoModel.IsRatePlanPaymentTypePrepaid && nativebookingviewmodel.ApartmentInfoModel.IsCCGuaranteeRateExists)
            {
                // Prepaid with a CC guarantee shows total charges, amount paid and outstanding
                // amount, and hides the payment information block.
                TotalChargesLL.Visibility = ViewStates.Visible;
                TCAmountPaidRL.Visibility = ViewStates.Visible;
                TotalChargesValue.Text = nativebookingviewmodel.GetAmountStringWithProprtyCurrency(nativebookingviewmodel.PaymentInfoModel.TotalPropertyCurrencyAmount);
                AmountPaidValue.Text = nativebookingviewmodel.GetAmountStringWithProprtyCurrency(nativebookingviewmodel.PaymentInfoModel.TotalPayableAmountPropertyCurrency);
                OutStandingAmtValue.Text = nativebookingviewmodel.GetAmountStringWithProprtyCurrency(nativebookingviewmodel.PaymentInfoModel.OutstandingAmountPropertyCurrency);
                PreferredCurrencyValue.Text = nativebookingviewmodel.GetAmountStringWithUserCurrency(nativebookingviewmodel.PaymentInfoModel.OutstandingAmountPrefCurrency);

                PaymentInfoLayout.Visibility = ViewStates.Gone;
            }
            else if (nativebookingviewmodel.ApartmentInfoModel.IsRatePlanPaymentTypePrepaid )
            {
                TotalChargesLL.Visibility = ViewStates.Visible;
                // For prepaid only, the separate amount-paid row is hidden. The outstanding row is
                // relabeled "amount paid" and shows the total payable amount in both currencies.
                TCAmountPaidRL.Visibility = ViewStates.Gone;
                TotalChargesValue.Text = nativebookingviewmodel.GetAmountStringWithProprtyCurrency(nativebookingviewmodel.PaymentInfoModel.TotalPropertyCurrencyAmount);
                OutStandingAmountTV.Text = nativebookingviewmodel.Language.NB_Confirmation_amount_paid_incl_tax;
                OutStandingAmtValue.Text = nativebookingviewmodel.GetAmountStringWithProprtyCurrency(nativebookingviewmodel.PaymentInfoModel.TotalPayableAmountPropertyCurrency);
                PreferredCurrencyValue.Text = nativebookingviewmodel.GetAmountStringWithUserCurrency(nativebookingviewmodel.PaymentInfoModel.TotalPayablePrefCurrencyAmount);
                PaymentInfoLayout.Visibility = ViewStates.Gone;

                PaymentDescTV.Text = nativebookingviewmodel.Language.NB_Confirmation_pre_paid_CC_guarantee_payment_description;

            }
            else if(nativebookingviewmodel.ApartmentInfoModel.IsCCGuaranteeRateExists)
            {
                // Guarantee only hides the total charges block and shows just the outstanding
                // amount. The payment block is hidden only when that amount is "0"; otherwise its
                // visibility is not changed here.
                TotalChargesLL.Visibility = ViewStates.Gone;
                OutStandingAmtValue.Text = nativebookingviewmodel.GetAmountStringWithProprtyCurrency(nativebookingviewmodel.PaymentInfoModel.OutstandingAmountPropertyCurrency);
                PreferredCurrencyValue.Text = nativebookingviewmodel.GetAmountStringWithUserCurrency(nativebookingviewmodel.PaymentInfoModel.OutstandingAmountPrefCurrency);

                if (nativebookingviewmodel.PaymentInfoModel.OutstandingAmountPropertyCurrency == "0")
                {
                    PaymentInfoLayout.Visibility = ViewStates.Gone;
                }

                
                PaymentDescTV.Text=nativebookingviewmodel.Language.NB_Confirmation_CC_guarantee_payment_description;

            }

            // The points section appears only when the view model has a non-empty display string
            // for earned points.
            if (!string.IsNullOrEmpty(nativebookingviewmodel.PaymentInfoModel.DisplayTotalEarnedPoints))
            {
                PointsEarnedLayout.Visibility = ViewStates.Visible;
                PointsEarningTV.Text = nativebookingviewmodel.PaymentInfoModel.DisplayTotalEarnedPoints;
            }
            else
            {
                PointsEarnedLayout.Visibility = ViewStates.Gone;
            }


           // The room charge rows come from an adapter built on the same view model, attached last
           // after the list's layout manager was set in InitializeView.
           var summaryOfRoomCharge= new NativeBookingSummaryChargesAdapter(Activity, nativebookingviewmodel);
            roomdescRecyclerView.SetAdapter(summaryOfRoomCharge);

        }

        /// <summary>
        /// Builds begin and end times from the stored check-in and check-out dates and opens an
        /// insert-event screen prefilled with them and the property name.
        /// </summary>
        private void AddToCalenderLayout_Click(object sender, EventArgs e)
        {
            Calendar checkInCalendar = Calendar.Instance;
            var CheckInRequiredDate = nativebookingviewmodel.PaymentInfoModel.GetCheckInDate();

            // Java Calendar months are zero-based, so 1 is subtracted: a .NET month of 3 (March)
            // becomes 2. Calendar.Instance returns a new calendar at the current time, and this
            // Set call leaves its milliseconds field unchanged.
            checkInCalendar.Set(CheckInRequiredDate.Year, CheckInRequiredDate.Month-1, CheckInRequiredDate.Day,
                CheckInRequiredDate.Hour, CheckInRequiredDate.Minute, CheckInRequiredDate.Second);

            Calendar checkOutCalendar = Calendar.Instance;
            var CheckOutRequiredDate = nativebookingviewmodel.PaymentInfoModel.GetCheckOutDate();
            checkOutCalendar.Set(CheckOutRequiredDate.Year, CheckOutRequiredDate.Month - 1, CheckOutRequiredDate.Day,
                CheckOutRequiredDate.Hour, CheckOutRequiredDate.Minute, CheckOutRequiredDate.Second);

            // The insert intent targets the calendar events content URI, so the handling calendar
            // app shows the event for the user to save; this screen writes nothing to the calendar
            // itself.
            Intent intent = new Intent(Intent.ActionInsert);
            intent.SetData(Android.Provider.CalendarContract.Events.ContentUri);
            intent.PutExtra("beginTime", checkInCalendar.TimeInMillis);
            // Marks the event as timed, so the hours and minutes of check-in and check-out are
            // used.
            intent.PutExtra("allDay", false);
            intent.PutExtra("endTime", checkOutCalendar.TimeInMillis);
            intent.PutExtra("title", this.SelectedProperty.PropertyName);
            StartActivity(intent);

        }

        /// <summary>
        /// Switches the special request between two lines and full length, and swaps the toggle's
        /// label and arrow to match the new state.
        /// </summary>
        private void MoreDetailsEXpandCollapse(object sender, EventArgs e)
        {
            if (isTextCollapsed)
            {
                isTextCollapsed = false;
                // int.MaxValue in effect removes the line limit, so the whole request is shown.
                SpecialRequestValue.SetMaxLines(int.MaxValue);
                MoreDetailsTV.Text = nativebookingviewmodel.Language.NB_Property_Details_less_details;
                MoreDetailsTV.SetCompoundDrawablesWithIntrinsicBounds(null, null,
                    Activity.GetDrawable(Resource.Drawable.Down_Arrow_Black), null);
            }
            else
            {
                isTextCollapsed = true;
                SpecialRequestValue.SetMaxLines(2);
                MoreDetailsTV.Text = nativebookingviewmodel.Language.NB_Property_Details_guest_reviews_more_details;
                MoreDetailsTV.SetCompoundDrawablesWithIntrinsicBounds(null, null,
                    Activity.GetDrawable(Resource.Drawable.Next_Arrow_Black), null);

            }
        }

        /// <summary>
        /// Matching lowercases both sides, so "VISA" and "visa" both give the Visa icon. Both
        /// "American Express" and "AmericanExpress" map to Amex, and "Others" and any unmatched
        /// code share the no-card icon.
        /// </summary>
        private void SetCardTypeImageView(string CcType)
        {
            if (CcType.ToLower().Equals("Visa".ToLower()))
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Mipmap.payment_visa));
            }
            else if (CcType.ToLower().Equals("MasterCard".ToLower()))
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Mipmap.payment_mastercard));
            }
            else if (CcType.ToLower().Equals("American Express".ToLower()) || CcType.ToLower().Equals("AmericanExpress".ToLower()))
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Mipmap.payment_amex));
            }
            else if (CcType.ToLower().Equals("Union Pay".ToLower()))
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Mipmap.payment_union));
            }
            else if (CcType.ToLower().Equals("Diners Club".ToLower()))
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Mipmap.payment_diners));
            }
            else if (CcType.ToLower().Equals("JCB".ToLower()))
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Mipmap.payment_jcb));
            }
            else if (CcType.ToLower().Equals("Others".ToLower()))
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Mipmap.noCardIcon));
            }
            else
            {
                CardImage.SetImageDrawable(Activity.GetDrawable(Resource.Mipmap.noCardIcon));
            }

        }

        /// <summary>
        /// Hands the tap to the activity's normal back handling instead of managing the fragment
        /// stack here.
        /// </summary>
        private void BackButton_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }

        /// <summary>
        /// Undoes screen-level UI changes first (status bar, tab bar), then clears shared booking
        /// state on the view model, and only then does the fragment clean-up that can throw.
        /// </summary>
        public async override void OnDestroy()
        {
            base.OnDestroy();
            UpdateBookStatusBar();

            var dashboardActivity = this.Activity as DashboardActivity;
            if (dashboardActivity != null)
            {
                dashboardActivity.ShowTabBar();
            }
            // Clears the apartment and voucher state held on the shared view model, along with the
            // changed-dates flag below.
            nativebookingviewmodel.ApartmentInfoModel.ResetApartmentInfo();
            nativebookingviewmodel.VoucherInfoModel.HandleVoucherDiscarded();

            nativebookingviewmodel.IsDefaultDatesChanged = false;
            // Sends an analytics event with a fixed name and no properties.
            Analytics.TrackEvent("DashBoard ActivityDashboard Activity foregroundeed", null);

            // Any exception from the fragment clean-up or the sign-in UI update is caught here,
            // and only its stack trace is logged.
            try
            {
                // On a modify-and-confirm journey, every manage-reservation and upcoming-detail
                // fragment currently held by the fragment manager is removed. Each gets its own
                // transaction and its own back-stack pop, so two matching fragments mean two
                // commits and two pops.
                if (nativebookingviewmodel?.NBJourneyType == NativeBookingJourneyType.ModifyAndConfirmReservation)
                {
                    var fragmentList = this.Activity.SupportFragmentManager.Fragments?.Where(item => item is NativeBookingManageReservtionFragment || item is DALVIREN.Droid.Activities.Fragments.Reservations.UpcomingDetailFragment)?.ToList();
                    // fragCount is a nullable int. If the list is null, the lifted comparison i <
                    // null is false and the loop body never runs.
                    var fragCount = fragmentList?.Count;
                    for (int i = 0; i < fragCount; i++)
                    {
                        Android.Support.V4.App.Fragment item = fragmentList[i];

                        if (item is NativeBookingManageReservtionFragment)
                        {
                            var tr = this.Activity.SupportFragmentManager.BeginTransaction();
                            var reservationFragment = (NativeBookingManageReservtionFragment)item;
                            // The manage-reservation fragment is told it came from a
                            // modify-and-confirm flow before it is removed.
                            reservationFragment.IsFromModifyConfirmReservation();
                            tr.Remove(item);
                            tr.Commit();
                            this.Activity.SupportFragmentManager.PopBackStack();
                        }
                        else
                        {
                            var tr = this.Activity.SupportFragmentManager.BeginTransaction();
                            tr.Remove(item);
                            tr.Commit();
                            this.Activity.SupportFragmentManager.PopBackStack();
                        }


                    }

                }
                // When the user signed in during this booking, the dashboard is asked to refresh
                // its UI; the null-conditional call skips this when the host is not a
                // DashboardActivity.
                if (nativebookingviewmodel.IsSignInDoneAtNativeBooking)
                {
                    dashboardActivity?.UpdateUiAfterSignInPageDone();
                }
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace);
            }
            


        }

       /// <summary>
       /// Does nothing below Lollipop. Otherwise it clears the translucent status flag, lets the
       /// window draw the system bar background, and makes the status bar transparent. The second
       /// SystemUiVisibility assignment replaces the first, so the final value is LightStatusBar
       /// alone.
       /// </summary>
       public void UpdateBookStatusBar()
        {
            if (VERSION.SdkInt < BuildVersionCodes.Lollipop)
                return;
            Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);       
            Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Android.Resource.Color.Transparent)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }
        /// <summary>
        /// Reapplies this screen's status bar colour and hides the dashboard tab bar each time the
        /// fragment resumes; OnDestroy shows the tab bar again.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();

            if (this.Activity is DashboardActivity DashboardActivity)
            {
                DashboardActivity.HideTabBar();
            }
        }
        /// <summary>
        /// Does nothing below Lollipop; otherwise it colours the status bar with the app primary
        /// colour and requests dark status bar icons.
        /// </summary>
        private void ChangeStatusBarColor()
        {
            if (VERSION.SdkInt < BuildVersionCodes.Lollipop)
                return;
            Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.app_primary_color)));
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
        }
    }
}
