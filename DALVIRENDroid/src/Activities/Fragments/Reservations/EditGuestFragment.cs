/*
 * Shows the guests of one CurrentReservation and lets the user add or remove them through an
 * EditGuestViewModel, which holds the guest list and makes the requests. OnCreateView builds that
 * view model, finds the views, sets the texts and draws the list. After each successful add or
 * remove, ShowGuests redraws every row from the view model's LstGuests, so no other method may run
 * before OnCreateView. Leaving goes through OnBackClicked, and OnStop hands control back to an
 * UpcomingDetailFragment in the dashboard frame so that its guest line can be redrawn.
 */
using System;
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.Reservations
{
    /// <summary>
    /// The guests of a stay, each removable but the primary guest, and a form to add one (name
    /// and email, to which the reservation is sent) until the apartment is full. Leaving with a
    /// form half filled asks first.
    /// </summary>
    public class EditGuestFragment : DalvirenBaseFragment, IEditGuestDetails
    {
        /// <summary>
        /// Kept only to build the view model in OnCreateView; nothing else in the fragment reads
        /// it.
        /// </summary>
        readonly CurrentReservation SelectedReservation;
        /// <summary>
        /// Created in OnCreateView; the save, remove, back and redraw paths all read it.
        /// </summary>
        EditGuestViewModel EditGuestViewModel;
        LangReservation langReservation;
        DalvirenCustomTextView TitleTextView, AddTitleTextView, EmailNoteTextView, FullTextView;
        DalvirenCustomEditText FirstNameEditText, LastNameEditText, EmailEditText;
        DalvirenCustomButton SaveButton;
        LinearLayout GuestListLayout, AddGuestLayout;
        DalvirenSuccessDialog MessageDialog;

        public EditGuestFragment(CurrentReservation currentReservation)
        {
            SelectedReservation = currentReservation;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.EditGuestFragment, container, false);
            EditGuestViewModel = new EditGuestViewModel(SelectedReservation);
            langReservation = EditGuestViewModel.Language;
            var backButton = view.FindViewById<ImageView>(Resource.Id.editGuestBackButton);
            backButton.Clickable = true;
            // The back arrow goes through OnBackClicked, so it gets the same unsaved-input check
            // as any other way back offered here.
            backButton.Click += (sender, e) => OnBackClicked();
            TitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.editGuestTitle);
            AddTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.editGuestAddTitle);
            EmailNoteTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.editGuestEmailNote);
            FullTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.editGuestFullTextView);
            FirstNameEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.editGuestFirstName);
            LastNameEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.editGuestLastName);
            EmailEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.editGuestEmail);
            SaveButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.editGuestSaveButton);
            SaveButton.Click += SaveButton_Click;
            GuestListLayout = view.FindViewById<LinearLayout>(Resource.Id.editGuestList);
            AddGuestLayout = view.FindViewById<LinearLayout>(Resource.Id.editGuestAddLayout);
            // Must follow the FindViewById calls above, because it writes into every text view and
            // hint they return.
            SetCopyRightLanguage();
            ShowGuests();
            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            (Activity as DashboardActivity)?.HideTabBar();
        }

        public override void OnStop()
        {
            base.OnStop();
            // The upcoming stay's screen beneath keeps the tab bar hidden, and shows the guests as they are now.
            var upcomingDetail = Activity?.SupportFragmentManager.FindFragmentById(Resource.Id.DASHBOARD_FrameLayout) as UpcomingDetailFragment;
            // The as cast gives null when the dashboard frame now holds some other fragment type,
            // or when there is no activity; in that case only the tab bar is restored.
            if (upcomingDetail == null)
                (Activity as DashboardActivity)?.ShowTabBar();
            else
                upcomingDetail.ShowGuests();
        }

        public override void SetCopyRightLanguage()
        {
            TitleTextView.Text = langReservation.Upcoming_reservation_details_edit_guest_details;
            AddTitleTextView.Text = langReservation.AddGuest_add_guest_title;
            FirstNameEditText.Hint = langReservation.Add_guest_details2_g1_first_name;
            LastNameEditText.Hint = langReservation.Add_guest_details2_g1_last_name;
            EmailEditText.Hint = langReservation.Add_guest_details2_g1_email;
            EmailNoteTextView.Text = langReservation.Add_guest_details_your_guest_reservation_will_sent;
            SaveButton.Text = langReservation.Add_guest_details_save;
            FullTextView.Text = langReservation.Add_guest_validation_bubble_message;
        }

        void ShowGuests()
        {
            // Rows are rebuilt from scratch on each call, so redrawing after an add or a remove
            // never leaves duplicate rows, and the old rows' click handlers are dropped with them.
            GuestListLayout.RemoveAllViews();
            foreach (var guest in EditGuestViewModel.LstGuests)
            {
                var row = LayoutInflater.From(Activity).Inflate(Resource.Layout.EditGuestRowLayout, GuestListLayout, false);
                row.FindViewById<DalvirenCustomTextView>(Resource.Id.editGuestRowName).Text = guest.FirstName + " " + guest.LastName;
                row.FindViewById<DalvirenCustomTextView>(Resource.Id.editGuestRowEmail).Text = guest.Email;
                var removeTextView = row.FindViewById<DalvirenCustomTextView>(Resource.Id.editGuestRowRemove);
                removeTextView.Text = langReservation.AddGuest_Remove_button;
                // The primary guest gets no remove label, so only added guests can start a
                // removal.
                removeTextView.Visibility = guest.IsPrimary ? ViewStates.Gone : ViewStates.Visible;
                removeTextView.Clickable = true;
                // The handler captures the guest's email, not the row's position;
                // RemoveAlreadyAddedGuestView looks the guest up again by that email when the
                // label is tapped.
                removeTextView.Click += (sender, e) => RemoveAlreadyAddedGuestView(guest.Email);
                GuestListLayout.AddView(row);
            }
            // The form and the full message are always set opposite to each other: when the view
            // model reports the apartment full, the form hides and the message shows.
            var full = EditGuestViewModel.CanShowMaxOcuupencyFilled;
            AddGuestLayout.Visibility = full ? ViewStates.Gone : ViewStates.Visible;
            FullTextView.Visibility = full ? ViewStates.Visible : ViewStates.Gone;
        }

        async void SaveButton_Click(object sender, EventArgs e)
        {
            // A non-empty result from IsValidEmail counts as an invalid address. For example, with
            // first name "Ann" and a blank last name, the message below shows and no request is
            // sent.
            var emailError = EditGuestViewModel.IsValidEmail(EmailEditText.Text?.Trim());
            if (string.IsNullOrWhiteSpace(FirstNameEditText.Text) || string.IsNullOrWhiteSpace(LastNameEditText.Text) || !string.IsNullOrEmpty(emailError))
            {
                ShowMessage(langReservation.AddGuest_add_guest_title, langReservation.AddGuest_please_ensure_email);
                return;
            }
            // The indicator covers only the request and is stopped before the status is checked,
            // so a failed add just leaves the typed values on screen.
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            var response = await EditGuestViewModel.AddGuest(FirstNameEditText.Text.Trim(), LastNameEditText.Text.Trim(), EmailEditText.Text.Trim());
            DalvirenProgressIndicator.Instance.StopLoader();
            // Only the exact status "Success" clears the form. A null response or any other status
            // keeps the typed values so the user can try again.
            if (response?.Status == "Success")
            {
                FirstNameEditText.Text = "";
                LastNameEditText.Text = "";
                EmailEditText.Text = "";
                // ShowGuests reads LstGuests again, so the new row and a possibly hidden form
                // reflect whatever AddGuest left in that list.
                ShowGuests();
                EditGuestViewModel.ShowSuccessMesssage();
            }
        }

        public void RemoveAlreadyAddedGuestView(string email)
        {
            // Email is the lookup key. If two guests share an email, Find returns the first one in
            // the list, and that is the guest removed. If no guest matches, nothing happens.
            var guest = EditGuestViewModel.LstGuests.Find(x => x.Email == email);
            if (guest == null)
            {
                return;
            }
            // The removal runs only inside the confirmation callback; declining leaves the list
            // untouched.
            EditGuestViewModel.ConfirmRemoveGuest(async () =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
                await EditGuestViewModel.RemoveGuest(guest);
                DalvirenProgressIndicator.Instance.StopLoader();
                // The redraw is posted to the UI thread because the callback can resume off it. If
                // the fragment has no activity by then, the list is not redrawn.
                Activity?.RunOnUiThread(ShowGuests);
            });
        }

        public void OnBackClicked()
        {
            // Any character in any field counts as unsaved input, including whitespace alone,
            // because this uses IsNullOrEmpty where saving uses IsNullOrWhiteSpace. For example,
            // an email of " " still makes the user confirm before leaving.
            if (string.IsNullOrEmpty(FirstNameEditText.Text) && string.IsNullOrEmpty(LastNameEditText.Text) && string.IsNullOrEmpty(EmailEditText.Text))
            {
                Activity.SupportFragmentManager.PopBackStack();
                return;
            }
            // The back stack is popped only if the user confirms leaving, and the pop is posted to
            // the UI thread.
            EditGuestViewModel.ConfirmToGoBack(() => Activity?.RunOnUiThread(() => Activity.SupportFragmentManager.PopBackStack()));
        }

        void ShowMessage(string title, string message)
        {
            // The dialog is kept in a field so that its own close handler can reach it and hide
            // it.
            MessageDialog = new DalvirenSuccessDialog(Activity, title, message, (sender, e) => MessageDialog?.HideDialog());
            MessageDialog.ShowDialog();
        }
    }
}
