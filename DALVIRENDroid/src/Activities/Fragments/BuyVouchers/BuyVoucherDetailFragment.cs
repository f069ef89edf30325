/*
 * Shows the detail page for one voucher from the buy-voucher flow and hands off to the gallery,
 * selection, cart, participating-properties and terms screens. The constructor puts the chosen
 * voucher on a view model that is shared with the child screens. OnCreateView first fills the
 * header from that voucher at once, then loads the full detail asynchronously and fills two web
 * views from its tabs. Every child screen is added over this one in the same container and put on
 * the back stack. The status bar is made transparent on creation and restored in OnStop.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BuyModule;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Droid.CustomRenderers;
using FFImageLoading;
using Android.Text;
using DALVIREN.Core.Helpers;
using Android.Support.V4.App;
using System.Collections.Generic;
using Android.Webkit;
using Android.Text.Method;

namespace DALVIREN.Droid.Activities.Fragments.BuyVouchers
{
    public class BuyVoucherDetailFragment : DalvirenBaseFragment
    {

        DalvirenCustomButton selectedvoucherButton;
        ImageView GalleryImageView;

        /// <summary>
        /// Container that every child fragment is added into, so each new screen stacks on top of
        /// this one in the same view.
        /// </summary>
        private int ContainerViewId;
        /// <summary>
        /// The same instance is handed to the gallery and selected-voucher fragments, so
        /// SelectedVoucher and VoucherDetail set here are what they read.
        /// </summary>
        DALVIREN.Core.ViewModels.BuyModule.BuyVoucherViewModel buyVoucherViewModel;

        DalvirenCustomTextView VoucherTitleText;
        DalvirenCustomTextView StrikeoutTextView;
        DalvirenCustomTextView GalleryLeftText;
        DalvirenCustomTextView ChargesValue;
        DalvirenCustomTextView ExpiryEndsLabel;
        DalvirenCustomTextView AllDalvirenPropertiesLabel;
        DalvirenCustomTextView DescriptionLabel;
        DalvirenCustomTextView ReedemLabel;
        DalvirenCustomTextView PartcipatingLabel;
        DalvirenCustomTextView TermsConditionsLabel;
        ImageView BackButton;
        ImageView TopVoucherImageview;
        ImageView ShareImageView;
        ImageView CartButtonImageView;
        /// <summary>
        /// Not used here except to pass on to the selected-voucher and cart fragments.
        /// </summary>
        private IUdapteCartIconData mListener;
        WebView ReedemValue;
        WebView DescriptionValue;
        RelativeLayout CartIconLayout;
        DalvirenCustomTextView CartCount;
        DalvirenSuccessDialog particiapatingfailureDialog;
        /// <summary>
        /// Set only by InitializeVoucherDetailContet after a successful detail load; they stay null
        /// until then.
        /// </summary>
        string description, howToRedeemDescription, TnCDescription;


        /// <summary>
        /// Sets SelectedVoucher on the passed view model before any view exists, because
        /// InitializeData reads it during OnCreateView.
        /// </summary>
        public BuyVoucherDetailFragment(BuyVoucher buyVouchers, int containerViewId, DALVIREN.Core.ViewModels.BuyModule.BuyVoucherViewModel buyVoucherViewMode, IUdapteCartIconData listener)
        {
            ContainerViewId = containerViewId;
            buyVoucherViewModel = buyVoucherViewMode;
            buyVoucherViewModel.SelectedVoucher = buyVouchers;
            mListener = listener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// The order matters: InitializeView looks up the views that InitializeData writes to.
        /// CallDetailScreen returns at its first await, so the view is returned before the detail
        /// content arrives.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.layout_buy_voucher_detail_screen, container, false);
            InitializeView(view);
            InitializeData();
            CallDetailScreen();
            ChangeStatusBarColor();
            return view;
        }

        private void ChangeStatusBarColor()
        {
            // SetStatusBarColor needs API 21 (Lollipop), so older devices keep their default
            // status bar.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
            {
                return;
            }
            // LayoutFullscreen lets the layout draw under the status bar, so the top voucher image
            // shows through the transparent bar; OnStop undoes this.
            this.Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            this.Activity.Window.SetStatusBarColor(new Android.Graphics.Color(this.Activity.GetColor(Android.Resource.Color.Transparent)));
        }
        private void InitializeView(View view)
        {
            TopVoucherImageview = view.FindViewById<ImageView>(DALVIREN.Droid.Resource.Id.topbuyVoucherImgView);
            selectedvoucherButton = view.FindViewById<DalvirenCustomButton>(DALVIREN.Droid.Resource.Id.SelectedVoucherButton);
            selectedvoucherButton.Click += SelectedvoucherButton_Click;
            GalleryImageView = view.FindViewById<ImageView>(Resource.Id.galleryImageView);
            GalleryImageView.Clickable = true;
            GalleryImageView.Click += GalleryImageView_Click;
            VoucherTitleText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.voucher_title_text);
            StrikeoutTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.strikeout_text_value);
            GalleryLeftText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.gallery_left_text);
            ChargesValue = view.FindViewById<DalvirenCustomTextView>(DALVIREN.Droid.Resource.Id.charges_value);
            ExpiryEndsLabel = view.FindViewById<DalvirenCustomTextView>(DALVIREN.Droid.Resource.Id.expire_ends_value_label);
            AllDalvirenPropertiesLabel = view.FindViewById<DalvirenCustomTextView>(DALVIREN.Droid.Resource.Id.all_dalviren_properties_value_label);
            DescriptionLabel = view.FindViewById<DalvirenCustomTextView>(DALVIREN.Droid.Resource.Id.description_value_label);
            DescriptionValue = view.FindViewById<WebView>(DALVIREN.Droid.Resource.Id.description_value);
            ReedemLabel = view.FindViewById<DalvirenCustomTextView>(DALVIREN.Droid.Resource.Id.reedemLabel);
            ReedemValue = view.FindViewById<WebView>(DALVIREN.Droid.Resource.Id.reedemvlaue);
            PartcipatingLabel = view.FindViewById<DalvirenCustomTextView>(DALVIREN.Droid.Resource.Id.particpatingLabel);
            TermsConditionsLabel = view.FindViewById<DalvirenCustomTextView>(DALVIREN.Droid.Resource.Id.tncstatement);
            TermsConditionsLabel.Click += TermsConditionsLabel_Click;
            PartcipatingLabel.Click += PartcipatingLabel_Click;

            ShareImageView = view.FindViewById<ImageView>(Resource.Id.share_buy_voucher_detail_image_icon);
            ShareImageView.Click += ShareImageView_Click;
            CartButtonImageView = view.FindViewById<ImageView>(Resource.Id.cart_button_image_icon);
            CartIconLayout = view.FindViewById<RelativeLayout>(Resource.Id.cart_relative_layout);
            CartIconLayout.Clickable = true;
            CartIconLayout.Click += CartIconLayout_Click;
            CartCount = view.FindViewById<DalvirenCustomTextView>(Resource.Id.cart_item_count);
            BackButton = view.FindViewById<ImageView>(Resource.Id.backbutton);
            BackButton.Clickable = true;
            // Goes through the activity's back handling, which pops the most recent back-stack
            // entry and reveals what lies below.
            BackButton.Click += (a, c) => { GoBack(); };
            // Transparent backgrounds let the layout's background show behind the loaded HTML.
            ReedemValue.SetBackgroundColor(Android.Graphics.Color.Transparent);
            DescriptionValue.SetBackgroundColor(Android.Graphics.Color.Transparent);
        }

        private void PartcipatingLabel_Click(object sender, EventArgs e)
        {
            // Reads the loaded detail at click time, so it needs CallDetailScreen to have
            // succeeded. An empty list shows the error dialog instead of navigating.
            var participatingProperties = buyVoucherViewModel.VoucherDetail.Content.LstParticipatingProperties;
            if (participatingProperties.Count > 0)
            {
                var model = new DALVIREN.Core.ViewModels.AccountModule.VouchersViewModel();
                var ParticipateListData = InStayServiceManager.GetInstance().ConvertToParticipateList(participatingProperties);
                var fragmentTransaction = this.Activity.SupportFragmentManager.BeginTransaction();
                fragmentTransaction.Add(this.ContainerViewId, new LearnMore.ParticipatingListFragment(model.Language.Learn_more_participating_properties, ParticipateListData.OfferProperties));
                fragmentTransaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
                // Add with AddToBackStack(null) keeps this fragment alive underneath, and back
                // removes only the added screen.
                fragmentTransaction.AddToBackStack(null);
                fragmentTransaction.Commit();
            }
            else
            {
                ShowParticipatingFailureDialog();
            }
        }

        private void UpdateCartText()
        {
            // With a null view model the null-conditional comparison is false, so the badge hides.
            // A count of 3 shows "3"; a count of 0 sets the badge to Gone.
            if (buyVoucherViewModel?.CartItemCount > 0)
            {
                CartCount.Visibility = ViewStates.Visible;
                CartCount.Text = buyVoucherViewModel.CartItemCount.ToString() ?? "";
            }
            else
            {
                CartCount.Visibility = ViewStates.Gone;
            }
        }
        private void ShareImageView_Click(object sender, EventArgs e)
        {
            // Shares the voucher URL as plain text through the system chooser, which is given an
            // empty title.
            Intent sharingIntent = new Intent(Intent.ActionSend);
            sharingIntent.PutExtra(Intent.ExtraText, buyVoucherViewModel.ShareVoucherUrl());
            sharingIntent.SetType("text/plain");
            StartActivity(Intent.CreateChooser(sharingIntent, ""));
        }
        private void TermsConditionsLabel_Click(object sender, EventArgs e)
        {
            var fragmentTransaction = this.Activity.SupportFragmentManager.BeginTransaction();

            // Wraps the raw terms text in a page whose viewport fixes the scale at 1.0 and
            // disables zoom. If the detail never loaded, TnCDescription is null, and C#
            // concatenation treats it as empty, giving an empty body.
            string headerInfo = "<html>\r\n" +
               "<head><meta name = 'viewport' content = 'width=device-width, initial-scale=1.0, maximum-scale=1.0, minimum-scale=1.0, user-scalable=no' ></head>\r\n" +
               "<body>" + TnCDescription + "</body </html>";
            fragmentTransaction.Add(this.ContainerViewId, new LearnMore.LearnMoreViewTermsFragment(headerInfo, buyVoucherViewModel.Language.Buy_vouchers_TnC));
            fragmentTransaction.AddToBackStack(null);
            fragmentTransaction.Commit();

        }
        private void GalleryImageView_Click(object sender, EventArgs e)
        {
            var fragmentTransaction = this.Activity.SupportFragmentManager.BeginTransaction();
            // The gallery gets the whole shared view model and reads its images from the loaded
            // detail.
            fragmentTransaction.Add(this.ContainerViewId, new BuyVoucherGalleryFragment(buyVoucherViewModel));
            fragmentTransaction.AddToBackStack(null);
            fragmentTransaction.Commit();
        }

        private void SelectedvoucherButton_Click(object sender, EventArgs e)
        {
            var fragmentTransaction = this.Activity.SupportFragmentManager.BeginTransaction();
            // The container id and listener go along so the next screen can keep stacking in the
            // same container.
            fragmentTransaction.Add(this.ContainerViewId, new BuyVoucherSelectedVoucherDetailfragment(ContainerViewId, buyVoucherViewModel, mListener));
            fragmentTransaction.AddToBackStack(null);
            fragmentTransaction.Commit();

        }

        /// <summary>
        /// Blocks the screen with the progress indicator while the detail request runs. Content is
        /// filled only when the call returns true. On false the header from InitializeData stays
        /// and the web views stay empty.
        /// </summary>
        async void CallDetailScreen()
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            // The detail is looked up by the selected voucher's programme code.
            var response = await buyVoucherViewModel.GetVoucherDetailsAsync(buyVoucherViewModel.SelectedVoucher.VoucherProgrammeCode);
            DalvirenProgressIndicator.Instance.StopLoader();

            if (response)
            {
                InitializeVoucherDetailContet();
            }
        }

        private void InitializeData()
        {

            VoucherTitleText.Text = buyVoucherViewModel.SelectedVoucher?.VoucherTitle;
            ExpiryEndsLabel.Text = buyVoucherViewModel.GetDisplayExpiryDate(buyVoucherViewModel.SelectedVoucher?.ExpiryDate);

            // Falls back to "CNY" when the helper, the stored preferences or their currency is
            // null.
            string currency = PreferenceDataHelper.Instance?.GetMemberDashboardPreferences()?.currency ?? "CNY";
            // The strike-through line is shown only for a real discount. Base 200 with promo 150
            // strikes out 200 and shows the promo price. A promo of 0 or 250 hides the strike-out
            // line and shows only the computed price.
            if (buyVoucherViewModel.SelectedVoucher.PromoPrice > 0 && buyVoucherViewModel.SelectedVoucher.PromoPrice < buyVoucherViewModel.SelectedVoucher.BasePrice)
            {
                StrikeoutTextView.Text = buyVoucherViewModel.SelectedVoucher.GetCalculatedPreferredBasePrice(currency);

                // The |= keeps the view's existing paint flags and adds strike-through.
                StrikeoutTextView.PaintFlags |= Android.Graphics.PaintFlags.StrikeThruText;

                ChargesValue.Text = buyVoucherViewModel.SelectedVoucher.GetCalculatedPreferredPrice(currency);
            }
            else
            {
                StrikeoutTextView.Visibility = ViewStates.Gone;
                ChargesValue.Text = buyVoucherViewModel.SelectedVoucher.GetCalculatedPreferredPrice(currency);
            }

            // The tuple's first item decides visibility; the second is the text built from the
            // localized "only left" template.
            var remaining = buyVoucherViewModel.SelectedVoucher.GetRemainingCount(buyVoucherViewModel.Language.Buy_vouchers_only_left);
            if (remaining.Item1)
            {
                GalleryLeftText.Visibility = ViewStates.Visible;
                GalleryLeftText.Text = remaining.Item2;
            }
            else
            {
                GalleryLeftText.Visibility = ViewStates.Gone;
            }

            AllDalvirenPropertiesLabel.Text = buyVoucherViewModel.GetLocationValue(buyVoucherViewModel.SelectedVoucher);
            DescriptionLabel.Text = buyVoucherViewModel?.Language.Buy_vouchers_description;

            ReedemLabel.Text = buyVoucherViewModel?.Language.Buy_vouchers_how_to_redeem;
            PartcipatingLabel.Text = buyVoucherViewModel?.Language.Buy_vouchers_participating_properties;
            TermsConditionsLabel.Text = buyVoucherViewModel?.Language.Buy_vouchers_TnC;

            // A voucher that cannot be selected hides both prices even if they were set above, and
            // disables the button with the sold-out text.
            if (buyVoucherViewModel.SelectedVoucher.IsSelectVoucherEnabled)
            {
                selectedvoucherButton.Enabled = true;
                selectedvoucherButton.Text = buyVoucherViewModel?.Language.Buy_vouchers_select_voucher;
            }
            else
            {
                StrikeoutTextView.Visibility = ViewStates.Gone;
                ChargesValue.Visibility = ViewStates.Gone;
                selectedvoucherButton.Enabled = false;
                selectedvoucherButton.Text = buyVoucherViewModel?.Language.Buy_vouchers_sold_out;
            }

            // Loads the thumbnail into the top image and shows the bundled placeholder if loading
            // fails.
            ImageService.Instance.LoadUrl(buyVoucherViewModel.SelectedVoucher?.ImageThumbnail?.ToString())
                                 .ErrorPlaceholder("select_voucher_placeholder_image", FFImageLoading.Work.ImageSource.CompiledResource)
                                 .Into(TopVoucherImageview);
            UpdateCartText();
        }

        /// <summary>
        /// Runs only after a successful detail load; it does nothing when Content is null.
        /// </summary>
        private void InitializeVoucherDetailContet()
        {
            if (buyVoucherViewModel.VoucherDetail.Content != null)
            {
                var voucherTabs = buyVoucherViewModel.VoucherDetail.Content.LstVoucherTabs;
                // Tab IDs are compared as strings. Tab "1" fills the description, "2" the redeem
                // text and "4" the terms; any other ID is skipped. If an ID repeats, the later tab
                // overwrites the earlier one.
                for (int i = 0; i < voucherTabs.Count; i++)
                {
                    if (voucherTabs[i].TabID == "1")
                    {
                        // Description and redeem text are wrapped here for direct loading. The
                        // terms stay raw because TermsConditionsLabel_Click wraps them on click.
                        description = CommonUtility.SurroundInHtmlTag(voucherTabs[i].Description ?? string.Empty);
                    }
                    else if (voucherTabs[i].TabID == "2")
                    {
                        howToRedeemDescription = CommonUtility.SurroundInHtmlTag(voucherTabs[i].Description ?? string.Empty);
                    }
                    else if (voucherTabs[i].TabID == "3")
                    {

                    }
                    else if (voucherTabs[i].TabID == "4")
                    {
                        TnCDescription = voucherTabs[i].Description ?? string.Empty;
                    }
                }
                // Loaded with a null base URL. If a tab was absent, its string stays null.
                DescriptionValue.LoadDataWithBaseURL(null, description, "text/html", "UTF-8", null);
                ReedemValue.LoadDataWithBaseURL(null, howToRedeemDescription, "text/html", "UTF-8", null);
                // With ?.Count, a null image list compares false, so the gallery entry point hides
                // unless there is at least one image.
                if (buyVoucherViewModel.VoucherDetail.Content.VoucherDetails.LstGalleryImages?.Count > 0)
                {
                    GalleryImageView.Visibility = ViewStates.Visible;
                }
                else
                {
                    GalleryImageView.Visibility = ViewStates.Gone;
                }
            }


        }

        public override void SetCopyRightLanguage()
        {

        }
        /// <summary>
        /// Pops the most recent back-stack entry, then adds the cart screen in the same container
        /// with its own back-stack entry.
        /// </summary>
        private void CartIconLayout_Click(object sender, EventArgs e)
        {
            this.Activity.SupportFragmentManager.PopBackStack();
            var fragmentTransaction = this.Activity.SupportFragmentManager.BeginTransaction();
            fragmentTransaction.Add(this.ContainerViewId, new BuyVoucherCartFragment(ContainerViewId, mListener));
            fragmentTransaction.AddToBackStack(null);
            fragmentTransaction.Commit();
        }
        /// <summary>
        /// Strips fragments off the container until a BuyVoucherListFragment is on top. Exceptions
        /// from the fragment manager are logged, not thrown.
        /// </summary>
        public void RemoveAllPreviousFragments()
        {
            try
            {
                while (true)
                {
                    // A fresh transaction is started on each pass because a committed transaction
                    // cannot be reused.
                    Android.Support.V4.App.Fragment fragment = this.Activity.SupportFragmentManager.FindFragmentById(ContainerViewId);
                    Android.Support.V4.App.FragmentTransaction fragementTransaction = this.Activity.SupportFragmentManager.BeginTransaction();

                    //Break Condition
                    if (fragment is BuyVoucherListFragment)
                    {
                        break;
                    }

                    //Check null then remove
                    if (fragment != null)
                    {
                        fragementTransaction.Remove(fragment);
                        // CommitNow applies the removal synchronously, so the next
                        // FindFragmentById sees the fragment beneath.
                        fragementTransaction.CommitNow();
                        // Also discards the matching back-stack entry, so back does not return to
                        // the removed screen.
                        this.Activity.SupportFragmentManager.PopBackStack();
                    }
                }
            }
            catch (Exception e)
            {
                DALVIRENLoger.WriteLine("Exception Occured" + e.Message);
            }
        }

        private void GoBack()
        {
            Activity.OnBackPressed();
        }
        public void UpdateCartIconData()
        {
        }

        /// <summary>
        /// Restores the status bar before the base stop, undoing what ChangeStatusBarColor set when
        /// the view was created.
        /// </summary>
        public override void OnStop()
        {
            ReturnToOriginalStatusBar();
            base.OnStop();
        }

        private void ReturnToOriginalStatusBar()
        {
            try
            {
                // Same API 21 guard as ChangeStatusBarColor, since SetStatusBarColor is used
                // below.
                if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
                {
                    return;
                }
                // Clears translucency, sets the app theme color and then applies the
                // light-status-bar flag. Any failure here is swallowed so stopping continues.
                this.Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                this.Activity.Window.DecorView.SystemUiVisibility = StatusBarVisibility.Visible;
                this.Activity.Window.SetStatusBarColor(new Android.Graphics.Color(this.Activity.GetColor(Resource.Color.theme_color_2)));
                this.Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            }
            catch (Exception)
            {
            }
        }

        private void ShowParticipatingFailureDialog()
        {
            particiapatingfailureDialog = new DalvirenSuccessDialog(Activity, buyVoucherViewModel.Language.Unexpected_error_popup_title, buyVoucherViewModel.Language.Unexpected_error_popup_message, OnParticipatingFailureOkClik);
            // The dialog takes 80% of the screen width; for example, 1080 px wide gives (int)(1080
            // * 0.8) = 864 px, with height wrapping its content.
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            particiapatingfailureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            particiapatingfailureDialog.ShowDialog();
        }

        /// <summary>
        /// OK handler for the participating-properties error dialog; it hides the dialog stored in
        /// particiapatingfailureDialog.
        /// </summary>
        private void OnParticipatingFailureOkClik(object sender, EventArgs e)
        {
            if (particiapatingfailureDialog != null)
                particiapatingfailureDialog.HideDialog();
        }

    }

}
