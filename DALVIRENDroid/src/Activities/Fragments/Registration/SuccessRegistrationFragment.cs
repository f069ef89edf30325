/*
 * Builds the final summary screen of the registration flow, covering check-in after payment and
 * checkout. The constructors set flags and an alert type, and each falls back to application
 * language data when no reservation copy is given. OnCreateView sets visibilities in
 * InitializeView, fills texts and images in SetCopyrightLanguage, and, when IsNonRDPProperty is
 * set, runs NonRdpPropertyInitialization. That last step overwrites several of the same labels, so
 * its values win. The OK button closes the host activity. The health button stacks a health
 * declaration fragment over this screen. The checkout path also tells the application to update
 * its endpoint.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Activities.Fragments.HealthDeclaration;
using DALVIREN.Droid.CustomRenderers;
using Exception = System.Exception;

namespace DALVIREN.Droid.Activities.Fragments.Registration
{
    public class SuccessRegistrationFragment : Fragment
    {
        private LinearLayout ThankuLinearLayout;

        private DalvirenCustomTextView ThankYouLabel;
        private DalvirenCustomTextView ThankUMessageLabel;
        private LinearLayout MeessageLinearLayout;
        private DalvirenCustomTextView CenterLayoutTitle;
        private DalvirenCustomTextView CenterLayoutMessage;
        private DalvirenCustomButton OkButton;
        /// <summary>
        /// When set, the thank-you block is always visible, whatever the health declaration flag
        /// is.
        /// </summary>
        private bool FromPayment;
        /// <summary>
        /// Chooses between the checkout texts (true) and the check-in texts (false) in both
        /// text-setting methods.
        /// </summary>
        private bool FromCurrentReservationScreen;
        private ReservationRegistrationFormActivity RegistrationFormActivity;
        LangReservation langReservation;
        private ImageView CenterImageView;

        private LinearLayout HelathDeclartaionLayout;
        private DalvirenCustomTextView HealthTitleMessage;
        private DalvirenCustomTextView HealthInfoMessage;
        private DalvirenCustomButton HealthNavigationButton;
        /// <summary>
        /// Passed to the health declaration fragment. The first two constructors leave it null.
        /// </summary>
        List<Core.Models.Reservation> healthDelarationReservations;
        LangPaymentSuccessPopup langPaymentSuccessPopup;
        private bool IsHealthDeclarationVisible;
        private bool IsNonRDPProperty;
        /// <summary>
        /// Used as the center message on the check-in path. It stays null in constructors that do
        /// not take it.
        /// </summary>
        string CollectKeyMessage = null;
        /// <summary>
        /// Constructors that do not take an alert type leave it at the enum's default value.
        /// </summary>
        CheckInSuccessType AlertType;
        private bool IsSkipRedemption;
        private bool IsOutstandingBalance;
        /// <summary>
        /// With this constructor every flag is false, so the screen shows the check-in texts with
        /// the thank-you block invisible and the health section gone.
        /// </summary>
        public SuccessRegistrationFragment()
        {
            langPaymentSuccessPopup = CopyWriteHelper.Instance().LanguageData<LangPaymentSuccessPopup>();
            this.langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
        }

        /// <summary>
        /// Only ReservationType.STAY selects the checkout texts. FromPayment stays false, so the
        /// thank-you block is either gone or invisible, depending on the health flag.
        /// </summary>
        public SuccessRegistrationFragment(ReservationType screenType, LangReservation langReservation, bool IsHealthDeclarationVisibl)
        {
            langPaymentSuccessPopup = CopyWriteHelper.Instance().LanguageData<LangPaymentSuccessPopup>();
            // The fallback language data is loaded whenever no langReservation is passed.
            if (screenType.Equals(ReservationType.STAY))
            {
                FromCurrentReservationScreen = true;
            }
            this.langReservation = langReservation;
            if (langReservation == null)
            {
                this.langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
            }
            this.IsHealthDeclarationVisible = IsHealthDeclarationVisibl;
        }
        public SuccessRegistrationFragment(bool FromPayment, bool CameFromCheckout, LangReservation langReservation, List<Core.Models.Reservation> healthDelarationReservations,
            bool IsHealthDeclarationVisibl, string CollectKeyMessage, CheckInSuccessType collectKey)
        {
            this.FromPayment = FromPayment;
            this.langReservation = langReservation;
            FromCurrentReservationScreen = CameFromCheckout;
            this.CollectKeyMessage = CollectKeyMessage;
            this.AlertType = collectKey;
            langPaymentSuccessPopup = CopyWriteHelper.Instance().LanguageData<LangPaymentSuccessPopup>();
            if (langReservation == null)
            {
                this.langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
            }
            this.healthDelarationReservations = healthDelarationReservations;
            this.IsHealthDeclarationVisible = IsHealthDeclarationVisibl;
        }

        /// <summary>
        /// Chains to the eight-argument constructor with SHOW_CHECKIN_ONLY as the alert type. This
        /// is the only constructor that sets IsOutstandingBalance, which is read only on the
        /// checkout branch of NonRdpPropertyInitialization.
        /// </summary>
        public SuccessRegistrationFragment(
            bool FromPayment, bool CameFromCheckout, LangReservation langReservation,
            List<Core.Models.Reservation> healthDelarationReservations, bool IsHealthDeclarationVisibl,
            bool IsNonRDPProperty, bool IsSkipRedemption, bool IsOutstandingBalance)
            : this(FromPayment, CameFromCheckout, langReservation, healthDelarationReservations,
            IsHealthDeclarationVisibl, IsNonRDPProperty, IsSkipRedemption, CheckInSuccessType.SHOW_CHECKIN_ONLY)
        {
            this.IsOutstandingBalance = IsOutstandingBalance;
        }

        /// <summary>
        /// Same as the constructor that follows, except that CollectKeyMessage stays null.
        /// </summary>
        public SuccessRegistrationFragment(bool FromPayment, bool CameFromCheckout, LangReservation langReservation, List<Core.Models.Reservation> healthDelarationReservations,
           bool IsHealthDeclarationVisibl, bool IsNonRDPProperty, bool IsSkipRedemption, CheckInSuccessType collectkey)
        {
            this.FromPayment = FromPayment;
            this.langReservation = langReservation;
            FromCurrentReservationScreen = CameFromCheckout;
            langPaymentSuccessPopup = CopyWriteHelper.Instance().LanguageData<LangPaymentSuccessPopup>();
            if (langReservation == null)
            {
                this.langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
            }
            this.healthDelarationReservations = healthDelarationReservations;
            this.IsHealthDeclarationVisible = IsHealthDeclarationVisibl;
            this.IsNonRDPProperty = IsNonRDPProperty;
            this.IsSkipRedemption = IsSkipRedemption;
            this.AlertType = collectkey;
        }

        public SuccessRegistrationFragment(bool FromPayment, bool CameFromCheckout, LangReservation langReservation, List<Core.Models.Reservation> healthDelarationReservations,
            bool IsHealthDeclarationVisibl, bool IsNonRDPProperty, bool IsSkipRedemption, string CollectKeyMessage, CheckInSuccessType collectkey)
        {
            this.FromPayment = FromPayment;
            this.langReservation = langReservation;
            FromCurrentReservationScreen = CameFromCheckout;
            langPaymentSuccessPopup = CopyWriteHelper.Instance().LanguageData<LangPaymentSuccessPopup>();
            if (langReservation == null)
            {
                this.langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
            }
            this.healthDelarationReservations = healthDelarationReservations;
            this.IsHealthDeclarationVisible = IsHealthDeclarationVisibl;
            this.IsNonRDPProperty = IsNonRDPProperty;
            this.IsSkipRedemption = IsSkipRedemption;
            this.CollectKeyMessage = CollectKeyMessage;
            this.AlertType = collectkey;
        }

        /// <summary>
        /// Sets no alert type and no IsNonRDPProperty, IsSkipRedemption or CollectKeyMessage, so
        /// only the texts from SetCopyrightLanguage apply.
        /// </summary>
        public SuccessRegistrationFragment(bool FromPayment, bool CameFromCheckout, LangReservation langReservation, List<Core.Models.Reservation> healthDelarationReservations,
            bool IsHealthDeclarationVisibl)
        {
            this.FromPayment = FromPayment;
            this.langReservation = langReservation;
            FromCurrentReservationScreen = CameFromCheckout;
            langPaymentSuccessPopup = CopyWriteHelper.Instance().LanguageData<LangPaymentSuccessPopup>();
            if (langReservation == null)
            {
                this.langReservation = (LangReservation)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangReservation());
            }
            this.healthDelarationReservations = healthDelarationReservations;
            this.IsHealthDeclarationVisible = IsHealthDeclarationVisibl;
        }


        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }


        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.registration_completed, null);
            // A null Activity skips the action bar change. A host of another type makes the direct
            // cast throw.
            RegistrationFormActivity = (ReservationRegistrationFormActivity)Activity;
            if (RegistrationFormActivity != null)
            {
                RegistrationFormActivity.ChangeActionBarForSuccessSummary();
            }

            InitializeView(view);
            SetCopyrightLanguage();

            // Has to run after SetCopyrightLanguage, because it overwrites the center title, the
            // message, the image and the thank-you message set there.
            if (IsNonRDPProperty)
            {
                NonRdpPropertyInitialization();
            }
            return view;
        }

        /// <summary>
        /// Example: on the checkout path with IsSkipRedemption true, both thank-you labels are
        /// hidden and the outstanding-balance image and texts replace the checkout ones. On the
        /// check-in path with SHOW_QR_AND_COLLECTKEY, the QR image is shown with the subtitle text
        /// as the title. The thank-you message text is set at the end even when the label is
        /// invisible.
        /// </summary>
        private void NonRdpPropertyInitialization()
        {
            if (IsSkipRedemption)
            {
                // Invisible keeps the labels' space in the layout, unlike Gone.
                ThankYouLabel.Visibility = ViewStates.Invisible;
                ThankUMessageLabel.Visibility = ViewStates.Invisible;
            }

            if (FromCurrentReservationScreen)
            {
                if (IsSkipRedemption || IsOutstandingBalance)
                {
                    CenterImageView.SetImageResource(Resource.Mipmap.RDP_successful_checkout_with_outstanding);
                    CenterLayoutTitle.Text = langReservation.Redeem_successful_checkout_with_outstanding;
                    CenterLayoutMessage.Text = langReservation.Redeem_successful_checkout_with_outstanding_desc;
                }
                else
                {
                    CenterLayoutTitle.Text = langReservation.Check_out_completed_popup;
                    CenterLayoutMessage.Text = langReservation.Checkout_successful_checkout_with_payment_look_forward_seeing_you;
                }
            }
            else
            {
                // Any other alert type, including SHOW_CHECKIN_ONLY, takes the front-desk branch,
                // whose message is CollectKeyMessage.
                if (AlertType == CheckInSuccessType.SHOW_QR_AND_COLLECTKEY)
                {
                    CenterImageView.SetImageResource(Resource.Mipmap.RDP_successful_scan_qr);
                    CenterLayoutTitle.Text = langReservation.QR_Code_subtitle_message;
                    CenterLayoutMessage.Text = langReservation.QR_Code_title_message;
                }
                else
                {
                    CenterImageView.SetImageResource(Resource.Mipmap.RDP_successful_front_desk_verification);
                    CenterLayoutTitle.Text = langReservation.Modals_successfully_checked_in_payment_successful_front_desk_verification_checked_in;
                    CenterLayoutMessage.Text = CollectKeyMessage;
                }
            }
            ThankUMessageLabel.Text = langReservation.Redeem_successful_your_redemption_successful;
        }

        private void InitializeView(View view)
        {
            ThankuLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.thanku_linearlayout);

            ThankYouLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.thank_you_label);
            ThankUMessageLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.thank_u_message_label);
            MeessageLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.center_view_inner_linearlaout);
            CenterLayoutTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.center_title_label);
            CenterLayoutMessage = view.FindViewById<DalvirenCustomTextView>(Resource.Id.center_message_label);
            CenterImageView = view.FindViewById<ImageView>(Resource.Id.center_image);

            OkButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.ok_button);
            OkButton.Clickable = true;
            OkButton.Click += OkButton_Click;
            // FromPayment shows the block. Otherwise the block collapses (Gone) when the health
            // section needs the room, and is only hidden (Invisible), keeping its space, when it
            // does not.
            if (FromPayment)
            {
                ThankuLinearLayout.Visibility = ViewStates.Visible;
            }
            else
            {
                if (IsHealthDeclarationVisible)
                {
                    ThankuLinearLayout.Visibility = ViewStates.Gone;
                }
                else
                {
                    ThankuLinearLayout.Visibility = ViewStates.Invisible;
                }
            }

            HelathDeclartaionLayout = view.FindViewById<LinearLayout>(Resource.Id.health_declaration_layout);
            HealthTitleMessage = view.FindViewById<DalvirenCustomTextView>(Resource.Id.health_message_label);
            HealthInfoMessage = view.FindViewById<DalvirenCustomTextView>(Resource.Id.health_info_label);
            HealthNavigationButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.navigate_health_declareation_button);
            HealthNavigationButton.Clickable = true;
            // SetCopyrightLanguage overwrites this text, because it runs after this method.
            HealthNavigationButton.Text = langReservation.Checkout_HealthForm;
            HealthNavigationButton.Click += HealthNavigationButton_Click;

            // While the health section is shown, the OK button is gone, so the health form button
            // is the visible action on the screen.
            if (IsHealthDeclarationVisible)
            {
                this.HelathDeclartaionLayout.Visibility = ViewStates.Visible;
                this.OkButton.Visibility = ViewStates.Gone;
            }
            else
            {
                this.HelathDeclartaionLayout.Visibility = ViewStates.Gone;
            }
        }

        private void HealthNavigationButton_Click(object sender, EventArgs e)
        {
            // Adds the health fragment into complete_fragment_container without removing this one.
            // Pushing the transaction onto the back stack lets Back pop it and show this screen
            // again.
            FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
            HealthDeclarationBaseFragment HealthDeclarationBaseFragment = new HealthDeclarationBaseFragment(healthDelarationReservations, true);
            transaction.Add(Resource.Id.complete_fragment_container, HealthDeclarationBaseFragment);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            // Finishes the whole host activity, not just this fragment.
            Activity.Finish();
        }

        private void SetCopyrightLanguage()
        {
            OkButton.Text = langReservation.Go_green_ok;

            // If the popup language data is missing, the null-conditional access sets these three
            // labels to null text.
            HealthTitleMessage.Text = langPaymentSuccessPopup?.Health_Declaration_form_please_fill_form;
            HealthInfoMessage.Text = langPaymentSuccessPopup?.Health_Declaration_form_must_be_completed;
            HealthNavigationButton.Text = langPaymentSuccessPopup?.Health_Declaration_form_submit_form;

            // On the check-in path the center message ends as CollectKeyMessage. For
            // SHOW_QR_AND_COLLECTKEY, the last-step title, the approach-staff message and the QR
            // image replace the title and message.
            if (!FromCurrentReservationScreen)
            {
                ThankYouLabel.Text = langReservation.Modals_successfully_checked_in_payment_successful_scan_qr_thank_you;
                ThankUMessageLabel.Text = langReservation.Modals_successfully_checked_in_payment_successful_scan_qr_payment_successful;

                CenterLayoutTitle.Text = langReservation.Modals_successfully_checked_in_payment_successful_front_desk_verification_checked_in;
                CenterLayoutMessage.Text = langReservation.Modals_successfully_checked_in_payment_successful_front_desk_key_collect_key;
                CenterLayoutMessage.Text = CollectKeyMessage;

                if (AlertType == CheckInSuccessType.SHOW_QR_AND_COLLECTKEY)
                {
                    CenterImageView.SetImageResource(Resource.Mipmap.RDP_successful_show_qr_to_gst);
                    CenterLayoutTitle.Text = langReservation.Modals_successfully_checked_in_payment_successful_scan_qr_last_step;
                    CenterLayoutMessage.Text = langReservation.Modals_successfully_checked_in_payment_successful_scan_qr_approach_staff;
                }
            }
            else
            {
                // On the checkout path the center title is drawn bold in black and the message in
                // normal weight with a fixed hex colour. Both are set in code, which overrides the
                // layout styling.
                CenterImageView.SetImageResource(Resource.Mipmap.RDP_successful_checkout);
                ThankYouLabel.Text = langReservation.Modals_successfully_checked_in_payment_successful_scan_qr_thank_you;
                ThankUMessageLabel.Text = langReservation.Modals_successfully_checked_in_payment_successful_scan_qr_payment_successful;

                CenterLayoutTitle.Text = langReservation.Check_out_completed_popup;
                CenterLayoutTitle.SetTextColor(Color.Black);
                CenterLayoutTitle.SetTypeface(null, TypefaceStyle.Bold);

                CenterLayoutMessage.Text = langReservation.Checkout_successful_checkout_with_payment_look_forward_seeing_you;
                CenterLayoutMessage.SetTextColor(Color.ParseColor("#4D4D4D"));
                CenterLayoutMessage.SetTypeface(null, TypefaceStyle.Normal);

                ((DALVIRENApplication)DALVIRENApplication.Current).UpdateEndpointAfterSuccessCheckout();
            }
        }
    }
}
