/*
 * Drives the screen where a user picks how to buy one voucher. It offers a "myself" row at index 0
 * and a "gift" row at index 1 of the view model's LstPurchaseOption, shown as an accordion where
 * opening one row closes the other. Plus and minus buttons change a row's quantity within its
 * MaxQuantity, and the gift row's recipient fields feed the view model through this fragment's
 * text-watcher callbacks. Each change goes to BVPurchaseOptionViewModel through UpdatePurchaseData
 * or ExpandItem, and the fragment then recomputes error labels and the add-to-cart button. The
 * constructor fixes the mode: editing an item already in the cart, which ends by going back, or a
 * new purchase, which ends by clearing the container down to the voucher list and opening the
 * cart.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BuyModule;
using DALVIREN.Core.ViewModels.BuyModule.BuyVouchers;
using DALVIREN.Core.Models.CopyWrite;
using System.Globalization;
using Android.Text;
using Android.Text.Style;
using Android.Graphics;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Configurations;
using Android.Support.V4.App;
using System;
using Android.Text.Method;

namespace DALVIREN.Droid.Activities.Fragments.BuyVouchers
{
    /// <summary>
    /// Acts as the text watcher for all four recipient fields and is handed to the view model as
    /// its IPurchaseOptionVMInteraction, so the view model holds a reference back to this fragment.
    /// </summary>
    public class BuyVoucherSelectedVoucherDetailfragment : DalvirenBaseFragment, IPurchaseOptionVMInteraction, Android.Text.ITextWatcher
    {
        #region [Member Variables]

        private Droid.CustomRenderers.DalvirenCustomButton AddToCartBtn;
        private CustomRenderers.DalvirenCustomTextView IwouldTextView;
        private CustomRenderers.DalvirenCustomTextView GiftMessageTextView;

        /// <summary>
        /// Localized strings taken from the view model in OnCreateView; InitializeData reads them
        /// without a null check, so this must be set before that call.
        /// </summary>
        private LangBuyVoucher langbuyvoucher;

        private LinearLayout GiftLinearLayout;
        private RelativeLayout MySelfRelativeLayout;
        public ImageButton MySelfPlusButton;
        public ImageButton MySelfMinusButton;

        private CustomRenderers.DalvirenCustomTextView EmailReceiptWrongFormat;
        private CustomRenderers.DalvirenCustomTextView SelfQuantityCountText;
        private CustomRenderers.DalvirenCustomTextView GiftQuantityCountText;
        private CustomRenderers.DalvirenCustomTextView TotalLabel;
        private CustomRenderers.DalvirenCustomTextView TotalValue;
        private ImageButton GiftPlusButton;
        private ImageButton GiftMinusButton;
        public CustomRenderers.DalvirenCustomTextView SelfQuantityLabel;
        public CustomRenderers.DalvirenCustomTextView GiftQuantityLabel;

        private CustomRenderers.DalvirenCustomTextView BillingNameAssistTextView;

        private CustomRenderers.DalvirenCustomTextView FirstNameLabel;
        private CustomRenderers.DalvirenCustomTextView LastNameLabel;
        private CustomRenderers.DalvirenCustomTextView PersonalizedMessageLabel;
        private CustomRenderers.DalvirenCustomTextView EmailLabel;
        private CustomRenderers.DalvirenCustomEditText FirstNameValue;
        private CustomRenderers.DalvirenCustomEditText LastNameValue;
        private CustomRenderers.DalvirenCustomEditText PersonalizedMessageValue;
        private CustomRenderers.DalvirenCustomEditText EmailValue;
        public CustomRenderers.DalvirenCustomTextView SelfErrorMessageLabel;
        public CustomRenderers.DalvirenCustomTextView GiftErrorMessageLabel;
        /// <summary>
        /// Holds the purchase options, totals and form validity that every handler reads and
        /// writes; both constructors create it, so it exists before any view is built.
        /// </summary>
        private BVPurchaseOptionViewModel bVPurchaseOptionViewModel;
        private CustomRenderers.DalvirenCustomTextView TitleTextView;
        private ImageView BackButton;
        /// <summary>
        /// Container the cart fragment is added to and whose stack RemoveAllPreviousFragments
        /// clears; only the new-purchase constructor sets it, and it stays 0 in edit mode, where
        /// add-to-cart goes back instead.
        /// </summary>
        private int ContainerViewId;
        /// <summary>
        /// True only when built from an InCartVocuher; it switches the title, button text, error
        /// labels, add-to-cart gating and how the add-to-cart flow ends.
        /// </summary>
        private bool EditableBuyVoucher;
        /// <summary>
        /// Set only in edit mode, where it recalculates the cart after an update; the
        /// null-conditional call keeps the other mode from touching it.
        /// </summary>
        IBuyVoucherCartListener CartListener;
        private View ShadowLineView;
        public LinearLayout TopBarLayout;
        /// <summary>
        /// Row index of the last header clicked, 0 for myself and 1 for gift; ReloadUI indexes
        /// LstPurchaseOption with it, so it expects one of the header clicks to have run first,
        /// since -1 is not a valid index.
        /// </summary>
        private int selectedRow = -1;
        /// <summary>
        /// Told to refresh the cart icon when a new-purchase screen stops, and handed on to the
        /// cart fragment this screen opens.
        /// </summary>
        private IUdapteCartIconData mListener;

        #endregion

        #region [Lifecycle Methods]
        /// <summary>
        /// Edit-mode constructor: wraps an item already in the cart and keeps the cart listener so
        /// AddToCartBtn_Click can recalculate the cart before going back.
        /// </summary>
        public BuyVoucherSelectedVoucherDetailfragment(int containerViewId, InCartVocuher SelectedVoucher, IBuyVoucherCartListener cartListener, IUdapteCartIconData listener)
        {
            EditableBuyVoucher = true;
            bVPurchaseOptionViewModel = new BVPurchaseOptionViewModel(SelectedVoucher, this);
            CartListener = cartListener;
            mListener = listener;
        }

        /// <summary>
        /// New-purchase constructor: starts from the voucher selected in the list's view model;
        /// EditableBuyVoucher keeps its default of false and CartListener stays null.
        /// </summary>
        public BuyVoucherSelectedVoucherDetailfragment(int containerViewId, BuyVoucherViewModel buyVoucherViewModel, IUdapteCartIconData listener)
        {
            bVPurchaseOptionViewModel = new BVPurchaseOptionViewModel(buyVoucherViewModel.SelectedVoucher, this);
            ContainerViewId = containerViewId;
            mListener = listener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with attachToRoot false because the fragment manager attaches the returned
            // view itself.
            var view = inflater.Inflate(Resource.Layout.BuyVoucherSelectedVoucherDetailLayout, container, false);
            langbuyvoucher = bVPurchaseOptionViewModel?.Language;
            // InitializeView must run before InitializeData, which writes texts and states into
            // the views looked up here.
            InitializeView(view);
            InitializeData();
            return view;
        }
        #endregion

        #region [View Life Cycle Handler]
        /// <summary>
        /// Looks up every view, wires the click and text listeners and applies the guest padding;
        /// texts, visibility and enabled states are left to InitializeData.
        /// </summary>
        private void InitializeView(View view)
        {
            AddToCartBtn = view.FindViewById<Droid.CustomRenderers.DalvirenCustomButton>(Resource.Id.add_to_cart_btn);
            AddToCartBtn.Click += AddToCartBtn_Click;
            IwouldTextView = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.self);
            GiftMessageTextView = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.gift_my_message);

            MySelfPlusButton = view.FindViewById<ImageButton>(Resource.Id.my_self_plus_button);
            MySelfMinusButton = view.FindViewById<ImageButton>(Resource.Id.my_self_minus_button);
            SelfQuantityCountText = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.self_quantity_count_text);

            GiftPlusButton = view.FindViewById<ImageButton>(Resource.Id.gift_my_plus_button);
            GiftMinusButton = view.FindViewById<ImageButton>(Resource.Id.gift_my_minus_button);
            GiftQuantityCountText = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.gift_quantity_count_text);

            SelfQuantityLabel = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.my_self_quantity_label);
            GiftQuantityLabel = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.gift_my_quantity_label);

            GiftLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.gift_linear_layout);
            MySelfRelativeLayout = view.FindViewById<RelativeLayout>(Resource.Id.my_self_relative_layout);
            FirstNameLabel = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.first_name_label);
            LastNameLabel = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.last_name_label);
            PersonalizedMessageLabel = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.personalized_message_label);
            EmailLabel = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.email_label);

            FirstNameValue = view.FindViewById<CustomRenderers.DalvirenCustomEditText>(Resource.Id.first_name_value);
            LastNameValue = view.FindViewById<CustomRenderers.DalvirenCustomEditText>(Resource.Id.last_name_value);
            PersonalizedMessageValue = view.FindViewById<CustomRenderers.DalvirenCustomEditText>(Resource.Id.personalized_message_value);
            EmailValue = view.FindViewById<CustomRenderers.DalvirenCustomEditText>(Resource.Id.email_value);
            TitleTextView = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.purchase_option_title_textView);

            BillingNameAssistTextView = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.billing_info_name_assist_textView);

            EmailReceiptWrongFormat = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.email_label_wrong_format);

            ShadowLineView = view.FindViewById<View>(Resource.Id.followingShadow);
            TopBarLayout = view.FindViewById<LinearLayout>(Resource.Id.toolbar_dalviren_loyalty_club_layout);

            SelfErrorMessageLabel = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.self_errorMessage);
            GiftErrorMessageLabel = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.gift_errorMessage);

            BackButton = view.FindViewById<ImageView>(Resource.Id.back_button);
            BackButton.Clickable = true;
            // The back arrow delegates to the activity, acting like the system back key.
            BackButton.Click += delegate
            {
                Activity.OnBackPressed();
            };


            TotalLabel = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.total_label_text);
            TotalValue = view.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.total_value);

            // All four fields share this fragment as their watcher; OnTextChanged tells them apart
            // by which one has focus, not by the sequence it receives.
            FirstNameValue.AddTextChangedListener(this);
            LastNameValue.AddTextChangedListener(this);
            EmailValue.AddTextChangedListener(this);
            PersonalizedMessageValue.AddTextChangedListener(this);
            PersonalizedMessageValue.SetOnTouchListener(new CustomRenderers.ScrollableEditTextTouchListener());

            IwouldTextView.Clickable = true;
            IwouldTextView.Click += IwouldTextView_Click;

            GiftMessageTextView.Clickable = true;
            GiftMessageTextView.Click += GiftMessageTextView_Click;

            MySelfMinusButton.Clickable = true;
            MySelfMinusButton.Click += MySelfMinusButtonClick;

            MySelfPlusButton.Clickable = true;
            MySelfPlusButton.Click += MySelfPlusButton_Click;

            GiftMinusButton.Clickable = true;
            GiftMinusButton.Click += GiftMinusButton_Click;

            GiftPlusButton.Clickable = true;
            GiftPlusButton.Click += GiftPlusButton_Click;

            // Guest users get the top bar without padding; other login types keep the padding from
            // the layout.
            if (this.bVPurchaseOptionViewModel?.LoginType == LoginType.Guest)
            {
                TopBarLayout.SetPadding(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Adds one to the gift quantity when that stays within MaxQuantity, pushes it to the view
        /// model and sets the buttons: with a maximum of 5, going from 4 to 5 disables plus and
        /// enables minus, while going from 0 to 1 leaves minus as it was, disabled after
        /// InitializeData, so the button cannot take the count back below 1.
        /// </summary>
        private void GiftPlusButton_Click(object sender, EventArgs e)
        {
            VoucherPurchaseOption ItemToBeIncremented = bVPurchaseOptionViewModel.LstPurchaseOption[1];
            int Quantity = Convert.ToInt32(ItemToBeIncremented.Quantity, CultureInfo.InvariantCulture);
            if (Quantity + 1 <= Convert.ToInt32(ItemToBeIncremented.MaxQuantity, CultureInfo.InvariantCulture))
            {
                Quantity = Quantity + 1;
                // The text view is updated as well, because OnTextChanged reads the gift quantity
                // back from this text.
                GiftQuantityCountText.Text = "" + Quantity;
                bVPurchaseOptionViewModel.UpdatePurchaseData(1, Quantity, null, null, null, null);
                if (Quantity == Convert.ToInt32(ItemToBeIncremented.MaxQuantity, CultureInfo.InvariantCulture))
                {
                    GiftPlusButton.Enabled = false;
                    GiftMinusButton.Enabled = true;
                }
                else if (Quantity > 1)
                {
                    GiftMinusButton.Enabled = true;
                }
            }

            // The recipient fields are checked only when the view model already calls the form
            // valid; if a name or the email then fails, the button is disabled and the error-label
            // refresh is skipped.
            if (bVPurchaseOptionViewModel.IsFormValid)
            {
                var isValid = CheckValidity();
                if (!isValid)
                {
                    AddToCartButtonEnable(false);
                    return;
                }
            }

            UpdateErrorMessageField();


            // Otherwise the button follows the view model's verdict, which edit mode filters
            // further through ReloadCartButtonByErros.
            AddToCartButtonEnable(bVPurchaseOptionViewModel.IsFormValid);
        }

        /// <summary>
        /// Subtracts one from the gift quantity while the result stays at 0 or above. Reaching 1
        /// disables minus, and plus is enabled whenever the new value is at or below MaxQuantity,
        /// so a count that was over the limit, say 7 with a maximum of 5, keeps plus disabled until
        /// it drops to 5.
        /// </summary>
        private void GiftMinusButton_Click(object sender, EventArgs e)
        {

            VoucherPurchaseOption ItemTobeDecremented = bVPurchaseOptionViewModel.LstPurchaseOption[1];
            int Quantity = Convert.ToInt32(ItemTobeDecremented.Quantity, CultureInfo.InvariantCulture);
            if (Quantity - 1 >= Convert.ToInt32(0, CultureInfo.InvariantCulture))
            {
                Quantity = Quantity - 1;
                GiftQuantityCountText.Text = "" + Quantity;
                bVPurchaseOptionViewModel.UpdatePurchaseData(1, Quantity, null, null, null, null);
                if (Quantity == 1)
                {
                    GiftMinusButton.Enabled = false;
                }
                if (Quantity <= Convert.ToInt32(ItemTobeDecremented.MaxQuantity))
                {
                    GiftPlusButton.Enabled = true;
                }
                else
                {
                    GiftPlusButton.Enabled = false;
                }
            }

            if (bVPurchaseOptionViewModel.IsFormValid)
            {
                var isValid = CheckValidity();
                if (!isValid)
                {
                    AddToCartButtonEnable(false);
                    return;
                }
            }

            UpdateErrorMessageField();

            // Unlike the plus handler, the final enable also requires the gift quantity not to
            // exceed MaxQuantity, since a decrement can leave an over-limit count in place.
            AddToCartButtonEnable(bVPurchaseOptionViewModel.IsFormValid && !(bVPurchaseOptionViewModel.LstPurchaseOption[1].Quantity > bVPurchaseOptionViewModel.LstPurchaseOption[1].MaxQuantity));
        }

        /// <summary>
        /// Same decrement rule for the myself row, without the recipient-field check the gift
        /// handlers run; plus is re-enabled only when the new value is strictly below MaxQuantity,
        /// so going from 6 to 5 with a maximum of 5 leaves it unchanged.
        /// </summary>
        private void MySelfMinusButtonClick(object sender, EventArgs e)
        {
            VoucherPurchaseOption ItemTobeDecremented = bVPurchaseOptionViewModel.LstPurchaseOption[0];
            int Quantity = Convert.ToInt32(ItemTobeDecremented.Quantity, CultureInfo.InvariantCulture);

            if (Quantity - 1 >= Convert.ToInt32(0, CultureInfo.InvariantCulture))
            {
                Quantity = Quantity - 1;
                SelfQuantityCountText.Text = "" + Quantity;
                bVPurchaseOptionViewModel.UpdatePurchaseData(0, Quantity, null, null, null, null);
                if (Quantity == 1)
                {
                    MySelfMinusButton.Enabled = false;
                }
                if (Quantity < Convert.ToInt32(ItemTobeDecremented.MaxQuantity))
                {
                    MySelfPlusButton.Enabled = true;
                }
            }

            UpdateErrorMessageField();

           // The button stays disabled while the myself quantity is still above its maximum, even
           // if the view model calls the form valid.
           AddToCartButtonEnable(bVPurchaseOptionViewModel.IsFormValid && !(bVPurchaseOptionViewModel.LstPurchaseOption[0].Quantity > bVPurchaseOptionViewModel.LstPurchaseOption[0].MaxQuantity));
        }

        /// <summary>
        /// Myself counterpart of GiftPlusButton_Click with the same bounds and button rules, but it
        /// does not run CheckValidity, so the add-to-cart state rests on IsFormValid alone.
        /// </summary>
        private void MySelfPlusButton_Click(object sender, EventArgs e)
        {
            VoucherPurchaseOption ItemToBeIncremented = bVPurchaseOptionViewModel.LstPurchaseOption[0];
            int Quantity = Convert.ToInt32(ItemToBeIncremented.Quantity, CultureInfo.InvariantCulture);
            if (Quantity + 1 <= Convert.ToInt32(ItemToBeIncremented.MaxQuantity, CultureInfo.InvariantCulture))
            {
                Quantity = Quantity + 1;
                SelfQuantityCountText.Text = "" + Quantity;
                bVPurchaseOptionViewModel.UpdatePurchaseData(0, Quantity, null, null, null, null);
                if (Quantity == Convert.ToInt32(ItemToBeIncremented.MaxQuantity, CultureInfo.InvariantCulture))
                {
                    MySelfPlusButton.Enabled = false;
                    MySelfMinusButton.Enabled = true;
                }
                else if (Quantity > 1)
                {
                    MySelfMinusButton.Enabled = true;
                }
            }

           UpdateErrorMessageField();

            AddToCartButtonEnable(bVPurchaseOptionViewModel.IsFormValid);
        }

        /// <summary>
        /// Toggles the gift row. Closing it hides its form and error label and, if the myself row
        /// is also closed, tells the view model with -1 that no row is expanded. Opening it records
        /// the row through UpdatePurchaseData and ExpandItem(1), closes the myself row if open and
        /// flips the arrow icons.
        /// </summary>
        private void GiftMessageTextView_Click(object sender, EventArgs e)
        {
            selectedRow = 1;
            if (GiftLinearLayout.Visibility == ViewStates.Visible)
            {
                GiftLinearLayout.Visibility = ViewStates.Gone;
                GiftErrorMessageLabel.Visibility = ViewStates.Gone;
                GiftMessageTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.buy_voucher_right_arrow_icon), null);
                if (MySelfRelativeLayout.Visibility == ViewStates.Gone)
                {
                    bVPurchaseOptionViewModel.ExpandItem(-1);
                }
            }
            else
            {
                GiftLinearLayout.Visibility = ViewStates.Visible;
                GiftErrorMessageLabel.Visibility = ViewStates.Visible;
                // The quantity argument here is -1 rather than a count; the shown quantity text is
                // not changed by this call.
                bVPurchaseOptionViewModel.UpdatePurchaseData(1, -1, null, null, null, null);

                bVPurchaseOptionViewModel.ExpandItem(1);
                if (MySelfRelativeLayout.Visibility == ViewStates.Visible)
                {
                    MySelfRelativeLayout.Visibility = ViewStates.Gone;
                    SelfErrorMessageLabel.Visibility = ViewStates.Gone;
                    IwouldTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.buy_voucher_right_arrow_icon), null);
                }

                GiftMessageTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.buy_voucher_down_arrow_icon), null);
            }
        }

        /// <summary>
        /// Toggles the myself row with the same accordion rules as the gift row, but on opening it
        /// shows the myself error label only when that label already holds text, so an empty label
        /// takes no space.
        /// </summary>
        private void IwouldTextView_Click(object sender, EventArgs e)
        {
            selectedRow = 0;
            if (MySelfRelativeLayout.Visibility == ViewStates.Visible)
            {
                MySelfRelativeLayout.Visibility = ViewStates.Gone;
                SelfErrorMessageLabel.Visibility = ViewStates.Gone;
                IwouldTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.buy_voucher_right_arrow_icon), null);
                if (GiftLinearLayout.Visibility == ViewStates.Gone)
                {
                    bVPurchaseOptionViewModel.ExpandItem(-1);
                }
            }
            else
            {
                bVPurchaseOptionViewModel.UpdatePurchaseData(0,-1,null, null, null, null);
                bVPurchaseOptionViewModel.ExpandItem(0);
                if (GiftLinearLayout.Visibility == ViewStates.Visible)
                {
                    GiftLinearLayout.Visibility = ViewStates.Gone;
                    GiftMessageTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.buy_voucher_right_arrow_icon), null);
                    GiftErrorMessageLabel.Visibility = ViewStates.Gone;
                }
                MySelfRelativeLayout.Visibility = ViewStates.Visible;
                SelfErrorMessageLabel.Visibility = ViewStates.Visible;
                if (string.IsNullOrEmpty(SelfErrorMessageLabel.Text))
                {
                    this.SelfErrorMessageLabel.Visibility = ViewStates.Gone;
                }
                IwouldTextView.SetCompoundDrawablesWithIntrinsicBounds(null, null, Activity.GetDrawable(Resource.Drawable.buy_voucher_down_arrow_icon), null);
            }
        }

        /// <summary>
        /// True only when the email and both names all pass the application's validation service;
        /// it reads the field texts directly, not the values stored in the view model.
        /// </summary>
        bool CheckValidity()
        {
            bool isvalidmail = DALVIRENApplication.Current.ValidationService.IsValidEmail(EmailValue.Text);
            bool isValidFirstName = DALVIRENApplication.Current.ValidationService.IsValidName(FirstNameValue.Text);
            bool isValidLastName = DALVIRENApplication.Current.ValidationService.IsValidName(LastNameValue.Text);

            if (isvalidmail && isValidFirstName && isValidLastName)
            {
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Fills every label from the localized strings, shows both stored quantities, collapses
        /// both rows and disables both minus buttons and add-to-cart; in edit mode it then hands
        /// over to UpdateData.
        /// </summary>
        private void InitializeData()
        {
            Android.Text.SpannableStringBuilder strb = new SpannableStringBuilder();

            IwouldTextView.Text = langbuyvoucher.Buy_vouchers_i_would_like_to_purchase_myself;
            GiftMessageTextView.Text = langbuyvoucher.Buy_vouchers_i_would_like_to_purchase_gift;
            SelfQuantityLabel.Text = langbuyvoucher.Buy_vouchers_quantity;
            GiftQuantityLabel.Text = langbuyvoucher.Buy_vouchers_quantity;

            // Only the last character of each label gets the color span, so each localized string
            // must have at least one character; an empty string would give a span start of -1,
            // which SetSpan rejects.
            SpannableString spannableString = new SpannableString(langbuyvoucher.Buy_vouchers_recipient_first_name);
            spannableString.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), langbuyvoucher.Buy_vouchers_recipient_first_name.Length - 1, langbuyvoucher.Buy_vouchers_recipient_first_name.Length, SpanTypes.ExclusiveExclusive);
            FirstNameLabel.SetText(spannableString, TextView.BufferType.Spannable);

            spannableString = new SpannableString(langbuyvoucher.Buy_vouchers_recipient_last_name);
            spannableString.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), langbuyvoucher.Buy_vouchers_recipient_last_name.Length - 1, langbuyvoucher.Buy_vouchers_recipient_last_name.Length, SpanTypes.ExclusiveExclusive);
            LastNameLabel.SetText(spannableString, TextView.BufferType.Spannable);

            spannableString = new SpannableString(langbuyvoucher.Buy_vouchers_recipient_email);
            spannableString.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), langbuyvoucher.Buy_vouchers_recipient_email.Length - 1, langbuyvoucher.Buy_vouchers_recipient_email.Length, SpanTypes.ExclusiveExclusive);
            EmailLabel.SetText(spannableString, TextView.BufferType.Spannable);

            spannableString = new SpannableString(langbuyvoucher.Buy_vouchers_recipient_personal_msg);
            spannableString.SetSpan(new ForegroundColorSpan(Color.ParseColor("#C10327")), langbuyvoucher.Buy_vouchers_recipient_personal_msg.Length - 1, langbuyvoucher.Buy_vouchers_recipient_personal_msg.Length, SpanTypes.ExclusiveExclusive);
            PersonalizedMessageLabel.SetText(spannableString, TextView.BufferType.Spannable);

            TotalLabel.Text = langbuyvoucher.Buy_vouchers_total;
            AddToCartBtn.Text = langbuyvoucher.Buy_vouchers_add_to_cart;
            EmailReceiptWrongFormat.Text = langbuyvoucher.Buy_vouchers_invalid_email_format;

            // Counts come from the view model, so an edited cart item shows its stored quantities.
            SelfQuantityCountText.Text = "" + bVPurchaseOptionViewModel.LstPurchaseOption[0].Quantity;
            GiftQuantityCountText.Text = "" + bVPurchaseOptionViewModel.LstPurchaseOption[1].Quantity;

            // Both minus buttons start disabled whatever the counts are; UpdateData re-enables
            // them in edit mode for counts above 0.
            GiftMinusButton.Enabled = false;
            MySelfMinusButton.Enabled = false;
            TitleTextView.Text = bVPurchaseOptionViewModel.SelectedVoucher.VoucherTitle;
            this.BillingNameAssistTextView.Text = langbuyvoucher.Buy_vouchers_name_assist;

            MySelfRelativeLayout.Visibility = ViewStates.Gone;
            GiftLinearLayout.Visibility = ViewStates.Gone;


            // Add-to-cart starts disabled in both modes; in edit mode UpdateData reopens the right
            // row and decides again.
            AddToCartButtonEnable(false);
            TotalValue.Text = bVPurchaseOptionViewModel.TotalAmount;

            if (EditableBuyVoucher)
            {
                UpdateData();
            }
        }

        /// <summary>
        /// Prepares edit mode: back icon and margin, the edit title, reopening the row that was
        /// expanded when the item was stored, button states from the stored quantities, and the
        /// update label on the action button.
        /// </summary>
        private void UpdateData()
        {
            BackButton.SetImageResource(Resource.Drawable.buy_voucher_arrow_back);
            RelativeLayout.LayoutParams RelativeParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            // LayoutParams margins are raw pixels, so this offset is not scaled by screen density.
            RelativeParams.LeftMargin = 60;
            RelativeParams.AddRule(LayoutRules.CenterVertical);


            BackButton.LayoutParameters = RelativeParams;
            TitleTextView.Text = bVPurchaseOptionViewModel.Language.Buy_vouchers_edit_information;

            // PerformClick runs the header handler, which finds the row collapsed and opens it,
            // including its UpdatePurchaseData and ExpandItem calls; the myself row wins if both
            // are flagged as expanded.
            if (bVPurchaseOptionViewModel.LstPurchaseOption[0].IsExpanded)
            {
                IwouldTextView.PerformClick();
            }
            else if (bVPurchaseOptionViewModel.LstPurchaseOption[1].IsExpanded)
            {
                GiftMessageTextView.PerformClick();
                // Filled after the gift row is open; OnTextChanged reacts to these assignments
                // only for a field that currently has focus.
                UpdateGiftData();
            }
            // Unlike the click handlers, any count above 0, even 1, enables minus; plus is enabled
            // only below MaxQuantity, so 3 of 3 or 4 of 3 leaves it disabled.
            if (bVPurchaseOptionViewModel.LstPurchaseOption[0].Quantity > 0)
            {
                MySelfMinusButton.Enabled = true;
                if (bVPurchaseOptionViewModel.LstPurchaseOption[0].Quantity < bVPurchaseOptionViewModel.LstPurchaseOption[0].MaxQuantity)
                    MySelfPlusButton.Enabled = true;
                else if (bVPurchaseOptionViewModel.LstPurchaseOption[0].Quantity == bVPurchaseOptionViewModel.LstPurchaseOption[0].MaxQuantity)
                    MySelfPlusButton.Enabled = false;
                else
                    MySelfPlusButton.Enabled = false;
            }

            if (bVPurchaseOptionViewModel.LstPurchaseOption[1].Quantity > 0)
            {
                GiftMinusButton.Enabled = true;

                if (bVPurchaseOptionViewModel.LstPurchaseOption[1].Quantity < bVPurchaseOptionViewModel.LstPurchaseOption[1].MaxQuantity)
                    GiftPlusButton.Enabled = true;
                else if (bVPurchaseOptionViewModel.LstPurchaseOption[1].Quantity == bVPurchaseOptionViewModel.LstPurchaseOption[1].MaxQuantity)
                    GiftPlusButton.Enabled = false;
                else
                    GiftPlusButton.Enabled = false;
            }

            UpdateErrorMessageField();
            AddToCartBtn.Text = langbuyvoucher.Buy_vouchers_update;
            // Only the expanded row is checked: the button stays off while that row is over its
            // limit, for example gift expanded at 6 with a maximum of 5; otherwise
            // AddToCartButtonEnable(true) goes through ReloadCartButtonByErros, which still needs
            // some row to be expanded.
            if ((bVPurchaseOptionViewModel.LstPurchaseOption[1].IsExpanded && bVPurchaseOptionViewModel.LstPurchaseOption[1].Quantity > bVPurchaseOptionViewModel.LstPurchaseOption[1].MaxQuantity))
            {
                AddToCartButtonEnable(false);
            }
            else if ((bVPurchaseOptionViewModel.LstPurchaseOption[0].IsExpanded && bVPurchaseOptionViewModel.LstPurchaseOption[0].Quantity > bVPurchaseOptionViewModel.LstPurchaseOption[0].MaxQuantity))
            {
                AddToCartButtonEnable(false);
            }
            else
            {
                AddToCartButtonEnable(true);
            }
        }

        /// <summary>
        /// Edit mode only: asks the view model for a quantity message for the expanded row,
        /// checking the myself row first, and shows that row's label only when the message is
        /// non-empty; the collapsed row's label is left alone.
        /// </summary>
        private void UpdateErrorMessageField()
        {
            if (EditableBuyVoucher)
            {
                if (bVPurchaseOptionViewModel.LstPurchaseOption[0].IsExpanded == true)
                {
                    var SelfErrorMesg = bVPurchaseOptionViewModel.QuantityErrorMessage((double)bVPurchaseOptionViewModel.LstPurchaseOption[0].Quantity, (double)bVPurchaseOptionViewModel.LstPurchaseOption[0].MaxQuantity);
                    if (!string.IsNullOrEmpty(SelfErrorMesg))
                    {
                        SelfErrorMessageLabel.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        SelfErrorMessageLabel.Visibility = ViewStates.Gone;
                    }
                    SelfErrorMessageLabel.Text = SelfErrorMesg;
                }
                else if (bVPurchaseOptionViewModel.LstPurchaseOption[1].IsExpanded == true)
                {
                    var GiftErrormessage = bVPurchaseOptionViewModel.QuantityErrorMessage((double)bVPurchaseOptionViewModel.LstPurchaseOption[1].Quantity, (double)bVPurchaseOptionViewModel.LstPurchaseOption[1].MaxQuantity);
                    if (!string.IsNullOrEmpty(GiftErrormessage))
                    {
                        GiftErrorMessageLabel.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        GiftErrorMessageLabel.Visibility = ViewStates.Gone;
                    }
                    GiftErrorMessageLabel.Text = GiftErrormessage;
                }
            }
        }

        /// <summary>
        /// Copies the stored gift recipient details into the form; the null-conditional access
        /// leaves a field empty when there is no GuestDetail.
        /// </summary>
        private void UpdateGiftData()
        {
            FirstNameValue.Text = bVPurchaseOptionViewModel.LstPurchaseOption[1]?.GuestDetail?.RecipientFirstname;
            LastNameValue.Text = bVPurchaseOptionViewModel.LstPurchaseOption[1]?.GuestDetail?.RecipientLastname;
            PersonalizedMessageValue.Text = bVPurchaseOptionViewModel.LstPurchaseOption[1]?.GuestDetail?.PersonalisedMessage;
            EmailValue.Text = bVPurchaseOptionViewModel.LstPurchaseOption[1]?.GuestDetail?.RecipentEmail;
        }

        /// <summary>
        /// Lets the view model record the purchase first. Edit mode then recalculates the cart and
        /// goes back; a new purchase instead clears the container's fragments down to the voucher
        /// list and adds a cart fragment on top.
        /// </summary>
        private void AddToCartBtn_Click(object sender, EventArgs e)
        {
            this.bVPurchaseOptionViewModel.AddToCartButtonClicked();
            if (EditableBuyVoucher)
            {
                this.CartListener?.UpdateCalculations();
                this.Activity.OnBackPressed();
            }
            else
            {
                RemoveAllPreviousFragments();
                FragmentTransaction Transaction = Activity.SupportFragmentManager.BeginTransaction();
                Transaction.Add(ContainerViewId, new BuyVoucherCartFragment(ContainerViewId, mListener));
                // Adding to the back stack lets back from the cart return to what
                // RemoveAllPreviousFragments left in the container.
                Transaction.AddToBackStack(null);
                Transaction.Commit();
            }

        }

        #region [Override]
        /// <summary>
        /// Left empty: this screen writes all of its labels once in InitializeData.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
        }
        
        /// <summary>
        /// Re-syncs the total with the last clicked row. A count above 0 shows the label, the
        /// amount and the shadow line with the view model's TotalAmount, and a count of 0 hides
        /// them. In edit mode a valid form keeps them shown, but without refreshing the amount
        /// text.
        /// </summary>
        public void ReloadUI()
        {
            if (bVPurchaseOptionViewModel.LstPurchaseOption[selectedRow].Quantity > 0)
            {
                TotalLabel.Visibility = ViewStates.Visible;
                TotalValue.Visibility = ViewStates.Visible;
                ShadowLineView.Visibility = ViewStates.Visible;
                this.TotalValue.Text = this.bVPurchaseOptionViewModel.TotalAmount;
            }
            else
            {
                TotalLabel.Visibility = ViewStates.Gone;
                TotalValue.Visibility = ViewStates.Gone;
                ShadowLineView.Visibility = ViewStates.Gone;
            }

            if (EditableBuyVoucher == true && bVPurchaseOptionViewModel.IsFormValid)
            {
                TotalLabel.Visibility = ViewStates.Visible;
                TotalValue.Visibility = ViewStates.Visible;
                ShadowLineView.Visibility = ViewStates.Visible;
            }
            AddToCartButtonEnable(bVPurchaseOptionViewModel.IsFormValid);
        }

        /// <summary>
        /// Only OnTextChanged does work in this watcher; the other two callbacks are left empty.
        /// </summary>
        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after)
        {
            
        }

        /// <summary>
        /// Pushes the focused recipient field to the gift row together with the fields before it,
        /// in the order first name, last name, email, message, and passes null for the rest. A
        /// change to a field without focus is ignored apart from the final button update.
        /// </summary>
        public void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count)
        {
            // Reads the gift count from its text view, so that text must stay a plain integer, as
            // the quantity handlers write it.
            Int32 Quantity = Convert.ToInt32(GiftQuantityCountText.Text, CultureInfo.InvariantCulture);
            if (FirstNameValue.HasFocus)
            {
                // A non-empty, valid first name hides the name hint only if the last name is also
                // filled; otherwise the hint shows, the button is disabled and the method returns
                // before the name reaches the view model.
                if (FirstNameValue.Text?.Length > 0)
                {
                    var Valid = ValidationHelper.GetInstance().ValidationService.IsValidName(FirstNameValue.Text);
                    if (LastNameValue.Text?.Length > 0 && Valid)
                    {
                        BillingNameAssistTextView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        BillingNameAssistTextView.Visibility = ViewStates.Visible;
                        AddToCartButtonEnable(false);
                        return;
                    }

                }
                else
                {
                    // An empty first name is still pushed to the view model after the button is
                    // disabled, and the final line can enable it again if the view model calls the
                    // form valid.
                    AddToCartButtonEnable(false);
                    BillingNameAssistTextView.Visibility = ViewStates.Visible;
                }
                bVPurchaseOptionViewModel.UpdatePurchaseData(1, Quantity, FirstNameValue.Text, null, null, null);
                
            }
            else if (LastNameValue.HasFocus)
            {
                if (LastNameValue.Text?.Length > 0)
                {
                    var Valid = ValidationHelper.GetInstance().ValidationService.IsValidName(LastNameValue.Text);
                    if (FirstNameValue.Text?.Length > 0 && Valid)
                    {
                        BillingNameAssistTextView.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        BillingNameAssistTextView.Visibility = ViewStates.Visible;
                        AddToCartButtonEnable(false);
                        return;
                    }

                }
                else
                {
                    // An empty last name shows the hint but does not disable the button here; the
                    // final IsFormValid check decides.
                    BillingNameAssistTextView.Visibility = ViewStates.Visible;
                }
                bVPurchaseOptionViewModel.UpdatePurchaseData(1, Quantity, FirstNameValue.Text, LastNameValue.Text, null, null);
                
            }
            else if (EmailValue.HasFocus)
            {
                // The email is stored before it is validated, so an invalid address still reaches
                // the view model; invalid input then shows the format error and disables the
                // button.
                var ValidEmail = DALVIRENApplication.Current.ValidationService.IsValidEmail(EmailValue.Text);
                bVPurchaseOptionViewModel.UpdatePurchaseData(1, Quantity, FirstNameValue.Text, LastNameValue.Text, EmailValue.Text, null);
                if (ValidEmail)
                {
                    EmailReceiptWrongFormat.Visibility = ViewStates.Gone;
                }
                else
                {
                    EmailReceiptWrongFormat.Visibility = ViewStates.Visible;
                    AddToCartButtonEnable(false);
                    return;
                }
            }
            else if (PersonalizedMessageValue.HasFocus)
            {
                bVPurchaseOptionViewModel.UpdatePurchaseData(1, Quantity, FirstNameValue.Text, LastNameValue.Text, EmailValue.Text, PersonalizedMessageValue.Text);
            }

            AddToCartButtonEnable(bVPurchaseOptionViewModel.IsFormValid);
        }


        /// <summary>
        /// Disabling is always applied directly; in edit mode an enable request goes to
        /// ReloadCartButtonByErros, which may still leave the button off.
        /// </summary>
        void AddToCartButtonEnable(bool enable)
        {
            if (EditableBuyVoucher)
            {
                if (enable)
                {
                    ReloadCartButtonByErros();
                }
                else
                {
                    AddToCartBtn.Enabled = enable;
                }
                return;
            }
            AddToCartBtn.Enabled = enable;
        }

        /// <summary>
        /// Enables the button only when an expanded row, the myself row checked first, has Quantity
        /// at or below MaxQuantity: 5 of 5 enables, 6 of 5 disables, and with neither row expanded
        /// the button stays disabled.
        /// </summary>
        void ReloadCartButtonByErros()
        {
            Boolean Status = false;
            if (this.bVPurchaseOptionViewModel.LstPurchaseOption[0].IsExpanded == true)
            {
                var Quantity = this.bVPurchaseOptionViewModel.LstPurchaseOption[0].Quantity;
                var MaxQuantity = this.bVPurchaseOptionViewModel.LstPurchaseOption[0].MaxQuantity;
                if (Quantity > MaxQuantity)
                {
                    Status = false;
                }
                else
                {
                    Status = true;
                }
            }
            else if (this.bVPurchaseOptionViewModel.LstPurchaseOption[1].IsExpanded == true)
            {
                var Quantity = this.bVPurchaseOptionViewModel.LstPurchaseOption[1].Quantity;
                var MaxQuantity = this.bVPurchaseOptionViewModel.LstPurchaseOption[1].MaxQuantity;
                if (Quantity > MaxQuantity)
                {
                    Status = false;
                }
                else
                {
                    Status = true;
                }
            }
            AddToCartBtn.Enabled = Status;
        }

        /// <summary>
        /// From Lollipop on, makes the window draw its own status bar background in the app color.
        /// The second SystemUiVisibility assignment replaces the first, so LightStatusBar is the
        /// only flag left, which gives dark status icons.
        /// </summary>
        private void ChangeStatusBarColor()
        {
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LayoutFullscreen);
                Activity.Window.SetStatusBarColor(new global::Android.Graphics.Color(Activity.GetColor(Resource.Color.red_07)));
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LightStatusBar);
            }
        }

        /// <summary>
        /// The status bar color is reapplied each time this screen resumes.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();
            ChangeStatusBarColor();
        }

        /// <summary>
        /// Returns the window to a layout-fullscreen, transparent status bar on Lollipop and later.
        /// </summary>
        private void ReInitializeStatusBar()
        {
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)(SystemUiFlags.LayoutFullscreen);
                Activity.Window.SetStatusBarColor(new global::Android.Graphics.Color(Activity.GetColor(Android.Resource.Color.Transparent)));
            }
        }

        /// <summary>
        /// In new-purchase mode the cart icon is refreshed whenever this screen stops; edit mode
        /// leaves that to the cart listener.
        /// </summary>
        public override void OnStop()
        {
            if (!EditableBuyVoucher)
            {
                this.mListener?.UpdateCartIconData();
            }

            base.OnStop();
        }

        /// <summary>
        /// Walks the container from the top: while the fragment shown is not the voucher list, it
        /// removes it and pops one back-stack entry; once the list fragment is on top, it refreshes
        /// that fragment's cart icon and stops. Any exception is logged and swallowed, so the
        /// caller goes on to add the cart fragment.
        /// </summary>
        public void RemoveAllPreviousFragments()
        {
            try
            {
                while (true)
                {
                    Fragment fragment = Activity.SupportFragmentManager.FindFragmentById(this.ContainerViewId);
                    FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();

                    if (fragment is BuyVoucherListFragment)
                    {
                        (fragment as BuyVoucherListFragment).UpdateCartIconData();
                        break;
                    }
                    else if (fragment != null)
                    {
                        transaction.Remove(fragment);
                        // CommitNow applies the removal before the next FindFragmentById, so the
                        // next pass sees the fragment below.
                        transaction.CommitNow();
                        Activity.SupportFragmentManager.PopBackStack();
                    }
                }
            }
            catch (Exception e)
            {
                DALVIRENLoger.WriteLine("Exception Occured" + e.Message, false);
            }
        }
        #endregion
    }
}
