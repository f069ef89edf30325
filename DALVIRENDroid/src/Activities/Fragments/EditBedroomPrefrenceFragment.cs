/*
 * Shows the room preference categories of a PreferenceViewModel as one list of header rows and
 * tickable option rows, and saves the edited choices. OnCreateView reloads the view model's room
 * preferences and builds the rows. Each tap sets IsSelected on the view model's own option objects
 * and then rebuilds the whole list, and IsValidateForm decides on every rebuild whether Save is
 * enabled. Saving sends the whole LstRoomPreference; on success it reloads, notifies the listener
 * and detaches this fragment.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.CustomRenderers;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;

namespace DALVIREN.Droid.Activities.Fragments
{
    /// <summary>
    /// Room preference editor: the room location and smoking choices of the view model, one
    /// ticked per category. Save is enabled once a choice differs from the stored one; a saved
    /// change is reported to the preferences screen through UpdateRoomPrefrence.
    /// </summary>
    public class EditBedroomPrefrenceFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Passed in and changed in place: a tap sets IsSelected on its option objects before
        /// anything is saved.
        /// </summary>
        PreferenceViewModel preferenceViewModel;
        IUpdateAccountPrefrence updateListener;
        LinearLayout optionsLayout;
        DalvirenCustomButton saveButton;

        public EditBedroomPrefrenceFragment(PreferenceViewModel preferenceViewModel, IUpdateAccountPrefrence listener)
        {
            this.preferenceViewModel = preferenceViewModel;
            updateListener = listener;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.edit_bedroom_preference_fragment, null);
            var backButton = view.FindViewById<ImageView>(Resource.Id.editRoomPreferenceBackButton);
            backButton.Clickable = true;
            backButton.Click += (s, e) => CloseScreen();
            view.FindViewById<DalvirenCustomTextView>(Resource.Id.editRoomPreferenceTitleTextView).Text = preferenceViewModel.Language.RoomPreferenceTitleText;
            optionsLayout = view.FindViewById<LinearLayout>(Resource.Id.editRoomPreferenceOptionsLayout);
            saveButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.editRoomPreferenceSaveButton);
            saveButton.Text = preferenceViewModel.Language.Account_details_contact_details_save;
            saveButton.Click += SaveButton_Click;
            // The view model is reloaded before the rows are built, so the first drawing comes
            // from the reloaded state and not from selections left on the objects.
            preferenceViewModel.ReloadRoomPreference();
            ShowOptions();
            return view;
        }

        void ShowOptions()
        {
            // The list is rebuilt from scratch on every tap; clearing it first keeps rows from
            // being added twice.
            optionsLayout.RemoveAllViews();
            var inflater = LayoutInflater.From(Activity);
            foreach (var category in preferenceViewModel.LstRoomPreference)
            {
                var header = inflater.Inflate(Resource.Layout.select_option_listitem, null);
                header.FindViewById<DalvirenCustomTextView>(Resource.Id.option_item_textview).Text = category.CategoryTitle;
                optionsLayout.AddView(header);
                foreach (var option in category.LstRoomPreference)
                {
                    var row = inflater.Inflate(Resource.Layout.preference_option_list_item, null);
                    row.FindViewById<DalvirenCustomTextView>(Resource.Id.option_title_textview).Text = option.Title;
                    // Room options show only a title, so the subtitle of the shared row layout is
                    // hidden.
                    row.FindViewById<View>(Resource.Id.option_subtitle_textview).Visibility = ViewStates.Gone;
                    // Invisible rather than Gone keeps the tick's space, so titles line up whether
                    // or not a row is chosen.
                    row.FindViewById<View>(Resource.Id.option_check_imageview).Visibility = option.IsSelected ? ViewStates.Visible : ViewStates.Invisible;
                    row.Click += (s, e) =>
                    {
                        // Selects the tapped option and clears the others in its own category
                        // only; other categories keep their choice. E.g. tapping B in [A ticked,
                        // B, C] gives [A, B ticked, C], and tapping the ticked one leaves it
                        // ticked.
                        category.LstRoomPreference.ForEach(item => item.IsSelected = item == option);
                        // The full redraw updates every tick and recomputes whether Save is
                        // enabled.
                        ShowOptions();
                    };
                    optionsLayout.AddView(row);
                }
            }
            // Runs after every rebuild, including the first, so Save's enabled state follows each
            // tap.
            saveButton.Enabled = preferenceViewModel.IsValidateForm();
        }

        async void SaveButton_Click(object sender, EventArgs e)
        {
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            // The whole nested list is sent, not just the category that changed.
            var saved = await preferenceViewModel.SaveData(preferenceViewModel.LstRoomPreference);
            DalvirenProgressIndicator.Instance.StopLoader();
            // On a failed save the screen stays open with the edits still in place, and no message
            // is shown.
            if (saved)
            {
                preferenceViewModel.ReloadRoomPreference();
                // The listener is told only after the reload, so it reads the state that
                // ReloadRoomPreference restores.
                updateListener.UpdateRoomPrefrence();
                CloseScreen();
            }
        }

        void CloseScreen()
        {
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            // Detach removes this fragment's view while the fragment stays with the manager. The
            // back arrow and a successful save both close the screen this way.
            transaction.Detach(this);
            transaction.Commit();
        }
    }
}
