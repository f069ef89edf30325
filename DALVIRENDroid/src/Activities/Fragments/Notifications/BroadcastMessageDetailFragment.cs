/*
 * Shows one notification's sender, date, subject and message. The values come from the
 * DalvirenNotification and the row labels from the LangNotification, both given to the
 * constructor. OnCreateView fills the view once and nothing reloads it. The dashboard tab bar is
 * hidden from OnResume and shown again in OnStop, so it stays out of sight while this screen is
 * up. The OK button and the title back arrow both call the activity's back handling, which pops
 * the back-stack entry the notification list adds when it opens this screen.
 */
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.CustomRenderers;
using Android.Text;
using Android.Content;
using Android.Graphics;
using DALVIREN.Core.Helpers;
using Android.Graphics.Drawables;
using DALVIREN.Core.Models.CopyWrite;

namespace DALVIREN.Droid.Activities.Fragments.Notifications
{
    public class BroadcastMessageDetailFragment : DalvirenBaseFragment
    {
        private ImageView BackButton;
        DalvirenCustomTextView TopBarTitleView;
        DalvirenCustomTextView FromTextViewTitle;
        DalvirenCustomTextView FromTextViewValue;
        DalvirenCustomTextView DateTextViewTitle;
        DalvirenCustomTextView DateTextViewValue;
        DalvirenCustomTextView SubjectTextViewTitle;
        DalvirenCustomTextView SubjectTextViewValue;
        DalvirenCustomTextView MessageTextViewTitle;
        DalvirenCustomTextView MessageTextViewValue;
        private DalvirenCustomButton OkButton;
        private DalvirenNotification SelectedNotification;
        private LangNotification SelectedLangNotification;


        /// <summary>
        /// The notification may be null, which leaves the value rows empty. The language object
        /// must be set, because SetCopyRightLanguage reads it without a null check.
        /// </summary>
        public BroadcastMessageDetailFragment(DalvirenNotification ClickedNotification, LangNotification langNotification)
        {
            SelectedNotification = ClickedNotification;
            SelectedLangNotification = langNotification;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.dalviren_broadcast_message_detail_fragment, container, false);
            InitializeView(view);
            InitializeData();
            // Labels are applied after the values and only once; a later language change does not
            // relabel this screen.
            SetCopyRightLanguage();
            return view;
        }



        public override void OnResume()
        {
            base.OnResume();
            // This is a direct cast: a host that is not a DashboardActivity throws here, while a
            // detached fragment gives null and skips the call.
            DashboardActivity activity = (DashboardActivity)Activity;
            if (activity != null)
            {
                activity.HideTabBar();
            }
        }
        /// <summary>
        /// Method to initialize Views
        /// </summary>
        private void InitializeView(View view)
        {

            TopBarTitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.title_textView);
            FromTextViewTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.frombox_titletextview);
            FromTextViewValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.frombox_valuetextview);
            DateTextViewTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.datebox_titletextview);
            DateTextViewValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.datebox_valuetextview);
            SubjectTextViewTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.broadcastSubjectbox_titletextview);
            SubjectTextViewValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.broadcastSubjectbox_valuetextview);
            MessageTextViewTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.messagebox_titletextview);
            MessageTextViewValue = view.FindViewById<DalvirenCustomTextView>(Resource.Id.messagebox_valuetextview);

            OkButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.okbuttonview);
            OkButton.Clickable = true;
            // OK and the back arrow act the same way, and neither passes anything back to the
            // list.
            OkButton.Click += (s, e) =>
            {
                Activity.OnBackPressed();
            };

            BackButton = view.FindViewById<ImageView>(Resource.Id.title_backbutton);
            BackButton.Clickable = true;
            BackButton.Click += (s, e) =>
            {
                Activity.OnBackPressed();
            };
        }
   

        private void InitializeData()
        {
          // The subject fills both the top-bar title and the subject row.
          TopBarTitleView.Text = SelectedNotification?.Subject;
          FromTextViewValue.Text = SelectedNotification?.From;
          DateTextViewValue.Text = SelectedNotification?.NotificationDate; ;
          MessageTextViewValue.Text = SelectedNotification?.Descrition;
            SubjectTextViewValue.Text = SelectedNotification?.Subject;
        }



        public override void SetCopyRightLanguage()
        {
            FromTextViewTitle.Text = SelectedLangNotification.Notification_Details_Screen_From;
            DateTextViewTitle.Text = SelectedLangNotification.Notification_Details_Screen_Date;
            SubjectTextViewTitle.Text = SelectedLangNotification.Notification_Details_Screen_Subject;
            MessageTextViewTitle.Text = SelectedLangNotification.Notification_Details_Screen_Message;
            OkButton.Text = SelectedLangNotification.Go_green_ok;
        }

        public override void OnStop()
        {
            // This undoes the HideTabBar from OnResume, so the dashboard tabs return once this
            // screen stops. The same cast rule as in OnResume applies.
            DashboardActivity activity = (DashboardActivity)Activity;
            if (activity != null)
            {
                activity.ShowTabBar();
            }
            base.OnStop();
        }

    }
}
