using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using Fragment = Android.Support.V4.App.Fragment;

namespace DALVIREN.Droid.Activities
{
    /// <summary>
    /// The tab host after the main page: Book, Reservations and Account, each a root fragment
    /// shown in DASHBOARD_FrameLayout; full-screen fragments are added on top of it and hide the
    /// tab bar. A member gets the member screens, a guest the join-now ones. A tapped
    /// notification arrives as a bundle of the LOCAL_NOTIFICATION_* keys and opens its screen.
    /// At its start the planned messages are asked for; their banner shows over this screen.
    /// </summary>
    [Activity(Label = "", Theme = "@style/MyTheme.NotitleBar", ScreenOrientation = ScreenOrientation.Portrait)]
    public partial class DashboardActivity : DalvirenBaseActivity, IBannerPopupWindow
    {
        public const string LOCAL_NOTIFICATION_KEY = "LocalNotificationKey";
        public const string LOCAL_NOTIFICATION_REQUEST_ID_KEY = "LocalNotificationRequestIdKey";
        public const string LOCAL_NOTIFICATION_COMMENT_ID_KEY = "LocalNotificationCommentIdKey";
        public const string LOCAL_NOTIFICATION_ITEM_RWD_URL = "LocalNotificationItemRwdUrl";
        public const string LOCAL_NOTIFICATION_ITEM_SOCIAL_WALL_DELETE = "LocalNotificationItemSocialWallDelete";
        public const string LOCAL_NOTIFICATION_CONFIRMATION_KEY = "LocalNotificationConfirmationKey";
        public const string LOCAL_NOTIFICATION_ITEM_CLICKED_FLAG = "LocalNotificationItemClickedFlag";
        public const string JPUSH_TOKEN_TYPE_KEY = "AndroidJPushDeviceToken";

        // The screens a notification opens (values of LOCAL_NOTIFICATION_KEY).
        public const string CurrentReservation = "CurrentReservation";
        public const string ReportDefect = "ReportDefect";
        public const string RequestService = "RequestService";
        public const string UpcomingDetails = "UpcomingDetails";
        public const string PreArrivalProcess = "PreArrivalProcess";
        public const string PersonalChat = "PersonalChat";
        const string GuestSatisfaction = "GuestSatisfaction";
        const string SocialWall = "SocialWall";

        const int BookTab = 0;
        const int ReservationsTab = 1;
        const int AccountTab = 2;

        LinearLayout tabBar;
        DalvirenCustomTextView[] tabs;
        Fragment[] tabRoots = new Fragment[3];
        int selectedTab = -1;

        /// <summary>
        /// Set while the camera opened from a post's detail is showing, so that the post's screen
        /// keeps its connection when the camera stops it.
        /// </summary>
        public bool CameraActivityOpenFromPostDetailFlag { get; set; }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_dashboard);
            tabBar = FindViewById<LinearLayout>(Resource.Id.DASHBOARD_TabLayout);
            tabs = new[]
            {
                FindViewById<DalvirenCustomTextView>(Resource.Id.DASHBOARD_BookTab),
                FindViewById<DalvirenCustomTextView>(Resource.Id.DASHBOARD_ReservationsTab),
                FindViewById<DalvirenCustomTextView>(Resource.Id.DASHBOARD_AccountTab)
            };
            for (int i = 0; i < tabs.Length; i++)
            {
                int position = i;
                tabs[i].Clickable = true;
                tabs[i].Click += (s, e) => SelectTab(position);
            }
            RefreshAdapterText();
            CreateTabRoots();
            SelectTab(BookTab);
            HandleNotification(Intent?.Extras);
            _ = DALVIRENApplication.Current.PlannedMessageInstance.GetPlannedMessagesAsync();
        }

        /// <summary>
        /// Learn more on the planned-message banner opens the message's page.
        /// </summary>
        public void MoveToRespectedScreen(bool flag)
        {
            var url = DALVIRENApplication.Current.PlannedMessageUrl;
            if (!string.IsNullOrEmpty(url))
            {
                var intent = new Intent(this, typeof(RWDActivity));
                intent.PutExtra("LoadUrl", url);
                StartActivity(intent);
            }
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            HandleNotification(intent?.Extras);
        }

        /// <summary>
        /// Each tab's root comes from its own piece (DashboardActivity.Book.cs, .Reservations.cs,
        /// .Account.cs), for a member or for a guest.
        /// </summary>
        void CreateTabRoots()
        {
            var member = LocalStorageUtility.GetInstance().IsUserProfileAvailable();
            tabRoots = new Fragment[3];
            CreateBookTab(member);
            CreateReservationsTab(member);
            CreateAccountTab(member);
        }

        partial void CreateBookTab(bool member);

        partial void CreateReservationsTab(bool member);

        partial void CreateAccountTab(bool member);

        partial void MoveToReservationScreen(string screen, string pmsResId, string requestId, string commentId, string postCommentDeleted);

        partial void ScheduleReservationNotifications();

        partial void MoveToNotificationList();

        void SelectTab(int position)
        {
            if (position == selectedTab || tabRoots[position] == null)
            {
                return;
            }
            var previous = selectedTab >= 0 ? tabRoots[selectedTab] : null;
            selectedTab = position;
            // The screens opened over the previous tab (the report-defect screens keep the tab bar) close with it.
            while (previous != null && SupportFragmentManager.PopBackStackImmediate()) { }
            // A tab's root is added once and then hidden and shown, so that its pages stay built between visits.
            var transaction = SupportFragmentManager.BeginTransaction();
            if (previous != null && previous.IsAdded)
                transaction.Hide(previous);
            if (tabRoots[position].IsAdded)
            {
                transaction.Show(tabRoots[position]);
                // The reservations are asked for again, as each visit did when the tab was built anew (a stay booked since shows).
                if (position == ReservationsTab)
                    reservationsFragment?.UpdateReservationsAfterForegrounded();
            }
            else
                transaction.Add(Resource.Id.DASHBOARD_FrameLayout, tabRoots[position]);
            transaction.CommitAllowingStateLoss();
            previous?.SetMenuVisibility(false);
            tabRoots[position].SetMenuVisibility(true);
            for (int i = 0; i < tabs.Length; i++)
            {
                tabs[i].Selected = i == position;
                tabs[i].SetTypeface(null, i == position ? TypefaceStyle.Bold : TypefaceStyle.Normal);
            }
            ShowTabBar();
        }

        public void HideTabBar()
        {
            tabBar.Visibility = ViewStates.Gone;
        }

        public void ShowTabBar()
        {
            tabBar.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// The tab titles in the current language.
        /// </summary>
        public void RefreshAdapterText()
        {
            var lang = DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangModel());
            tabs[BookTab].Text = lang.BookText;
            tabs[ReservationsTab].Text = lang.ReservationsText;
            tabs[AccountTab].Text = lang.AccountText;
        }

        public void MoveToReserVationsFragment(bool moveToReservations)
        {
            if (moveToReservations)
            {
                SelectTab(ReservationsTab);
            }
        }

        /// <summary>
        /// A guest who signed in on the way (while booking) gets the member's tabs.
        /// </summary>
        public void UpdateUiAfterSignInPageDone()
        {
            var current = selectedTab;
            var transaction = SupportFragmentManager.BeginTransaction();
            foreach (var root in tabRoots)
                if (root != null && root.IsAdded)
                    transaction.Remove(root);
            transaction.CommitAllowingStateLoss();
            CreateTabRoots();
            selectedTab = -1;
            SelectTab(current < 0 ? BookTab : current);
        }

        public void ScheduleNotificationsAfterUnmutingPrefrence()
        {
            ScheduleReservationNotifications();
        }

        /// <summary>
        /// The scheduled local notifications are made again with the texts of the new language.
        /// The Book tab is built anew on its next visit, so that its texts and dates follow the new language.
        /// </summary>
        public void UpdateLocalNotificaitonStr()
        {
            RefreshAdapterText();
            ScheduleReservationNotifications();
            if (tabRoots[BookTab].IsAdded)
                SupportFragmentManager.BeginTransaction().Remove(tabRoots[BookTab]).CommitAllowingStateLoss();
            CreateBookTab(LocalStorageUtility.GetInstance().IsUserProfileAvailable());
        }

        /// <summary>
        /// Opens a reservation's screen (the stay, a request, a defect, the chat, the social wall
        /// or an upcoming booking) from the Reservations tab.
        /// </summary>
        public void MoveToNotificationReservationScreen(string screen, string pmsResId, string requestId, string commentId)
        {
            MoveToReservationScreen(screen, pmsResId, requestId, commentId, null);
        }

        /// <summary>
        /// The bundle FirebaseService and the JPush receiver build for a tapped notification.
        /// </summary>
        void HandleNotification(Bundle extras)
        {
            if (extras == null || !extras.GetBoolean(LOCAL_NOTIFICATION_ITEM_CLICKED_FLAG))
            {
                return;
            }
            try
            {
                var screen = extras.GetString(LOCAL_NOTIFICATION_KEY);
                var pmsResId = extras.GetString(LOCAL_NOTIFICATION_CONFIRMATION_KEY);
                var requestId = extras.GetString(LOCAL_NOTIFICATION_REQUEST_ID_KEY);
                switch (screen)
                {
                    case CurrentReservation:
                    case ReportDefect:
                    case RequestService:
                    case UpcomingDetails:
                    case PersonalChat:
                        MoveToReservationScreen(screen, pmsResId, requestId, null, null);
                        break;
                    case SocialWall:
                        MoveToReservationScreen(screen, pmsResId, requestId, extras.GetString(LOCAL_NOTIFICATION_COMMENT_ID_KEY), extras.GetString(LOCAL_NOTIFICATION_ITEM_SOCIAL_WALL_DELETE));
                        break;
                    case GuestSatisfaction:
                    case PreArrivalProcess:
                        var intent = new Intent(this, typeof(RWDActivity));
                        intent.PutExtra("LoadUrl", extras.GetString(LOCAL_NOTIFICATION_ITEM_RWD_URL));
                        StartActivity(intent);
                        break;
                    default:
                        MoveToNotificationList();
                        break;
                }
            }
            catch (Exception ex)
            {
                CommonUtility.ReportLog(ex, nameof(HandleNotification));
            }
        }
    }
}
