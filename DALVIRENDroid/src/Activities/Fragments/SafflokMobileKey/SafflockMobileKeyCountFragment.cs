/*
 * Shows the device's mobile keys from a settings view model in a RecyclerView, or a two-part "no
 * keys" message when the key list is null or empty, and runs the key removal flow.
 * RemoveMobileKeyFromList opens a confirmation dialog that is handed this fragment.
 * CallingRemoveActionFromDialog asks the view model to remove the key, then on success syncs the
 * settings listener, rebuilds the list and shows a success dialog. Pressing OK on that dialog
 * passes the removed key to the request listener, then either returns to the current screen or
 * reports success to the settings listener. DeletedMobileKeyInfo carries the removed key from the
 * success dialog to its OK handler.
 */
using System;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Extensions;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Xamarin.Essentials;

namespace DALVIREN.Droid.Activities.Fragments.SafflokMobileKey
{
    public class SafflockMobileKeyCountFragment : DalvirenBaseFragment, Fragments.MobileKey.IRemoveMobileKey
    {
        #region View     
        RecyclerView KeysRecyclerView;
        LinearLayoutManager layoutManager;
        SafLockMobileKeySettingsViewModel viewModel { get; set; }
        DalvirenCustomTextView Title_textView;
        ImageView BackButton;
        LinearLayout NodataLayout;
        DalvirenCustomTextView NodataTextView;
        ISafflockKeySettingsFragment mListener;
        ISafflockMobileKeyRequestFragment keyrequestmainfrgamentlistener;
        #endregion

        #region properties
        /// <summary>
        /// Reservation the screen was opened for; its PmsResId decides where navigation goes after
        /// a successful removal.
        /// </summary>
        CurrentReservation CurrentDisplayedReservation;
        DalvirenSuccessDialog FailureDialog;
        DalvirenSuccessDialog SuccessDialog;

        /// <summary>
        /// Set in ShowRemoveKeySuccessDialog and read, then cleared, in the OnSuccessOkClik
        /// completion callback.
        /// </summary>
        MobileKeyInfo DeletedMobileKeyInfo;
        #endregion

        /// <summary>
        /// The view model is dereferenced without a null check in InitializeViews and
        /// SetCopyRightLanguage, so it must be non-null.
        /// </summary>
        public SafflockMobileKeyCountFragment(SafLockMobileKeySettingsViewModel viewModel1, ISafflockKeySettingsFragment listner, ISafflockMobileKeyRequestFragment requestFragmentListener, CurrentReservation selectedReserervation)
        {
            this.viewModel = viewModel1;
            this.mListener = listner;
            this.keyrequestmainfrgamentlistener = requestFragmentListener;
            CurrentDisplayedReservation = selectedReserervation;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view;
            view = inflater.Inflate(Resource.Layout.mobilekey_assaybloy_countfragment_layout, container, false);

            InitializeViews(view);
            return view;
        }

        private void InitializeViews(View view)
        {
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Title_textView);

            KeysRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.KeysRecyclerView);

            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += delegate
            {
                Activity.OnBackPressed();
            };

            NodataLayout = view.FindViewById<LinearLayout>(Resource.Id.NodataLayout);
            NodataTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NodataTextView);

            // Each language bundle change rebuilds the adapter with the new Language and resets
            // the title through SetUpRecyclerView.
            this.viewModel.LanguageBundleChanged += (LangMobileKey obj) =>
            {
                SetUpRecyclerView();
            };

            // Runs only after every view is found, because SetUpRecyclerView touches the title,
            // the list, the no-data layout and its text view.
            SetUpRecyclerView();

            SetCopyRightLanguage();

            DALVIRENLoger.LogMobileKeyStatus(MobileKeyLogState.Key_Count_Screen, viewModel.LstLabels, null, "AssaAbloy");
        }

        /// <summary>
        /// Builds a new layout manager and adapter from the current LstMobileKeys on every call, so
        /// the list follows the view model after a removal. For example, 3 keys show the list and
        /// hide NodataLayout, while 0 keys or a null list do the reverse.
        /// </summary>
        void SetUpRecyclerView()
        {
            SetCopyRightLanguage();

            if (viewModel?.DeviceMobileKeyInfo.LstMobileKeys != null && viewModel?.DeviceMobileKeyInfo.LstMobileKeys.Count > 0)
            {
                KeysRecyclerView.Visibility = ViewStates.Visible;
                NodataLayout.Visibility = ViewStates.Gone;
                layoutManager = new LinearLayoutManager(Activity);
                KeysRecyclerView.SetLayoutManager(layoutManager);
                SaflokMobileKeyCountAdapter adapter = new SaflokMobileKeyCountAdapter(this, viewModel.DeviceMobileKeyInfo.LstMobileKeys, viewModel?.Language);
                KeysRecyclerView.SetAdapter(adapter);
            }
            else
            {
                KeysRecyclerView.Visibility = ViewStates.Gone;
                NodataLayout.Visibility = ViewStates.Visible;
                SetNodataTextView();
            }
        }

        /// <summary>
        /// Composes a bold title line and a normal-weight description, separated by a newline, into
        /// one spannable text.
        /// </summary>
        private void SetNodataTextView()
        {
            SpannableStringBuilder builder = new SpannableStringBuilder();

            // Make the first part bold
            SpannableString upper = new SpannableString(viewModel?.Language?.Mobile_key_count_no_keys_available_title);
            // The span covers the whole title, from 0 to its length; ExclusiveExclusive keeps text
            // appended at either edge, such as the newline, from taking the bold style.
            upper.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, upper.Length(), SpanTypes.ExclusiveExclusive);
            builder.Append(upper);
            builder.Append("\n");

            SpannableString lower = new SpannableString(viewModel?.Language?.Mobile_key_count_no_keys_available_description);
            lower.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Normal), 0, lower.Length(), SpanTypes.ExclusiveExclusive);
            builder.Append(lower);

            NodataTextView.SetText(builder, TextView.BufferType.Spannable);
        }

        /// <summary>
        /// Also called at the start of SetUpRecyclerView, so the header text follows language
        /// changes.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            this.Title_textView.Text = this.viewModel.Language.Mobile_key_settings_key_count;
        }

        /// <summary>
        /// Refresh hook that only rebuilds the list from the view model's current keys.
        /// </summary>
        public void DidReceiveSuccess()
        {
            SetUpRecyclerView();
        }

        #region MobileKey remove details and actions showing
        public void RemoveMobileKeyFromList(MobileKeyInfo mobileKeyInfo)
        {
            MobileKeyRemoveConfirmDialog customDialog = new MobileKeyRemoveConfirmDialog(this.Activity, viewModel?.Language, this, mobileKeyInfo);
            customDialog.ShowDialog();
        }

        /// <summary>
        /// The view model reports the outcome through a callback that may run off the UI thread,
        /// hence RunOnUiThread. If the fragment is no longer attached, Activity is null and nothing
        /// in the callback runs.
        /// </summary>
        public void CallingRemoveActionFromDialog(MobileKeyInfo mobileKeyInfo)
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            viewModel.HandleRemoveKeyClick(mobileKeyInfo, (flag) =>
            {
                Activity?.RunOnUiThread(() =>
                {
                    // On success the settings listener is synced first, then the list is rebuilt,
                    // the success dialog is shown and the loader stops. On failure the loader
                    // stops before the error dialog appears.
                    if (flag == true)
                    {
                        mListener.SynchroniseSettingsFragment();
                        SetUpRecyclerView();
                        ShowRemoveKeySuccessDialog(mobileKeyInfo);

                        DalvirenProgressIndicator.Instance.StopLoader();
                    }
                    else
                    {
                        DalvirenProgressIndicator.Instance.StopLoader();
                        ShowRemmoveKeyFailureDialog();
                    }
                });
            });
        }


        #endregion

        #region failure and succuess
        private void ShowRemmoveKeyFailureDialog()
        {
            this.FailureDialog = new DalvirenSuccessDialog(this.Activity, viewModel?.Language.Unexpected_error_popup_title, viewModel?.Language.Unexpected_error_popup_message, OnFailureOkClik);
            // The dialog is sized to 80% of the screen width, for example 1080 px gives 864 px,
            // with height wrapping its content.
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80);
            FailureDialog.GetPopupDialog().Window.SetLayout(width, LinearLayout.LayoutParams.WrapContent);
            FailureDialog.ShowDialog();
        }

        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (FailureDialog != null)
            {
                FailureDialog.HideDialog();
            }
        }

        private void ShowRemoveKeySuccessDialog(MobileKeyInfo mobileKeyInfo)
        {
            // Kept in a field because the OK handler gets only sender and event args, not the key.
            DeletedMobileKeyInfo = mobileKeyInfo;

            SuccessDialog = new DalvirenSuccessDialog(this.Activity, viewModel.Language.Checkout_mobile_key, viewModel.Language.Mobile_key_remove_success_mesage, OnSuccessOkClik);
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80);
            SuccessDialog.GetPopupDialog().Window.SetLayout(width, LinearLayout.LayoutParams.WrapContent);
            SuccessDialog.ShowDialog();
        }

        private void OnSuccessOkClik(object sender, EventArgs e)
        {
            if (SuccessDialog != null)
            {
                SuccessDialog.HideDialog();
            }

            // The loader is shown again while the request listener updates its UI for the removed
            // key.
            Activity?.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });

            keyrequestmainfrgamentlistener?.UpdateUiAfterRemovingKey(DeletedMobileKeyInfo, () =>
            {
                Activity?.RunOnUiThread(() =>
                {
                    DalvirenProgressIndicator.Instance.StopLoader();
                });

                // If the removed key belongs to the reservation this screen was opened for, the
                // request listener navigates back. Otherwise the settings listener is told the
                // removal succeeded. The field is cleared in both branches, so a later OK press
                // cannot reuse the old key.
                if (CurrentDisplayedReservation.PmsResId.Equals(DeletedMobileKeyInfo.Reservation.PmsResId))
                {
                    keyrequestmainfrgamentlistener?.GoBackToCurrentScreenAfterRemovingKey();
                    DeletedMobileKeyInfo = null;
                }
                else
                {
                    DeletedMobileKeyInfo = null;
                    mListener?.RemoveMobileKeySuccess(true);
                }

            });
        }

        #endregion
    }
}
