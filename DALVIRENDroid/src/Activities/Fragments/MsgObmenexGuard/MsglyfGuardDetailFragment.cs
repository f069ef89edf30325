/*
 * Runs the chat screen for one service request. InitializeData builds a ConversationViewModel from
 * the request, the reservation and the stored user data. It passes this fragment as the
 * IConversationViewModelInteraction that the view model calls back with message lists, single
 * messages and connection events. Callbacks that touch views post their work through
 * RunOnUiThread. ToggleSendAction switches sending on and off as the socket connects, opens or
 * fails, or the request is reopened. The Info link opens MsgObmenexGuardInfoFragment over this
 * screen with the same view model, and OnStop updates the user status and asks the listener to
 * refresh read counts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Util;
using Android.Views;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.ReservationModule.MessageEltarel;
using DALVIREN.Droid.Activities.Fragments;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.PlatformHelper;
using Android.Widget;
using Android.Support.V7.Widget;
using DALVIREN.Droid.Adapters;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels;
using Plugin.CurrentActivity;
using Android.Graphics;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Droid.Activities.Fragments.MsgObmenexGuard
{
    public class MsglyfGuardDetailFragment : DalvirenBaseFragment, IConversationViewModelInteraction
    {
        private LinearLayout RecyclerLinearLayout;
        private RecyclerView ChatListRecyclerView;
        private DalvirenCustomTextView SendTextView;
        private DalvirenCustomEditText ChatInputEditText;

        private LinearLayoutManager layoutManager;
        /// <summary>
        /// Created in InitializeData rather than in the constructor. Every callback, the click
        /// handlers and SetCopyRightLanguage need it to be set by then.
        /// </summary>
        private ConversationViewModel conversationViewModel;

        private EnServiceRequest SelectedServiceRequest;
        private CurrentReservation SelectedCurrentReservation;
        private DalvirenCustomTextView TitleView;
        private DalvirenCustomTextView InfoText;

        private ImageView BackButton;
        private DalvirenSuccessDialog failureDialog;
        private IRefreshMsgObmenexGuardList mListener;

        public MsglyfGuardDetailFragment(EnServiceRequest serviceRequest, CurrentReservation currentReservation, IRefreshMsgObmenexGuardList listener)
        {
            SelectedServiceRequest = serviceRequest;
            SelectedCurrentReservation = currentReservation;
            this.mListener = listener;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.layout_msg_eltarel_guard_detail, container, false);
            InitializeViews(view);
            // InitializeData is async void but assigns conversationViewModel before its first
            // await, so SetCopyRightLanguage on the next line can already read the language
            // strings.
            InitializeData();
            SetCopyRightLanguage();
            return view;
        }

        void InitializeViews(View view) 
        {
            this.SendTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.SendTextView);
            this.ChatInputEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.ChatInputEditText);
            this.ChatListRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.ChatListRecyclerView);
            // A LinearLayoutManager lists the messages top to bottom, and ReloadData scrolls to
            // the last one.
            layoutManager = new LinearLayoutManager(Activity);
            ChatListRecyclerView.SetLayoutManager(layoutManager);
            SendTextView.Clickable = true;
            SendTextView.Click += SendTextView_Click;

            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleView);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += (object sender, EventArgs e) =>
            {
                
                Activity.OnBackPressed();
            };
            InfoText = view.FindViewById<DalvirenCustomTextView>(Resource.Id.InfoText);
            InfoText.Clickable = true;
            InfoText.Click += InfoText_Click;
        }

        private void InfoText_Click(object sender, EventArgs e)
        {
            var transaction = Activity.SupportFragmentManager.BeginTransaction();
            var fragment = new MsgObmenexGuardInfoFragment(this.conversationViewModel);
            // Add, not Replace, keeps this chat fragment under the info screen. The back-stack
            // entry lets the back action remove only the info screen.
            transaction.Add(Resource.Id.FragmentContainer, fragment);
            transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.CommitAllowingStateLoss();
        }

        private void SendTextView_Click(object sender, EventArgs e)
        {
            // The text goes to the view model as typed, and the field is cleared straight after
            // the call.
            this.conversationViewModel.SendMessage(ChatInputEditText.Text);
            ChatInputEditText.Text = "";
        }



        private async void InitializeData()
        {
            try
            {
              
            // Passing this makes the fragment the target of the view model's interaction
            // callbacks.
            conversationViewModel = new ConversationViewModel(SelectedCurrentReservation, SelectedServiceRequest, this, AppSingletonHelper.Current.ObmenexUserData);
            TitleView.Text = conversationViewModel?.Language.Mlg_request_id_caption + ":" + conversationViewModel.ServiceReqeust.Id;

            // Sending starts off while the conversation isn't initialised or the request is
            // resolved. OnOpenWebSocketSuccessfull and OnReopenConversation can turn it on later.
            if (!SelectedServiceRequest.ConversationInited || SelectedServiceRequest.Status == ServiceRequestStatus.Resolved)
            {
                ToggleSendAction(false);
            }

            // ReloadData also stops the loader, so a message list arriving through it ends the
            // progress indicator as well.
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            bool isSuccess = await conversationViewModel?.InitConversationView();
            DalvirenProgressIndicator.Instance.StopLoader();
            }
            catch(Exception)
            {
                // Any failure while creating the view model or starting the conversation is only
                // logged, and the screen keeps whatever state it had reached.
                DALVIRENLoger.WriteLine(" MsglyfGuardDetailFragment    Exception occured " , false);
            }

        }


        /// <summary>
        /// Both branches set the send view's Clickable and the input's Enabled to isEnabled. They
        /// differ only in the send text colour and the input background drawable.
        /// </summary>
        private void ToggleSendAction(bool isEnabled)
        {
            if (isEnabled)
            {
                SendTextView.Clickable = isEnabled;
                ChatInputEditText.Enabled = isEnabled;
                SendTextView.SetTextColor(Android.Graphics.Color.ParseColor("#4C6866"));
                ChatInputEditText.Background = this.Activity?.GetDrawable(Resource.Drawable.message_type_here_background);
            }
            else 
            {
                SendTextView.Clickable = isEnabled;
                ChatInputEditText.Enabled = isEnabled;
                SendTextView.SetTextColor(Color.ParseColor("#B2B2B2"));
                ChatInputEditText.Background = this.Activity?.GetDrawable(Resource.Drawable.message_type_here_background_inactive);
            }
        }

        /// <summary>
        /// Reads the view model's language directly, so InitializeData must already have created
        /// the view model.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            InfoText.Text = conversationViewModel.Language.Mlg_info;
            SendTextView.Text =conversationViewModel.Language.Mlg_send;
            ChatInputEditText.Hint = conversationViewModel.Language.Mlg_type_here;
        }

        //IConversationViewModelInteraction implementations
        public void ReloadData(List<EnMessage> listMessages)
        {
            // Rebuilds the adapter from the whole list on every call and scrolls to the newest
            // entry, so with 5 messages it scrolls to position 4. A null or empty list leaves the
            // current adapter and scroll position in place.
            try
            {
                DALVIRENLoger.WriteLine("MsglyfGuardDetailFragment ReloadData  detail list gets called ", false);
                Activity.RunOnUiThread(() => 
                {
                     DalvirenProgressIndicator.Instance.StopLoader();
                     if (listMessages?.Count > 0)
                     {
                         MsgObmenexGuardChatListAdapter adapter = new MsgObmenexGuardChatListAdapter(listMessages, Activity, conversationViewModel.Language);
                         ChatListRecyclerView.SetAdapter(adapter);
                         ChatListRecyclerView.ScrollToPosition(listMessages.Count - 1);
                     }
                });
                DalvirenProgressIndicator.Instance.StopLoader();
            }
            catch (Exception E)
            {
                DALVIRENLoger.WriteLine(E.StackTrace, false);
                DALVIRENLoger.WriteLine("MsglyfGuardDetailFragment ReloadData  Exception ", false);
            }
        }

        public void OnConversationClosed()
        {
            // Only the socket is closed here; the send views keep their current state.
            this.conversationViewModel.CloseWebSocketConnection();
            DALVIRENLoger.WriteLine("MsglyfGuardDetailFragment OnConversationClosed", false);
        }

        public void OnReopenConversation()
        {
            // A staff member joined the closed request over the open socket: the request is in
            // progress again, the socket stays open and sending is turned back on.
            this.conversationViewModel.ServiceReqeust.Status = ServiceRequestStatus.INPROGRESS;
            Activity?.RunOnUiThread(() => ToggleSendAction(true));
            DALVIRENLoger.WriteLine("MsglyfGuardDetailFragment OnReopenConversation", false);
        }

        public void OnOpenWebSocketSuccessfull()
        {
            Activity?.RunOnUiThread(() =>
            {
                DALVIRENLoger.WriteLine("MsglyfGuardDetailFragment OnOpenWebSocketSuccessfull", false);
                ToggleSendAction(true);
            });

            DALVIRENLoger.WriteLine("OnOpenWebSocketSuccessfull", false);
        }

        public void OnConnectingToWebSocket()
        {
            Activity?.RunOnUiThread(() =>
            {
                // The toggle is skipped while SendTextView is still null.
                if (SendTextView is not null)
                {
                    ToggleSendAction(false);
                }
            });
            DALVIRENLoger.WriteLine("OnConnectingToWebSocket", false);
        }

        public void ShowMessageConnectionError(string message)
        {
            DALVIRENLoger.WriteLine("ShowMessageConnectionError", false);
            // The socket's error event calls this from the socket thread, so the dialog and the
            // send views are handled on the UI thread.
            Activity?.RunOnUiThread(() =>
            {
                // Each error replaces the stored dialog, so OnFailureOkClik hides only the latest
                // one.
                failureDialog = new DalvirenSuccessDialog(Activity, "Error", message, OnFailureOkClik);
                failureDialog.ShowDialog();
                ToggleSendAction(false);
            });
        }

        /// <summary>
        /// Dismissing a dialog here only hides it and triggers no list refresh, unlike on the
        /// new-enquiry screen.
        /// </summary>
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
        }

        public void UpdateMessage(EnMessage message)
        {
            DALVIRENLoger.WriteLine("UpdateMessage", false);
            // Redraws the chat from the view model's full LstMessage through ReloadData.
            this.ReloadData(conversationViewModel.LstMessage);
        }

        public override void OnStop()
        {
            // Calls UpdateUserStatus(false) on the view model first, then asks the listener to
            // refresh read counts, and only then runs base.OnStop.
            this.conversationViewModel.UpdateUserStatus(false);
            this.mListener?.RefreshChatReadCount();
            base.OnStop();
        }

        public override void OnResume()
        {
            base.OnResume();
            // The host must be a DashboardActivity, because the cast throws for any other type; a
            // null Activity only skips hiding the tab bar.
            DashboardActivity dashboardActivity = (DashboardActivity)Activity;
            if (dashboardActivity != null)
                dashboardActivity.HideTabBar();
        }
    }
}
