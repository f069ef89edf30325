/*
 * Lets the user pick with a slider how many points to redeem against a booking, and shows the
 * resulting payment breakdown. The constructor stores the booking view model and a summary
 * listener. OnCreateView inflates the layout, finds the views and sets the localized labels.
 * InitializeData then fills in totals and the voucher and bonus rows, and puts the slider at the
 * points already redeemed. Every slider move passes through OnProgressChanged, which has the view
 * model work out the redeem amount and rewrites the amount texts from its PaymentInfoModel. The
 * redeem button awaits the view model's redeem handler off the UI thread, then detaches the
 * fragment and notifies the listener.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.ViewModels;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;
using Xamarin.Essentials;
using static Android.Widget.TextView;
using View = Android.Views.View;

namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    /// <summary>
    /// The fragment registers itself as its slider's change listener, so the three listener methods
    /// below receive all of that slider's events.
    /// </summary>
    public class NativeBookingRedeemPointsFragment : Android.Support.V4.App.Fragment, SeekBar.IOnSeekBarChangeListener
    {

        #region Inject
        private DalvirenCustomTextView TitleMessageTextView;
        private DalvirenCustomTextView YouHaveTextView;
        private DalvirenCustomTextView EarnedPointsText;
        private DalvirenCustomTextView PointsReedemedText, PointsValueText;
        private DalvirenCustomTextView MinTextLabel, MaxTextLabel;
        private DalvirenCustomTextView MinTextValue, MaxTextValue;
        private DalvirenCustomTextView PaymentDetailsTitle;
        private DalvirenCustomTextView TotalChargeLabel, TotalChargeValue;
        private DalvirenCustomTextView PaidChargeLabel, PaidChargeValue;
        private DalvirenCustomTextView ReedemedPointsLabel, ReedemedPointsValue;
        private DalvirenCustomTextView AmountDueLabel, AmountDueValue;
        private DalvirenCustomButton ReedemButton;
        private NativeBookingViewModel _nativeBookingViewModel;
        private LangNativeBooking langNativeBooking;
        private LinearLayout PaidLinearlayout;
        private int containerViewId;
        SeekBar PointsSeekBar;
        /// <summary>
        /// Told to refresh its summary once a redeem finishes; it is set only by the three-argument
        /// constructor.
        /// </summary>
        INativeBookingSummaryPaymentFragment backListener;
        private DalvirenCustomTextView VoucherLabel, VoucherValue;
        private DalvirenCustomTextView PointsPromotionTV, PointsPromotionRateTV;


        /// <summary>
        /// The voucher linear layout.
        /// </summary>
        private LinearLayout VoucherLinearlayout;

        private LinearLayout PointsPromoLL;

        private DalvirenCustomTextView MinPointsInlineMsgTV;

        private DalvirenCustomTextView TitleBarText;

        private ImageView CrossButtonImageView;


        #endregion Inject

        #region Constructor

        /// <summary>
        /// This constructor sets no view model, and OnCreateView reads the view model straight
        /// away, so a usable instance needs the three-argument constructor.
        /// </summary>
        public NativeBookingRedeemPointsFragment() { }

        public NativeBookingRedeemPointsFragment(int containerViewId1, NativeBookingViewModel nativeBookingViewModel, INativeBookingSummaryPaymentFragment listener)
        {
            _nativeBookingViewModel = nativeBookingViewModel;
            backListener = listener;
            this.containerViewId = containerViewId1;
        }
        #endregion Constructor

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.NativeBookingPointsRedeemedFragment, null);
            // The language bundle is cached first, because both SetCopyRightLanguge and
            // InitializeData read it.
            this.langNativeBooking = _nativeBookingViewModel.Language;
            // Views must be found before any text is set. The slider listener is registered here,
            // before InitializeData sets Progress, so that first positioning already fills in the
            // amount texts.
            InitializeViews(view);
            SetCopyRightLanguge();
            InitializeData();
            return view;
        }

        private void InitializeViews(View view)
        {
            this.TitleBarText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleBarText);
            this.CrossButtonImageView = view.FindViewById<ImageView>(Resource.Id.CrossbuttonImageView);
            CrossButtonImageView.Clickable = true;
            CrossButtonImageView.Click += CrossButtonImageView_Click;
            TitleMessageTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleMessageTextView);
            YouHaveTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.YouHaveTextView);
            EarnedPointsText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.EarnedPointsText);
            PointsReedemedText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PointsReedemedText);
            PointsValueText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PointsValueText);
            MinTextLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MinTextLabel);
            MaxTextLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MaxTextLabel);
            MinTextValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MinTextValue);
            MaxTextValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.MaxTextValue);
            PaymentDetailsTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PaymentDetailsTitle);
            TotalChargeLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalChargeLabel);
            TotalChargeValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalChargeValue);
            PaidChargeLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PaidChargeLabel);
            PaidChargeValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.PaidChargeValue);
            PaidLinearlayout = view.FindViewById<LinearLayout>(Resource.Id.paidLinearlayout);
            ReedemedPointsLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ReedemedPointsLabel);
            ReedemedPointsValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ReedemedPointsValue);
            AmountDueLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountDueLabel);
            AmountDueValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.AmountDueValue);
            ReedemButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.ReedemButton);
            ReedemButton.Click += ReedemButton_Click;
            PointsSeekBar = view.FindViewById<SeekBar>(Resource.Id.PointsSeekbar);
            // From here on, every Progress change, including the one in InitializeData, calls
            // OnProgressChanged on this fragment.
            PointsSeekBar.SetOnSeekBarChangeListener(this);
            // The paid row is hidden here and nothing in this fragment shows it again. The voucher
            // row below also starts hidden, and InitializeData decides whether it appears.
            PaidLinearlayout.Visibility = ViewStates.Gone;
            //Voucher
            this.VoucherLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.VoucherLabel);
            this.VoucherValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.VoucherValue);
            this.VoucherLinearlayout = view.FindViewById<LinearLayout>(Resource.Id.voucherLinearlayout);
            VoucherLinearlayout.Visibility = ViewStates.Gone;
            this.MinPointsInlineMsgTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.minPointsTextview);
            PointsPromoLL = view.FindViewById<LinearLayout>(Resource.Id.pointsPromoLL);
            this.PointsPromotionTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.pointsPromoTV);
            this.PointsPromotionRateTV = view.FindViewById<DalvirenCustomTextView>(Resource.Id.pointsPromoRateTV);
        }

        private void CrossButtonImageView_Click(object sender, EventArgs e)
        {
            // The view model handles the close first, then the back press removes this fragment.
            this._nativeBookingViewModel.HandleCloseButton();
            this.Activity.OnBackPressed();
        }

        private void ReedemButton_Click(object sender, EventArgs e)
        {
            // Task.Run moves the awaited redeem work off the UI thread. The fragment transaction
            // and the listener call are posted back to the main thread, because fragment and view
            // work must happen there. Detach tears down this fragment's view but keeps it in the
            // fragment manager. UpdateRedeemSummary is called right after the commit is queued,
            // not after it completes.
            Task.Run(async () =>
            {
                await this._nativeBookingViewModel.HandleReedemButton();
                MainThread.BeginInvokeOnMainThread(() =>
                {
                    FragmentTransaction ft = this.Activity.SupportFragmentManager.BeginTransaction();
                    ft.Detach(this);
                    ft.Commit();
                    backListener.UpdateRedeemSummary();
                });
            });
        }

        public override void OnDetach()
        {
            base.OnDetach();
        }

        /// <summary>
        /// Only fixed labels are set here. Texts that depend on points or amounts are set in
        /// InitializeData and again on each slider change.
        /// </summary>
        private void SetCopyRightLanguge()
        {
            this.TitleBarText.Text = this.langNativeBooking.NB_Redeem_Points_redeem_points_title;
            this.AmountDueLabel.Text = this.langNativeBooking.NB_Redeem_Points_net_charges_incl_tax;
            this.TotalChargeLabel.Text = this.langNativeBooking.NB_Redeem_Points_redeemable_charges;
            this.ReedemButton.Text = this.langNativeBooking.NB_Redeem_Points_redeem_button_text;
            this.TitleMessageTextView.Text = this.langNativeBooking.NB_Redeem_Points_differ_due_to_conversion_rounding_message;
            this.MinTextLabel.Text = this.langNativeBooking.NB_Redeem_points_min;
            this.MaxTextLabel.Text = this.langNativeBooking.NB_Redeem_points_max;
            this.YouHaveTextView.Text = this.langNativeBooking.NB_Redeem_points_you_can_redeem_upto;
            this.PointsReedemedText.Text = this.langNativeBooking.NB_Redeem_points_to_redeem;
            this.PaymentDetailsTitle.Text = this.langNativeBooking.NB_Redeem_Points_payment_details;
            this.VoucherLabel.Text = this.langNativeBooking.NB_Redeem_Points_voucher_discount;
        }


        private void InitializeData()
        {
            // The outer catch logs the stack trace and skips the rest of this method, so one
            // failure leaves every later view with its earlier text. The inner catch below handles
            // only format errors from the slider values.
            try
            {
                var pointsText = this.langNativeBooking.NB_Redeemed_point_page_points_text;
                // The available points appear twice, as the earned total and as the slider's max
                // label. Each is formatted by the view model and followed by the localized points
                // word, with a line break before the word on the max label.
                this.EarnedPointsText.Text = this._nativeBookingViewModel.GetFormattedPointsString(_nativeBookingViewModel.PaymentInfoModel.TotalPointsAvailableToRedeem.ToString()) + " " + pointsText;
                MaxTextValue.Text = this._nativeBookingViewModel.GetFormattedPointsString(_nativeBookingViewModel.PaymentInfoModel.TotalPointsAvailableToRedeem.ToString()) + "\n" + pointsText;
                MinTextValue.Text = 0.ToString() + "\n" + pointsText;
                this.TotalChargeValue.Text = _nativeBookingViewModel.GetAmountStringWithProprtyCurrency(_nativeBookingViewModel.PaymentInfoModel.TotalPointsRedeemableChargesPropertyCurrency);
                var mintext = _nativeBookingViewModel.ReservationPointsReedemed + " " + pointsText + "\n(" + _nativeBookingViewModel.ReservationAmountredeemed + ")";
                // If formatting returns null the points read 0. The amount in brackets is
                // AmountRedeemedDisplay as the view model holds it now; the slider update below
                // writes this text again.
                PointsValueText.Text = string.Format("{0} {1}\n({2})", this._nativeBookingViewModel.GetFormattedPointsString(this._nativeBookingViewModel.ReservationPointsReedemed) ?? "0", this._nativeBookingViewModel.Language.NB_Redeemed_point_page_points_text, this._nativeBookingViewModel.PaymentInfoModel.AmountRedeemedDisplay);
                this.ReedemedPointsLabel.Text += langNativeBooking.NB_Redeemed_point_page_points_text;


                // The voucher row shows when a voucher is selected, except in a change-dates
                // journey whose voucher-tagged rooms are unavailable.
                if (_nativeBookingViewModel.VoucherInfoModel.SelectedVoucher != null)
                {

                    if (_nativeBookingViewModel.NBJourneyType == NativeBookingJourneyType.ChangeDates && _nativeBookingViewModel.ApartmentInfoModel.IsVoucherTaggedRoomsUnavailable)
                    {
                        //Date change journey && voucher tagged are not available, hide voucher
                        this.VoucherLinearlayout.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        this.VoucherLinearlayout.Visibility = ViewStates.Visible;
                    }

                    // The value text depends on the kind of voucher. A cash-discount code shows
                    // its own redeem amount, or a bracketed minus zero in property currency when
                    // that amount is empty. A rate or discount_rate category shows the voucher
                    // title, falling back to the English title when the title is null. Any other
                    // voucher shows the total voucher amount in property currency, as a negative
                    // in brackets.
                    if (this._nativeBookingViewModel.VoucherInfoModel.IsCashDiscountVoucherCodeApplied)
                    {
                        if (!string.IsNullOrEmpty(_nativeBookingViewModel.VoucherInfoModel.DisplayVoucherRedeemAmount))
                        {
                            VoucherValue.Text = _nativeBookingViewModel.VoucherInfoModel.DisplayVoucherRedeemAmount;
                        }
                        else
                        {
                            VoucherValue.Text = "(-" + this._nativeBookingViewModel.GetAmountStringWithProprtyCurrency("0") + ")";
                        }
                    }
                    else if (this._nativeBookingViewModel.VoucherInfoModel.SelectedVoucher.Category == "rate" || this._nativeBookingViewModel.VoucherInfoModel.SelectedVoucher.Category == "discount_rate")
                    {
                        VoucherValue.Text = this._nativeBookingViewModel.VoucherInfoModel.SelectedVoucher?.VoucherTitle ?? this._nativeBookingViewModel.VoucherInfoModel.SelectedVoucher?.VoucherEnTitle;

                    }
                    else
                    {
                        VoucherValue.Text = "(-" + _nativeBookingViewModel.GetAmountStringWithProprtyCurrency(_nativeBookingViewModel.PaymentInfoModel.TotalVoucherPropertyCurrencyAmount) + ")";

                    }

                }
                else
                {
                    this.VoucherLinearlayout.Visibility = ViewStates.Gone;
                }
                // The bonus row needs a points value that is neither empty nor "0" and also a
                // non-empty amount. For example, points "200" with an empty amount keep it hidden.
                // NB_Bonus_Points_title is a format string whose {0} receives the points.
                if (!string.IsNullOrEmpty(_nativeBookingViewModel.ApartmentInfoModel.TotalBonusPointsRedeemed)
                    && _nativeBookingViewModel.ApartmentInfoModel.TotalBonusPointsRedeemed != "0"
                    && !string.IsNullOrEmpty(_nativeBookingViewModel.ApartmentInfoModel.TotalBonusAmountRedeemed))
                {
                    this.PointsPromoLL.Visibility = ViewStates.Visible;
                    this.PointsPromotionTV.Text = string.Format(this._nativeBookingViewModel.Language.NB_Bonus_Points_title, this._nativeBookingViewModel.ApartmentInfoModel.TotalBonusPointsRedeemed);
                    this.PointsPromotionRateTV.Text = "(-" + this._nativeBookingViewModel.ApartmentInfoModel.TotalBonusAmountRedeemed + ")";
                }
                else
                {
                    this.PointsPromoLL.Visibility = ViewStates.Gone;
                }

                try
                {
                    // Max is set before Progress so the saved value is not clamped to the old
                    // maximum. For example, with 2500 points available and "1200" already
                    // redeemed, the slider opens at 1200. OnProgressChanged, which fills in the
                    // due amounts, runs whether or not the progress value changes. If parsing fails, the
                    // slider keeps its layout defaults.
                    int maxProgress = int.Parse(_nativeBookingViewModel.PaymentInfoModel.TotalPointsAvailableToRedeem.ToString());
                    PointsSeekBar.Max = maxProgress;
                    PointsSeekBar.Min = 0;
                    // ReservationPointsReedemed is a string, so an empty or non-numeric value
                    // throws FormatException after Max and Min are already set, and the catch
                    // below takes it.
                    int currentProgress = int.Parse(_nativeBookingViewModel.ReservationPointsReedemed);
                    bool progressUnchanged = PointsSeekBar.Progress == currentProgress;
                    PointsSeekBar.Progress = currentProgress;
                    if (progressUnchanged)
                    {
                        OnProgressChanged(PointsSeekBar, currentProgress, false);
                    }
                }
                catch (FormatException)
                {
                    DALVIRENLoger.Write("Unable to parse ", false);
                }
                // This runs after the slider is set up, so it overrides that setup. With fewer
                // than 100 available points, or a selected voucher marked in error, the slider and
                // button are disabled, the max label reads 0 and the minimum-points message
                // appears. For example, 99 available points turn redeeming off, while 100 leave it
                // on.
                if (this._nativeBookingViewModel.PaymentInfoModel.TotalPointsAvailableToRedeem < 100 || (this._nativeBookingViewModel.VoucherInfoModel.SelectedVoucher != null && this._nativeBookingViewModel.VoucherInfoModel.SelectedVoucher.IsVocherError))
                {
                    DisableSliderandRedeemButton();
                    this.MaxTextValue.Text = 0.ToString() + "\n" + pointsText;
                    this.MinPointsInlineMsgTV.Visibility = ViewStates.Visible;
                    this.MinPointsInlineMsgTV.Text = this.langNativeBooking.NB_Redeem_points_minimum_of_100_points;

                }
            }
            catch (Exception ex)
            {

                DALVIRENLoger.WriteLine(ex.StackTrace, false);
            }
        }

        /// <summary>
        /// All six slider texts get one fixed color, the thumb is replaced with the thumb_shape
        /// drawable, and both the slider and the redeem button stop taking input and clicks.
        /// </summary>
        private void DisableSliderandRedeemButton()
        {
            PointsReedemedText.SetTextColor(Android.Graphics.Color.ParseColor("#B2B2B2"));
            PointsValueText.SetTextColor(Android.Graphics.Color.ParseColor("#B2B2B2"));
            MinTextLabel.SetTextColor(Android.Graphics.Color.ParseColor("#B2B2B2"));
            MaxTextLabel.SetTextColor(Android.Graphics.Color.ParseColor("#B2B2B2"));
            MinTextValue.SetTextColor(Android.Graphics.Color.ParseColor("#B2B2B2"));
            MaxTextValue.SetTextColor(Android.Graphics.Color.ParseColor("#B2B2B2"));
            PointsSeekBar.SetThumb(this.Activity.GetDrawable(Resource.Drawable.thumb_shape));
            PointsSeekBar.Enabled = false;
            PointsSeekBar.Clickable = false;
            ReedemButton.Enabled = false;
            ReedemButton.Clickable = false;
        }

        /// <summary>
        /// Runs for user drags and for moves made in code. The amounts are updated first, and then
        /// the button is enabled only for 0 or at least 100 points. So 0 and 150 enable it, while
        /// any value from 1 to 99 disables it.
        /// </summary>
        public void OnProgressChanged(SeekBar seekBar, int progress, bool fromUser)
        {
            UpdateValuesAfterSekbarChanged(progress);
            if (progress != 0 && progress <= 99)
            {
                ReedemButton.Enabled = false;
            }
            else
            {
                ReedemButton.Enabled = true;
            }
        }

        /// <summary>
        /// Touch start and stop need no handling, because every update happens in
        /// OnProgressChanged.
        /// </summary>
        public void OnStartTrackingTouch(SeekBar seekBar)
        {
            //DO Nothing
        }

        public void OnStopTrackingTouch(SeekBar seekBar)
        {
            //DO Nothing
        }

        /// <summary>
        /// GetReedemAmount is called first with the chosen points. The texts below then read
        /// AmountRedeemedDisplay and AmountDueDisplay from PaymentInfoModel after that call.
        /// </summary>
        private void UpdateValuesAfterSekbarChanged(int progress)
        {
            _nativeBookingViewModel.GetReedemAmount(progress);
            PointsValueText.Text = string.Format("{0} {1}\n({2})", this._nativeBookingViewModel.GetFormattedPointsString(progress.ToString()), this.langNativeBooking.NB_Redeemed_point_page_points_text, this._nativeBookingViewModel.PaymentInfoModel.AmountRedeemedDisplay);
            ReedemedPointsValue.Text = string.Format("(-{0})", this._nativeBookingViewModel.PaymentInfoModel.AmountRedeemedDisplay);
            AmountDueValue.Text = _nativeBookingViewModel.PaymentInfoModel.AmountDueDisplay;
            // NB_Redeem_Points_redeemed is a format string whose {0} receives the formatted
            // points, and it replaces any earlier label text.
            ReedemedPointsLabel.Text = string.Format(this.langNativeBooking.NB_Redeem_Points_redeemed, this._nativeBookingViewModel.GetFormattedPointsString(progress.ToString()));
        }

        /// <summary>
        /// Builds the "you have" line as a single spannable text and hides EarnedPointsText, which
        /// this line replaces. The available points and points word are made bold. Because the span
        /// is exclusive at both ends, the you-have phrase appended after it is not bold.
        /// </summary>
        private void SetYouHaveJapneseText()
        {
            EarnedPointsText.Visibility = ViewStates.Gone;
            var stringBuilder = new SpannableStringBuilder();
            var pointsText = this.langNativeBooking.NB_Redeemed_point_page_points_text;
            SpannableString pointsSpan = new SpannableString(this._nativeBookingViewModel.GetFormattedPointsString(_nativeBookingViewModel.PaymentInfoModel.TotalPointsAvailableToRedeem.ToString()) + " " + pointsText);
            pointsSpan.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, pointsSpan.Length(), SpanTypes.ExclusiveExclusive);
            stringBuilder.Append(pointsSpan);
            SpannableString youHaveSpan = new SpannableString(langNativeBooking.NB_Redeem_points_you_have);
            stringBuilder.Append(youHaveSpan);
            YouHaveTextView.SetText(stringBuilder, BufferType.Spannable);


        }

    }
}
