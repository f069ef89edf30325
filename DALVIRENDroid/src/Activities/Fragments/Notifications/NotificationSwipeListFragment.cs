/*
 * Lists the user's notifications in a swipe-menu recycler view, with pull-to-refresh, a clear-all
 * popup, per-item deletion and navigation on tap. OnCreateView binds the views, recolours the
 * status bar and creates a NotificationViewModel with this fragment as its interaction target.
 * OnResume asks the view model to reload. The DidReceiveSuccess overloads rebuild the list, or
 * show a no-data message when there is nothing to list. The adapter also receives this fragment,
 * and RemoveNotificationFromList and NotificationItemClickFromList handle deleting and opening an
 * item. While the fragment lives, the dashboard tab bar and status bar are changed, and OnStop
 * puts the tab bar back and notifies the optional update listener.
 */
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Core.Helpers;
using System;
using Com.Tubb.Smrv;
using static Android.Views.View;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.ReservationModule;
using Android.Content;
using DALVIREN.Core.Configurations;
using Android.Graphics;
using Android.Support.V4.Widget;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.Models.CopyWrite;

namespace DALVIREN.Droid.Activities.Fragments.Notifications
{
    public class NotificationSwipeListFragment : DalvirenBaseFragment, IEventsInteraction, IRemoveNotification, INotificationViewModelInteraction
    {
        private LinearLayoutManager layoutManager;
        private SwipeMenuRecyclerView swipeMenuRecyclerView;
        private LinearLayout RecyclerViewLayout;
        /// <summary>
        /// This is kept so that OnFailureOkClik can close the dialog that
        /// NotificationItemClickFromList opened.
        /// </summary>
        private DalvirenSuccessDialog failureDialog;
        private SwipeRefreshLayout swipeRefresh;
        private LinearLayout NodataLayout;
        private DalvirenCustomTextView NodataTextView;
        private bool IsLazyLoadingStarted = false;
        private DalvirenCustomTextView TitleView;
        private ImageView BackButton;
        private DalvirenCustomTextView ClearAllText;
        private NotificationViewModel notificationViewModel;
        /// <summary>
        /// This is set only by the one-argument constructor. When it is null, OnStop skips the
        /// status-bar update.
        /// </summary>
        IUpdateAccountFragment updateListener;
        /// <summary>
        /// This holds the most recently shown clear-all popup so that ClearAllText_Click can hide
        /// it.
        /// </summary>
        private DalvirenNotificaitonClearAllPopUp dalvirenNotificaitonClearAllPopUp;


        /// <summary>
        /// Android uses the public parameterless constructor when it recreates a fragment, so a
        /// fragment built this way has no update listener.
        /// </summary>
        public NotificationSwipeListFragment()
        {
        }

        public NotificationSwipeListFragment(IUpdateAccountFragment listener)
        {
            updateListener = listener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            // Inflating with a null root means the layout's own layout_ attributes are not
            // resolved against the container.
            View view= inflater.Inflate(Resource.Layout.dalviren_notification_swipeview_layout, null);
            InitializeViews(view);
            ChangeStatusBarColor();

            // The view model is created after the views are bound. The refresh and clear-all
            // handlers read it only when they fire, so it is in place by then.
            notificationViewModel = new NotificationViewModel(this);
            return view;
        }
        /// <summary>
        /// Method to initialize Views
        /// </summary>
        private void InitializeViews(View view)
        {
            swipeMenuRecyclerView = view.FindViewById<SwipeMenuRecyclerView>(Resource.Id.notification_RecyclerView);
            swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.notification_PullToRefresh);

            layoutManager = new LinearLayoutManager(Activity);
            swipeMenuRecyclerView.SetLayoutManager(layoutManager);
            RecyclerViewLayout = view.FindViewById<LinearLayout>(Resource.Id.notification_RecyclerLayout);

            NodataLayout = view.FindViewById<LinearLayout>(Resource.Id.notification_nodataLayout);
            NodataTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.notification_NodataTextview);

            swipeMenuRecyclerView.AddOnScrollListener(new CustomRecyclerScrollListener(swipeRefresh));
            // A pull gesture reloads through the same path that OnResume uses.
            swipeRefresh.Refresh += (s, e) =>
            {
               CallApiToInitializeData(true);
            };
            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.title_textView);
            BackButton = view.FindViewById<ImageView>(Resource.Id.title_backbutton);
            BackButton.Clickable = true;
            BackButton.Click += (s, e) =>
            {
                Activity.OnBackPressed();
            };
            ClearAllText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.title_clearallbtn);
            ClearAllText.Clickable = true;
            ClearAllText.Click += (s, e) =>
            {
                ShowClearAllDialog();
            };

        }
   

        private void ClearAllText_Click(object sender, EventArgs e)
        {
            // The popup is hidden before the clear request goes to the view model. The list is not
            // touched here and changes only when a DidReceiveSuccess overload rebuilds it.
            dalvirenNotificaitonClearAllPopUp.HideDialog();
            notificationViewModel.HandleClearAllNotifications();
        }

        private void ShowClearAllDialog()
        {
            // The popup appears only when there is at least one notification. A null list or a
            // list of 0 items only logs a line and shows nothing.
            if (notificationViewModel?.LstNotifications != null && notificationViewModel?.LstNotifications.Count > 0)
            {
                // Each tap builds a new popup, wired to ClearAllText_Click as its confirm handler.
                dalvirenNotificaitonClearAllPopUp = new DalvirenNotificaitonClearAllPopUp(Activity, notificationViewModel.Language, ClearAllText_Click);
                dalvirenNotificaitonClearAllPopUp.ShowDialog();
            }
            else
            {
                DALVIRENLoger.WriteLine("Dont show pop up ");
            }
        }

        private void CallApiToInitializeData(bool pulltorefreshflag)
        {
            // The spinner is shown, the view model is asked to refresh, and the loader is stopped
            // as soon as HandlePullToRefresh returns.
            Activity.RunOnUiThread(() =>{ DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true); });
            notificationViewModel.HandlePullToRefresh();

            Activity.RunOnUiThread(() =>
            {DalvirenProgressIndicator.Instance.StopLoader();});
            
            // This clears the pull-to-refresh indicator whether the reload came from a pull or
            // from OnResume.
            swipeRefresh.Refreshing = false;
            return;

        }

        /// <summary>
        /// Method to set adapter on RecyclerView
        /// </summary>
        private void SetUpRecyclerView()
        {
            // The title and clear-all labels are first set here, so they stay as the layout has
            // them until data has arrived once.
            SetCopyRightLanguage();
            if (notificationViewModel?.LstNotifications != null && notificationViewModel?.LstNotifications.Count > 0)
            {
                RecyclerViewLayout.Visibility = ViewStates.Visible;
                NodataLayout.Visibility = ViewStates.Gone;
                // A new adapter is built on every rebuild, with this fragment passed as its
                // callback target. A list of 0 items takes the no-data branch instead. For
                // example, after the last notification is deleted and the list is rebuilt, the
                // no-data message is shown.
                NotificationListSwipeAdapter adapter = new NotificationListSwipeAdapter(Activity, notificationViewModel.LstNotifications, this,notificationViewModel.Language);
                swipeMenuRecyclerView.SetAdapter(adapter);
            }
            else
            {
                RecyclerViewLayout.Visibility = ViewStates.Gone;
                NodataLayout.Visibility = ViewStates.Visible;
                SetNodataTextView();
            }
        }

        public override void SetCopyRightLanguage()
        {
            TitleView.Text = notificationViewModel.Language.Notification_all_notification;
            ClearAllText.Text = notificationViewModel.Language.Notification_clear_all;
        }



        private void SetNodataTextView()
        {
            SpannableStringBuilder builder = new SpannableStringBuilder();

            SpannableString headingText = new SpannableString(notificationViewModel.Language.Notifications_no_recent_notification);
            // The span covers the whole heading, from 0 to its length. ExclusiveExclusive keeps
            // text added at either edge, such as the newline below, from taking on the bold style.
            headingText.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, headingText.Length(), SpanTypes.ExclusiveExclusive);
            builder.Append(headingText);

            builder.Append("\n");

            SpannableString hintText = new SpannableString(notificationViewModel.Language.Notifications_your_updates_will_appear_hear);
            hintText.SetSpan(new StyleSpan(TypefaceStyle.Normal), 0, hintText.Length(), SpanTypes.ExclusiveExclusive);
            builder.Append(hintText);

            // Spannable keeps the bold and normal spans when the text is shown.
            NodataTextView.SetText(builder, TextView.BufferType.Spannable);
        }

        /// <summary>
        /// Method to change status bar  colour
        /// </summary>
        public void ChangeStatusBarColor()
        {
            // This matches the settings screen's recolouring, except that a failure here is logged
            // by stack trace and does not propagate.
            try
            {
                if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
                {
                    return;
                }

                Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
                Activity.Window.SetStatusBarColor(new Android.Graphics.Color(Activity.GetColor(Resource.Color.notification_header_bg_color)));
                // This replaces the LayoutFullscreen value set above, leaving LightStatusBar for
                // dark icons on the light header colour.
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace);
            }
        }

        /// <summary>
        /// This rebuilds the list from the view model already held.
        /// </summary>
        public void DidReceiveSuccess()
        {
            SetUpRecyclerView();
        }

        public void HideActivityTabBar()
        {
            DashboardActivity activity = (DashboardActivity)Activity;
            if (activity != null)
            {
                activity.HideTabBar();
            }
        }

        public override void OnStop()
        {
            // The tab bar was hidden by the screens this list leads to, so it is shown again here.
            // A host that is not a DashboardActivity makes this cast throw.
            DashboardActivity activity = (DashboardActivity)Activity;
            if (activity != null)
            {
                activity.ShowTabBar();
            }
            if (updateListener != null)
            {
                // This lets the listener redo its status bar background after ChangeStatusBarColor
                // changed it for this screen.
                updateListener.UpdateStatusBarBackground();
            }
            base.OnStop();
        }

        public void RemoveNotificationFromList(DalvirenNotification selectedasrNotification)
        {
                // Deletion is left to the view model, and nothing is redrawn here.
                notificationViewModel.HandleDeleteNotification(selectedasrNotification);
        }
 
        

        public void DidReceiveSuccess(NotificationViewModel notificationViewModel1)
        {
            // The held view model is replaced before the rebuild, so later refreshes, deletes and
            // clicks use this instance.
            notificationViewModel = notificationViewModel1;
            SetUpRecyclerView();
        }

        public void NotificationItemClickFromList(DalvirenNotification ClickedNotification)
        {
            // A null navigation means the notification has no known destination, and the failure
            // dialog in the else branch is shown.
            DalvirenNavigation navigation = DalvirenNotificationManager.Instance.GetNotificationNavigation(ClickedNotification);
            if (navigation != null)
            {
                // CS and RWD notifications both open RWDActivity, passing the navigation's RWDUrl
                // under the "LoadUrl" extra.
                if (ClickedNotification.DalvirenNotificationType.Equals(NotificationType.CS))
                {
                    Intent intent = new Intent(Activity, typeof(RWDActivity));
                    intent.PutExtra("LoadUrl", navigation.RWDUrl);
                    StartActivity(intent);
                    return;
                }
                if (ClickedNotification.DalvirenNotificationType.Equals(NotificationType.RWD))
                {
                    Intent intent = new Intent(Activity, typeof(RWDActivity));
                    intent.PutExtra("LoadUrl", navigation.RWDUrl);
                    StartActivity(intent);
                    return;
                }

                if (ClickedNotification.DalvirenNotificationType.Equals(NotificationType.Broadcast))
                {
                    // Broadcasts open the detail screen on top of mainFrameLayout with a
                    // back-stack entry, so back returns to this list. The view model's language
                    // supplies the detail screen's labels.
                    Android.Support.V4.App.FragmentTransaction transaction = this.Activity.SupportFragmentManager.BeginTransaction();
                    BroadcastMessageDetailFragment broadcastMessageDetailFragment = new BroadcastMessageDetailFragment(ClickedNotification, notificationViewModel?.Language);
                    transaction.Add(Resource.Id.mainFrameLayout, broadcastMessageDetailFragment);
                    transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
                    transaction.AddToBackStack(null);
                    transaction.CommitAllowingStateLoss();
                    return;
                }

                // The remaining types map to a screen name. For example, DalvirenSocialLikeFeed
                // and DalvirenSocialCommentFeed both map to "SocialWall", just as SocialWall does.
                // A type matching none of these keeps the empty name and is still passed on below.
                string name = "";
                if (ClickedNotification.DalvirenNotificationType.Equals(NotificationType.Upcoming))
                {
                    name = "UpcomingDetails";
                }
                else if (ClickedNotification.DalvirenNotificationType.Equals(NotificationType.Current))
                {
                    name = "CurrentReservation";
                }
                else if (ClickedNotification.DalvirenNotificationType.Equals(NotificationType.Defect))
                {
                    name = "ReportDefect";
                }
                else if (ClickedNotification.DalvirenNotificationType.Equals(NotificationType.Service))
                {
                    name = "RequestService";
                }
                else if (ClickedNotification.DalvirenNotificationType.Equals(NotificationType.PersonalChat))
                {
                    name = "PersonalChat";
                }
                else if (ClickedNotification.DalvirenNotificationType.Equals(NotificationType.SocialWall))
                {
                    name = "SocialWall";
                }
                else if (ClickedNotification.DalvirenNotificationType.Equals(NotificationType.DalvirenSocialLikeFeed))
                {
                    name = "SocialWall";
                }
                else if (ClickedNotification.DalvirenNotificationType.Equals(NotificationType.DalvirenSocialCommentFeed))
                {
                    name = "SocialWall";
                }
                DashboardActivity activity = (DashboardActivity)Activity;
                if (activity != null)
                {
                    // The tab bar is shown before moving, because the destination is one of the
                    // dashboard's own screens.
                    activity.ShowTabBar();
                    if (ClickedNotification != null)
                    {
                        if (name.Equals("SocialWall")) { 
                            // Social-wall targets are identified by CsPmsResIds. Every other name
                            // uses PmsId, and both calls also pass the request and comment ids.
                            activity.MoveToNotificationReservationScreen(name,ClickedNotification?.CsPmsResIds,ClickedNotification?.RequestID, ClickedNotification?.CommentId);
                            }
                        else
                        {
                            activity.MoveToNotificationReservationScreen(name, ClickedNotification?.PmsId, ClickedNotification?.RequestID,ClickedNotification?.CommentId);
                        }
                       
                    }
                }
            }
            else
            {
                // The dialog is kept in a field so that its OK handler can close it.
                failureDialog = new DalvirenSuccessDialog(Activity, notificationViewModel.Language.Error_Notification_Heading, notificationViewModel.Language.Error_Notification_Description, OnFailureOkClik);
                failureDialog.ShowDialog();
            }
        }

        private void OnFailureOkClik(object sender, EventArgs e)
        {
            // The null check covers an OK event arriving when no failure dialog was created.
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }

        }

        public override void OnResume()
        {
            base.OnResume();

            // The reload runs only when the fragment is attached, resumed and visible. Returning
            // to this screen triggers a fresh load, and a failure is logged rather than thrown.
            if (IsAdded && IsVisible && IsResumed)
            {
                try { 
                    CallApiToInitializeData(true);
                }
                catch(Exception ex)
                {
                    DALVIRENLoger.WriteLine(ex.StackTrace);
                }
            }
        }
    }
}
