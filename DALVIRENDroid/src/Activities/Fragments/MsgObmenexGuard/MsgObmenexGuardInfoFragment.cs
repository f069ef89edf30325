/*
 * Shows a read-only summary of one service request held by a ConversationViewModel: a title with
 * the request id, the status, category, description and creation date, the assigned guards, and
 * the resolution date for resolved requests. The view model comes in through the constructor and
 * is only read here. OnCreateView inflates the layout and then runs three steps in a fixed order.
 * InitializeView looks up every view, InitializeData fills the values and decides which optional
 * rows show, and SetCopyRightLanguage fills the captions. The chat screen in the same folder opens
 * this fragment from its Info link and passes its own view model.
 */
using System;
using Android.OS;
using Android.Util;
using Android.Views;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.ReservationModule.MessageEltarel;
using DALVIREN.Droid.Activities.Fragments;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.PlatformHelper;
using Android.Widget;
using Android.Graphics;
using DALVIREN.Core.Helpers;

namespace DALVIREN.Droid.Activities.Fragments.MsgObmenexGuard
{
    public class MsgObmenexGuardInfoFragment : DalvirenBaseFragment
    {
        private DalvirenCustomTextView TitleView;
        private ImageView BackButton;

        private DalvirenCustomTextView StatusTextView;
        private DalvirenCustomTextView StatusValueTextView;
        private DalvirenCustomTextView CategoryTextView;
        private DalvirenCustomTextView CategoryValueTextView;
        private DalvirenCustomTextView DescriptionTextView;
        private DalvirenCustomTextView DescriptionValueTextView;
        private DalvirenCustomTextView DateTextView;
        private DalvirenCustomTextView DateValueTextView;
        private DalvirenCustomTextView RequestTextView;
        private DalvirenCustomTextView RequestValueTextView;
        private DalvirenCustomTextView ResolvedTextView;
        private DalvirenCustomTextView ResolvedValueTextView;
        /// <summary>
        /// Source of both the request data and the localized strings; it is set only by the
        /// constructor.
        /// </summary>
        ConversationViewModel conversationViewModel;

        public MsgObmenexGuardInfoFragment(ConversationViewModel conversationViewModel1)
        {  
            this.conversationViewModel = conversationViewModel1;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.layout_msg_eltarel_guard_request_detail, container, false);
            // InitializeView must run first, because the two calls after it write into the view
            // fields it assigns, and those fields are null until then.
            InitializeView(view);
            InitializeData();
            SetCopyRightLanguage();


            return view;
        }


        private void InitializeView(View view) 
        {
            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleView);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += (object sender, EventArgs e) =>
            {
                Activity.OnBackPressed();
            };

            StatusTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.StatusTextView);
            StatusValueTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.StatusValueTextView);
            CategoryTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CategoryTextView);
            CategoryValueTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.CategoryValueTextView);
            DescriptionTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DescriptionTextView);
            DescriptionValueTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DescriptionValueTextView);
            DateTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DateTextView);
            DateValueTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.DateValueTextView);
            RequestTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RequestTextView);
            RequestValueTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.RequestValueTextView);
            ResolvedTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ResolvedTextView);
            ResolvedValueTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.ResolvedValueTextView);


            // The resolved row starts hidden, and InitializeData shows it again only for a
            // Resolved request.
            ResolvedTextView.Visibility = ViewStates.Gone;
            ResolvedValueTextView.Visibility = ViewStates.Gone;
        }



        void InitializeData() 
        {
            // The title is built as caption, colon, id. With no view model both parts are null and
            // the title reads just ":".
            TitleView.Text = conversationViewModel?.Language.Mlg_request_id_caption + ":" + conversationViewModel?.ServiceReqeust?.Id;
            // CommonUtility turns the status into display text, using the current language from
            // CopyWriteHelper.
            StatusValueTextView.Text = CommonUtility.GetObmenexGardTicketStatus(conversationViewModel?.ServiceReqeust?.Status, CopyWriteHelper.Instance().CurrentLanguage);
            CategoryValueTextView.Text = conversationViewModel?.ServiceReqeust?.CategoryName;
            DescriptionValueTextView.Text = conversationViewModel?.ServiceReqeust?.Description;
            // The date is formatted with the shared message-obmenex format and passed through
            // ValidateStringWithWhiteSpace; a null CreateDate gives a null string there.
            DateValueTextView.Text = CommonUtility.ValidateStringWithWhiteSpace(conversationViewModel?.ServiceReqeust?.CreateDate?.ToString(CommonUtility.GetMessageObmenexDateFormat()));

            // For a Pending request the picked-by row is hidden; every other status fills it with
            // the names of the assigned guards.
            if (conversationViewModel?.ServiceReqeust?.Status == ServiceRequestStatus.Pending)
            {
                RequestTextView.Visibility = ViewStates.Gone;
                RequestValueTextView.Visibility = ViewStates.Gone;
            }
            else
            {
                string concatString = string.Empty;

                // iCount puts the separator before every name except the first, so guards "A" and
                // "B" give "A, B". A null guard adds no name but still gets its separator, so [A,
                // null, B] gives "A, , B".
                int iCount = 0;
                foreach (var guard in conversationViewModel?.ServiceReqeust?.ListGuardsAssign)
                {
                    if (iCount > 0)
                        concatString += ", ";
                    concatString += guard?.DisplayName;
                    iCount++;
                }

                RequestValueTextView.Text = concatString;
            }

            // The resolved row's label and value are set only here, so for any other status the
            // row keeps the Gone state set in InitializeView.
            if (conversationViewModel?.ServiceReqeust?.Status == ServiceRequestStatus.Resolved)
            {
                ResolvedTextView.Visibility = ViewStates.Visible;
                ResolvedValueTextView.Visibility = ViewStates.Visible;

                ResolvedTextView.Text = conversationViewModel?.Language.Mlg_resolved_on;
                ResolvedValueTextView.Text = CommonUtility.ValidateStringWithWhiteSpace(conversationViewModel?.ServiceReqeust?.ResolvedDate?.ToString(CommonUtility.GetMessageObmenexDateFormat()));
            }
        }


        /// <summary>
        /// Fills the fixed captions, and needs a non-null view model. The picked-by caption is set
        /// even when InitializeData has hidden its row.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            StatusTextView.Text = conversationViewModel.Language.Mlg_status;
            CategoryTextView.Text =conversationViewModel.Language.Mlg_category;
            DateTextView.Text = conversationViewModel.Language.Mlg_date_time;
            DescriptionTextView.Text = conversationViewModel.Language.Mlg_description;
            RequestTextView.Text = conversationViewModel.Language.Mlg_request_picked_by;
        }

        public override void OnResume()
        {
            base.OnResume();
            // The host must be a DashboardActivity, because the cast throws for any other activity
            // type. A null Activity only skips hiding the tab bar.
            DashboardActivity dashboardActivity = (DashboardActivity)Activity;
            if (dashboardActivity != null)
                dashboardActivity.HideTabBar();
        }
    }
}
