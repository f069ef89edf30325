/*
 * Lists the device's mobile keys and lets the user remove one. When the key list is null or empty,
 * a message with a bold title is shown in its place. Removal runs from the adapter through a
 * confirm dialog and the shared view model's remove call, then the list is rebuilt, a result
 * dialog is shown, and the listener is told of success. InitializeViews must run before
 * SetUpRecyclerView or SetCopyRightLanguage, because both use the view fields it assigns.
 */
using System;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.MobileKey
{
    /// <summary>
    /// Passes itself to the adapter and to the confirm dialog as the callback target for key
    /// removal.
    /// </summary>
    public class MobileKeyCountFragment : DalvirenBaseFragment, IRemoveMobileKey
    {
        private RecyclerView KeysRecyclerView;
        private LinearLayoutManager layoutManager;
        MobileKeySettingsViewModel viewModel;
        DalvirenCustomTextView Title_textView;
        ImageView BackButton;
        LinearLayout NodataLayout;
        DalvirenCustomTextView NodataTextView;
        private IMobileKeySettingsFragment mListener;
        DalvirenSuccessDialog FailureDialog;
        DalvirenSuccessDialog SuccessDialog;
        /// <summary>
        /// Only stores the view model and listener; no views exist until OnCreateView inflates the
        /// layout.
        /// </summary>
        public MobileKeyCountFragment(MobileKeySettingsViewModel viewModel1, IMobileKeySettingsFragment listner)
        {
            viewModel = viewModel1;
            mListener = listner;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.MobileKeyCountFragment, container, false);
            InitializeViews(view);
            return view;
        }
        private void InitializeViews(View view)
        {
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Title_textView);
            KeysRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.KeysRecyclerView);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += (sender, e) =>
            {
                Activity.OnBackPressed();
            };
            NodataLayout = view.FindViewById<LinearLayout>(Resource.Id.NodataLayout);
            NodataTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NodataTextView);
            // A language change rebuilds the whole list, which also resets the title through
            // SetCopyRightLanguage, so the labels pick up the new bundle.
            viewModel.LanguageBundleChanged += (c) =>
            {
                SetUpRecyclerView();
            };
            SetUpRecyclerView();
            SetCopyRightLanguage();
            DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.KeyCount, viewModel.LstLabels, null, "AssaAbloy");
        }
        private void SetUpRecyclerView()
        {
            SetCopyRightLanguage();
            // A list with one or more keys shows the recycler; a null list or a count of 0 hides
            // it and shows the no-data layout instead.
            if (viewModel?.DeviceMobileKeyInfo.LstMobileKeys != null && viewModel?.DeviceMobileKeyInfo.LstMobileKeys.Count > 0)
            {
                KeysRecyclerView.Visibility = ViewStates.Visible;
                NodataLayout.Visibility = ViewStates.Gone;
                // A new layout manager and adapter are built on every call, so after a removal the
                // rows come straight from the current LstMobileKeys.
                layoutManager = new LinearLayoutManager(Activity);
                KeysRecyclerView.SetLayoutManager(layoutManager);
                var adapter = new MobileKeyCountAdapter(this, viewModel.DeviceMobileKeyInfo.LstMobileKeys, viewModel.Language);
                KeysRecyclerView.SetAdapter(adapter);
            }
            else
            {
                KeysRecyclerView.Visibility = ViewStates.Gone;
                NodataLayout.Visibility = ViewStates.Visible;
                SetNodataTextView();
            }
        }
        private void SetNodataTextView()
        {
            SpannableStringBuilder builder = new SpannableStringBuilder();
            // The title is bolded across its full length and the description is set to normal
            // weight, with a newline between them in one spannable text.
            SpannableString titleText = new SpannableString(viewModel?.Language?.Mobile_key_count_no_keys_available_title);
            // ExclusiveExclusive keeps text appended right after the title, such as the newline,
            // out of the bold span.
            titleText.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, titleText.Length(), SpanTypes.ExclusiveExclusive);
            builder.Append(titleText);
            builder.Append("\n");
            SpannableString descriptionText = new SpannableString(viewModel?.Language?.Mobile_key_count_no_keys_available_description);
            descriptionText.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Normal), 0, descriptionText.Length(), SpanTypes.ExclusiveExclusive);
            builder.Append(descriptionText);
            NodataTextView.SetText(builder, TextView.BufferType.Spannable);
        }
        public override void SetCopyRightLanguage()
        {
            Title_textView.Text = viewModel.Language.Mobile_key_settings_key_count;
        }
        /// <summary>
        /// Redraws the list from the view model's current key data.
        /// </summary>
        public void DidReceiveSuccess()
        {
            SetUpRecyclerView();
        }
        public void RemoveMobileKeyFromList(MobileKeyInfo mobileKeyInfo)
        {
            var dialog = new MobileKeyRemoveConfirmDialog(this.Activity, viewModel.Language, this, mobileKeyInfo);
            dialog.ShowDialog();
        }
        public void CallingRemoveActionFromDialog(MobileKeyInfo mobileKeyInfo)
        {
            // The loader is shown before the remove request and stopped in both callback branches.
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            viewModel.HandleRemoveKeyClick(mobileKeyInfo, (flag) =>
            {
                if (flag)
                {
                    // On success the list is rebuilt first, so the removed key is gone before the
                    // dialog appears and the listener gets true.
                    SetUpRecyclerView();
                    ShowRemoveKeySuccessDialog();
                    mListener?.RemoveMobileKeySuccess(true);
                    DalvirenProgressIndicator.Instance.StopLoader();
                }
                else
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                    // On failure the list is left as it was; only the generic error dialog is
                    // shown.
                    ShowRemmoveKeyFailureDialog();
                }
            });
        }
        private void ShowRemmoveKeyFailureDialog()
        {
            this.FailureDialog = new DalvirenSuccessDialog(this.Activity, viewModel.Language.Unexpected_error_popup_title, viewModel.Language.Unexpected_error_popup_message, OnFailureOkClik);
            // The dialog width is 80% of the screen width, truncated to an int; for example, 1080
            // px gives 864 px, while the height wraps the content.
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            this.FailureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            this.FailureDialog.ShowDialog();
        }
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            // Guards against a tap arriving when no failure dialog has been built.
            if (FailureDialog != null)
            {
                FailureDialog.HideDialog();
            }
        }
        private void ShowRemoveKeySuccessDialog()
        {
            // Reuses the same dialog type as the failure path, with the key-removed title and
            // message.
            this.SuccessDialog = new DalvirenSuccessDialog(this.Activity, viewModel.Language.Checkout_mobile_key, viewModel.Language.Mobile_key_remove_success_mesage, OnSuccessOkClik);
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            this.SuccessDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            this.SuccessDialog.ShowDialog();
        }
        private void OnSuccessOkClik(object sender, EventArgs e)
        {
            // Hides only the success dialog most recently stored in the field.
            if (SuccessDialog != null)
            {
                SuccessDialog.HideDialog();
            }
        }
    }
}
