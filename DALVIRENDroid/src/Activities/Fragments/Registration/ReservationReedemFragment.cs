/*
 * Shows a points-redemption step of reservation payment: a seek bar picks how many points to
 * redeem, and the payment summary (redeemed amount, amount due) is refreshed from the payment view
 * model on every move. OnCreateView builds the screen in a fixed order: inflate, find views, set
 * localized labels from the view model's language object, then fill in data and position the
 * slider. Confirming calls the view model's redeem handler, detaches the fragment and asks the
 * listener to refresh the registration summary. The slider and button are disabled when fewer than
 * 100 points are available, or when a voucher already brings the amount due to zero with no points
 * redeemed.
 */
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;

using System;
using Android.Text;
using Android.Text.Style;
using Android.Content.Res;
using Java.Util;
using Android.Views.InputMethods;
using System.Globalization;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Droid.Activities.Fragments.Registration
{
    /// <summary>
    /// Acts as its own seek bar listener; InitializeViews registers this instance with the slider.
    /// </summary>
    public class ReservationReedemFragment : Android.Support.V4.App.Fragment, SeekBar.IOnSeekBarChangeListener
    {
        private DalvirenCustomTextView TitleMessageTextView { get; set; }
        private DalvirenCustomTextView YouHaveTextView { get; set; }
        private DalvirenCustomTextView EarnedPointsText { get; set; }
        private DalvirenCustomTextView PointsReedemedText { get; set; }
        private DalvirenCustomTextView PointsValueText { get; set; }
        private DalvirenCustomTextView MinTextLabel { get; set; }
        private DalvirenCustomTextView MaxTextLabel { get; set; }
        private DalvirenCustomTextView MinTextValue { get; set; }
        private DalvirenCustomTextView MaxTextValue { get; set; }
        private DalvirenCustomTextView PaymentDetailsTitle { get; set; }
        private DalvirenCustomTextView TotalChargeLabel { get; set; }
        private DalvirenCustomTextView TotalChargeValue { get; set; }
        private DalvirenCustomTextView PaidChargeLabel { get; set; }
        private DalvirenCustomTextView PaidChargeValue { get; set; }
        private DalvirenCustomTextView ReedemedPointsLabel { get; set; }
        private DalvirenCustomTextView ReedemedPointsValue { get; set; }
        private DalvirenCustomTextView AmountDueLabel { get; set; }
        private DalvirenCustomTextView AmountDueValue { get; set; }
        private DalvirenCustomButton ReedemButton { get; set; }
        /// <summary>
        /// Supplies all displayed data and does the redemption math; null only when Android
        /// recreated the fragment without arguments.
        /// </summary>
        private ReservationPaymentViewmodel PaymentViewmodel { get; set; }
        private LangReservation langReservation { get; set; }
        private LinearLayout PaidLinearlayout { get; set; }
        private SeekBar PointsSeekBar { get; set; }
        /// <summary>
        /// Told to refresh the registration summary after the user confirms a redemption.
        /// </summary>
        private IReservationSummaryFragmentListener backListener;
        /// <summary>
        /// Set in OnCreateView only after the view model check passes, so it stays null whenever
        /// PaymentViewmodel is null.
        /// </summary>
        private ReservationRegistrationFormActivity RegistrationFormActivity;
        private DalvirenCustomTextView VoucherLabel { get; set; }
        private DalvirenCustomTextView VoucherValue { get; set; }
        private LinearLayout VoucherLinearlayout { get; set; }
        private DalvirenCustomTextView MinPointsInlineMsgTV { get; set; }

        public ReservationReedemFragment()
        {
        }

        /// <summary>
        /// Android recreates fragments through the parameterless constructor. In that case
        /// PaymentViewmodel stays null and OnCreateView removes the fragment instead of building it.
        /// </summary>
        public ReservationReedemFragment(ReservationPaymentViewmodel paymentViewmodel, IReservationSummaryFragmentListener listener)
        {
            PaymentViewmodel = paymentViewmodel;
            backListener = listener;
        }

        #region FragementLifeCycle

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Returning null leaves the fragment with no view, and none of the view fields are
            // filled.
            if (PaymentViewmodel == null)
            {
                Activity.SupportFragmentManager.BeginTransaction().Remove(this).Commit();
                return null;
            }
            // Inflating with a null root means layout parameters from the container are not
            // applied to the root view.
            var view = inflater.Inflate(Resource.Layout.fragment_reservation_redeem_payment, null);
            langReservation = PaymentViewmodel.Language;

            // The direct cast requires the host to be a ReservationRegistrationFormActivity; any
            // other host throws here.
            RegistrationFormActivity = (ReservationRegistrationFormActivity)Activity;
            if (RegistrationFormActivity != null)
            {
                RegistrationFormActivity.ChangeActionBarForRedemed(langReservation.Upcoming_multiple_reservation_summary_payment_redeem_points);
            }
            AdobeAnalytics.GetInstance().TrackScreen(51);

            // Order matters: labels need the views found first, and InitializeData runs last
            // because setting the slider's progress can fire OnProgressChanged, which overwrites
            // several labels written by SetCopyRightLanguge.
            InitializeViews(view);
            SetCopyRightLanguge();
            InitializeData();

            return view;
        }

        private void InitializeViews(View view)
        {
            TitleMessageTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.title_redeem_text_view);
            YouHaveTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.this_are_earnings_text_view);
            EarnedPointsText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.earned_points_available_text_view);
            PointsReedemedText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.points_redeemed_value);
            PointsValueText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.points_value_text_view);
            MinTextLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.min_text_view_title);
            MaxTextLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.max_text_view_title);
            MinTextValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.min_text_view_value);
            MaxTextValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.max_text_view_value);
            PaymentDetailsTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.payment_details_title);
            TotalChargeLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.total_charges_label);
            TotalChargeValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.total_value_label);
            PaidChargeLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.amount_paid_label);
            PaidChargeValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.amount_paid_vale_label);
            PaidLinearlayout = view.FindViewById<LinearLayout>(Resource.Id.amount_paid_linearlayout);
            ReedemedPointsLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.reedemed_points_label);
            ReedemedPointsValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.reedemed_points_value_label);
            AmountDueLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.amount_due_label);
            AmountDueValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.amount_due_value_label);
            ReedemButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.reedem_btn);
            ReedemButton.Click += ReedemButton_Click;
            PointsSeekBar = view.FindViewById<SeekBar>(Resource.Id.custom_seekbar);
            PointsSeekBar.SetOnSeekBarChangeListener(this);
            // Hidden by default; InitializeData shows it only when an amount has actually been
            // paid.
            PaidLinearlayout.Visibility = ViewStates.Gone;

            VoucherLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.voucher_label);
            VoucherValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.voucher_value);
            VoucherLinearlayout = view.FindViewById<LinearLayout>(Resource.Id.Voucher_linearlayout);

            MinPointsInlineMsgTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.notavailable_redeem_tv);
        }

        /// <summary>
        /// The view model records the chosen points before the listener is asked to rebuild the
        /// summary, so the refreshed summary reflects this redemption.
        /// </summary>
        private void ReedemButton_Click(object sender, System.EventArgs e)
        {
            PaymentViewmodel.HandleReedemButton();
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            transaction.Detach(this);
            transaction.Commit();
            backListener.UpdateRegistrationSummary();

        }

        #endregion FragementLifeCycle

        #region FragementEvents

        /// <summary>
        /// PaymentViewmodel is safe to read here because RegistrationFormActivity is only set when
        /// the view model was present. The action bar title goes back to the outstanding-payment or
        /// the summary-of-charges text, depending on the property type.
        /// </summary>
        public override void OnDetach()
        {
            base.OnDetach();
            if (RegistrationFormActivity != null)
            {
                    RegistrationFormActivity.ChangeActionBarForSummaryFragment(
                        PaymentViewmodel.IsNonRDPProperty ?
                        langReservation.Checkout_outstanding_payment_summary_and_payment: langReservation.Reservation_details_summary_of_charges);
            }
        }

        /// <summary>
        /// PointsReedemedText is assigned three times; the last value, Redeem_points_to_redeem, is
        /// the one shown.
        /// </summary>
        private void SetCopyRightLanguge()
        {
            PointsReedemedText.Text = langReservation.Reservation_details_points_redeemed;
            AmountDueLabel.Text = langReservation.Summary_payment_amount_due;

            PointsReedemedText.Text = langReservation.Reservation_details_points_redeemed;
            PaidChargeLabel.Text = langReservation.Reservation_details_without_payment_info_amount_paid;
            TotalChargeLabel.Text = langReservation.Reservation_details_total_charges;
            ReedemButton.Text = langReservation.Vouchers_redeem;
            TitleMessageTextView.Text = langReservation.Redeem_points_drag_slider_hint;
            MinTextLabel.Text = langReservation.Redeem_points_min;
            MaxTextLabel.Text = langReservation.Redeem_points_max;
            YouHaveTextView.Text = langReservation.Redeem_points_you_have;
            PointsReedemedText.Text = langReservation.Redeem_points_to_redeem;
            PaymentDetailsTitle.Text = langReservation.Reservation_details_payment_details;

            VoucherLabel.Text = langReservation.Redeem_voucher_voucher_discount;
        }

        private void InitializeData()
        {
            // The localized points word is used without any exclamation mark, e.g. "points!"
            // becomes "points".
            var points = langReservation.Reservation_details_without_payment_info_points.Replace("!", "");
            EarnedPointsText.Text = PaymentViewmodel.ReservationChargesDetails.TotalAvailablePoints + " " + points;
            // Min and max labels put the number and the word on two lines under the slider ends.
            MaxTextValue.Text = PaymentViewmodel.ReservationChargesDetails.TotalReedemablePoints + "\n" + points;
            MinTextValue.Text = 0.ToString() + "\n" + points;


            TotalChargeValue.Text = PaymentViewmodel.ReservationChargesDetails.ReservationTotalCharge;

            // Initially shows the maximum redeemable points with AmountRedeemedDisplay;
            // UpdateValuesAfterSekbarChanged replaces it once progress changes.
            var pointValue = PaymentViewmodel.ReservationChargesDetails.TotalReedemablePoints + " " + points + "\n(" + PaymentViewmodel.AmountRedeemedDisplay + ")";
            PointsValueText.Text = pointValue;
            // Appends to the label's existing text rather than replacing it.
            ReedemedPointsLabel.Text += langReservation.Redeemed_point_page_points_text;

            double value;
            // The paid row appears only when AmountPaid parses (current culture) to at least 1:
            // "0.5" or unparsable text hides it, while "12" shows the formatted
            // ReservationAmountPaid string.
            if (!String.IsNullOrEmpty(PaymentViewmodel.ReservationChargesDetails.AmountPaid) && double.TryParse(PaymentViewmodel.ReservationChargesDetails.AmountPaid, out value))
            {
                if (value < 1)
                    PaidLinearlayout.Visibility = ViewStates.Gone;
                else
                {
                    PaidLinearlayout.Visibility = ViewStates.Visible;
                    PaidChargeValue.Text = PaymentViewmodel.ReservationChargesDetails.ReservationAmountPaid;
                }
            }
            else
            {
                PaidLinearlayout.Visibility = ViewStates.Gone;
            }

            if (PaymentViewmodel.ShowVoucherRedeemSection)
            {
                // A display value equal to the select-or-enter-code prompt means no voucher amount
                // applies, so the row is hidden.
                if (PaymentViewmodel.DisplayVoucherRedeemAmount == langReservation.Redeem_voucher_select_or_enter_code)
                    VoucherLinearlayout.Visibility = ViewStates.Gone;
                else
                {
                    VoucherLinearlayout.Visibility = ViewStates.Visible;
                    VoucherValue.Text = PaymentViewmodel.DisplayVoucherRedeemAmount;
                }
            }
            else
                VoucherLinearlayout.Visibility = ViewStates.Gone;


            // In Japanese the earned points are shown inside YouHaveTextView instead of in their
            // own view.
            if (CopyWriteHelper.Instance().IsLangJapanese)
            {
                SetYouHaveJapneseText();
            }
            // Max is set before Progress because the seek bar clamps progress to the current max;
            // e.g. max 1500 then progress 1200 keeps 1200. Only FormatException is caught, leaving
            // the slider at its defaults after logging.
            try
            {
                var max = int.Parse(PaymentViewmodel.ReservationChargesDetails.TotalReedemablePoints);
                PointsSeekBar.Max = max;
                PointsSeekBar.Min = 0;
                var progressValue = int.Parse(PaymentViewmodel.ReservationPointsReedemed);
                PointsSeekBar.Progress = progressValue;
            }
            catch (FormatException)
            {
                DALVIRENLoger.Write("Unable to parse ", false);
            }
            // Thousands separators are stripped before parsing, so "1,250" becomes 1250.
            long totalPoints = Convert.ToInt64(PaymentViewmodel.ReservationChargesDetails.TotalAvailablePoints.Replace(",", string.Empty), CultureInfo.InvariantCulture);

            // Below 100 available points nothing can be redeemed: the controls are greyed out, the
            // max label reads 0 and the minimum-points message is shown.
            if (totalPoints < 100)
            {
                DisableSliderandRedeemButton();
                MaxTextValue.Text = 0.ToString() + "\n" + points;

                MinPointsInlineMsgTV.Visibility = ViewStates.Visible;
                MinPointsInlineMsgTV.Text = langReservation.Redeem_points_minimum_of_100_points;
            }
            // Non-RDP properties use the outstanding-payment label and a confirm caption in place
            // of the redeem caption.
            if (PaymentViewmodel.IsNonRDPProperty)
            {
                AmountDueLabel.Text = langReservation.Payment_summary_checkout_payment_Outstanding;
                ReedemButton.Text = langReservation.Redeem_confirm_button;
            }

            // A selected voucher with no points redeemed and an amount due of zero leaves nothing
            // for points to cover, so the slider is locked at 0.
            if (PaymentViewmodel.SelectedVoucher != null && PaymentViewmodel.ReservationPointsReedemed.Equals("0") && Convert.ToDouble(PaymentViewmodel.ReservationChargesDetails.AmountDue) == 0)
            {
                DisableSliderandRedeemButton();
                MaxTextValue.Text = 0.ToString() + "\n" + points;
            }
        }

        /// <summary>
        /// Greys the slider texts with a fixed colour, swaps the thumb drawable and disables both
        /// the seek bar and the redeem button; nothing in this class re-enables the slider.
        /// </summary>
        private void DisableSliderandRedeemButton()
        {
            PointsReedemedText.SetTextColor(Android.Graphics.Color.ParseColor("#B2B2B2"));
            PointsValueText.SetTextColor(Android.Graphics.Color.ParseColor("#B2B2B2"));
            MinTextLabel.SetTextColor(Android.Graphics.Color.ParseColor("#B2B2B2"));
            MaxTextLabel.SetTextColor(Android.Graphics.Color.ParseColor("#B2B2B2"));
            MinTextValue.SetTextColor(Android.Graphics.Color.ParseColor("#B2B2B2"));
            MaxTextValue.SetTextColor(Android.Graphics.Color.ParseColor("#B2B2B2"));
            PointsSeekBar.SetThumb(Activity.GetDrawable(Resource.Drawable.instructionCircle));
            PointsSeekBar.Enabled = false;
            PointsSeekBar.Clickable = false;
            ReedemButton.Enabled = false;
            ReedemButton.Clickable = false;
        }

        #endregion FragementEvents

        #region ISeekbarChangedListener

        /// <summary>
        /// Fires for user drags and for the programmatic Progress set in InitializeData. The button
        /// is enabled at 0 (redeem nothing) or at 100 and above; e.g. 50 disables it, matching the
        /// 100-point minimum.
        /// </summary>
        public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
        {
            UpdateValuesAfterSekbarChanged(progress);
            if (progress == 0 || progress > 99)
            {
                ReedemButton.Enabled = true;
            }
            else
                ReedemButton.Enabled = false;
        }

        public void OnStartTrackingTouch(SeekBar seekBar)
        {
        }

        public void OnStopTrackingTouch(SeekBar seekBar)
        {
        }

        #endregion ISeekbarChangedListener

        #region UpdateValues

        /// <summary>
        /// GetReedemAmount must run first, because AmountRedeemedDisplay and AmountDueDisplay are
        /// read from the view model right after it. The {0:n0} format groups digits, e.g. 1200
        /// shows as "1,200" in an English culture.
        /// </summary>
        private void UpdateValuesAfterSekbarChanged(int progress)
        {
            PaymentViewmodel.GetReedemAmount(progress);
            var pointValue = string.Format("{0} {1}\n({2})", string.Format("{0:n0}", progress), langReservation.Redeemed_point_page_points_text, PaymentViewmodel.AmountRedeemedDisplay);
            PointsValueText.Text = pointValue;
            ReedemedPointsValue.Text = string.Format("(-{0})", PaymentViewmodel.AmountRedeemedDisplay);
            AmountDueValue.Text = PaymentViewmodel.AmountDueDisplay;
            ReedemedPointsLabel.Text = string.Format("{0} ({1} {2})", langReservation.Account_activity_ui_controls_text_picker_redeemed, string.Format("{0:n0}", progress), langReservation.Redeemed_point_page_points_text);
        }

        /// <summary>
        /// Builds one spannable string: the bold available-points count with the points word,
        /// followed by the you-have phrase. EarnedPointsText is hidden because its content now
        /// appears here.
        /// </summary>
        private void SetYouHaveJapneseText()
        {
            EarnedPointsText.Visibility = ViewStates.Gone;
            var finalString = new SpannableStringBuilder();

            var points = langReservation.Reservation_details_without_payment_info_points.Replace("!", "");
            var earendPoint = new SpannableString((PaymentViewmodel.ReservationChargesDetails.TotalAvailablePoints + " " + points));
            earendPoint.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, earendPoint.Length(), SpanTypes.ExclusiveExclusive);
            finalString.Append(earendPoint);

            var youHavePart = new SpannableString(langReservation.Redeem_points_you_have);
            finalString.Append(youHavePart);

            YouHaveTextView.SetText(finalString, TextView.BufferType.Spannable);
        }
        #endregion UpdateValues
    }
}
