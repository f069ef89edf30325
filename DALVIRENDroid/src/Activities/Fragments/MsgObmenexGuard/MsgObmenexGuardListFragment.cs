/*
 * Lists a reservation's guard service requests in a RecyclerView, with a no-data panel, a
 * new-enquiry button and pull-to-refresh. OnCreateView creates MessageObmenexGuardViewModel with
 * this fragment as its interaction callback, sets up the views and labels, then calls ReloadData.
 * ReloadData only shows a loader while awaiting RefreshData; the list itself is built in the
 * DidReceiveSuccess callback, which runs InitializeAdapter on the UI thread. A ticket id passed in
 * from a notification opens that request's chat on the first matching build, then is cleared. The
 * new-enquiry and chat screens are added above this one and receive it as
 * IRefreshMsgObmenexGuardList. The tab bar is hidden while this screen is resumed and restored
 * when it stops.
 */
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.ReservationModule.MessageEltarel;
using DALVIREN.Droid.Activities.Fragments.Reservations;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;


namespace DALVIREN.Droid.Activities.Fragments.MsgObmenexGuard
{
	public class MsgObmenexGuardListFragment : DalvirenBaseFragment, IMessageObmenexGuardViewModelInteraction, IRefreshMsgObmenexGuardList
	{
		private LinearLayout RecyclerLinearLayout;
		private LinearLayout NodataLayout;
		private RecyclerView recyclerView;
		private LinearLayoutManager layoutManager;
		private DalvirenCustomButton NewEnquiryButton;
		private CurrentReservation SelectedCurrentReservation;
		private MessageObmenexGuardViewModel GuardViewModel;
		private DalvirenCustomTextView NoDataMessgeTextView;
		private DalvirenCustomTextView TitleView;
		private ImageView BackButton;
		private SwipeRefreshLayout swipeRefresh;
		/// <summary>
		/// Ticket to open automatically; InitializeAdapter empties it after the first lookup so the
		/// chat opens only once.
		/// </summary>
		string NotificationSelectedTicketId;
		/// <summary>
		/// Told on stop so the caller can update its unread-message indicator.
		/// </summary>
		IUpdateMsgBlueDotUi updateMsgBlueListener;
		public MsgObmenexGuardListFragment(CurrentReservation currentReservation,string SelectedTicketId,IUpdateMsgBlueDotUi updateMsgBlueDotUi)
		{
			SelectedCurrentReservation = currentReservation;
			NotificationSelectedTicketId = SelectedTicketId;
			updateMsgBlueListener = updateMsgBlueDotUi;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			DALVIRENLoger.WriteLine("MsgObmenexGuardListFragment OnCreateView ");
			View view = inflater.Inflate(Resource.Layout.MsgEltarelGuardListLayout, container, false);
			// A new view model is made on every view creation, bound to this reservation and to
			// this fragment's callbacks.
			GuardViewModel = new MessageObmenexGuardViewModel(this, SelectedCurrentReservation);
			InitializeView(view);
			InitializeData();
			ReloadData();
			return view;
		}

		private void InitializeView(View view)
		{
			swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.reservationdetailswiperefreshlayout);
			RecyclerLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.swiperefreshLayout);
			NodataLayout = view.FindViewById<LinearLayout>(Resource.Id.no_listLayout);
			recyclerView = view.FindViewById<RecyclerView>(Resource.Id.recycler_view);
			RecyclerLinearLayout.Visibility = ViewStates.Visible;
			NodataLayout.Visibility = ViewStates.Gone;
			NewEnquiryButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.enquiryButton);
			NewEnquiryButton.Click += NewEnquiryButton_Click;
			TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.textView);
			BackButton = view.FindViewById<ImageView>(Resource.Id.fragment_back_button);
			BackButton.Clickable = true;
			BackButton.Click += delegate { this.Activity.OnBackPressed(); };
			NoDataMessgeTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.textView1);
			recyclerView.AddOnScrollListener(new CustomRecyclerScrollListener(swipeRefresh));
			// Refreshing is cleared at once because ReloadData returns at its first await; the
			// progress indicator covers the actual load.
			swipeRefresh.Refresh += (a, b) =>
			{
				ReloadData();
				swipeRefresh.Refreshing = false;
			};
		}

		private void NewEnquiryButton_Click(object sender, System.EventArgs e)
		{
			var transaction = Activity.SupportFragmentManager.BeginTransaction();
			// The enquiry screen shares this view model and gets this fragment as its refresh
			// target.
			var fragment = new MsgObmenexGuardNewEnquiryFragment(GuardViewModel, this);
			// Add, not Replace, keeps this list alive under the new screen, so the enquiry screen
			// can refresh it through IRefreshMsgObmenexGuardList.
			transaction.Add(Resource.Id.content_frame, fragment);
			transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
			transaction.AddToBackStack(null);
			transaction.CommitAllowingStateLoss();
		}
		void InitializeData()
		{
			layoutManager = new LinearLayoutManager(this.Activity);
			recyclerView.SetLayoutManager(layoutManager);
			TitleView.Text = GuardViewModel.Language.Mlg_title;
			NoDataMessgeTextView.Text = GuardViewModel.Language.Mlg_no_request_available;
			NewEnquiryButton.Text = GuardViewModel.Language.Mlg_new_enquiry;
		}
		void InitializeAdapter()
		{
			// A null view model or list fails the lifted comparison and shows the no-data panel,
			// as does an empty list.
			if (GuardViewModel?.LstServiceRequest?.Count > 0)
			{
				RecyclerLinearLayout.Visibility = ViewStates.Visible;
				NodataLayout.Visibility = ViewStates.Gone;
				// A fresh adapter is built on every successful load, over the view model's current
				// list.
				MsgObmenexGuardAdapter adapter = new MsgObmenexGuardAdapter(GuardViewModel.LstServiceRequest, GuardViewModel.Language);
				adapter.ItemClick += MsgObmenexGuardAdapter_ItemClick;
				recyclerView.SetAdapter(adapter);
				DALVIRENLoger.WriteLine("********* MsgObmenexGuardListFragment InitializeAdapter NotificationSelectedTicketId == " + NotificationSelectedTicketId);
				if (!string.IsNullOrEmpty(NotificationSelectedTicketId))
				{
					// FindLastIndex picks the last request with that Id. For example, Ids [A, B,
					// A] with ticket A give index 2; no match gives -1 and nothing opens.
					int index = GuardViewModel.LstServiceRequest.FindLastIndex(a => a.Id == NotificationSelectedTicketId);
					// Cleared before opening, so later refreshes do not reopen the same chat.
					NotificationSelectedTicketId = "";
					DALVIRENLoger.WriteLine("index == " + index.ToString());
					if (index != -1)
					{
						var SelectedRequest = GuardViewModel?.LstServiceRequest[index];
						OpenChatFragment(SelectedRequest);
					}

				}
			}
			else
			{
				RecyclerLinearLayout.Visibility = ViewStates.Gone;
				NodataLayout.Visibility = ViewStates.Visible;
				SetNodataTextView();
			}

		}
		void SetNodataTextView()
		{
			NoDataMessgeTextView.Text = GuardViewModel.Language.Mlg_no_request_available;
		}
		private async void ReloadData()
		{
			DALVIRENLoger.WriteLine("MsgObmenexGuardListFragment ReloadData called ");
			// The loader is shown here and stopped after the await; DidReceiveSuccess stops it
			// again when the data arrives.
			DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity);
			var result = await GuardViewModel.RefreshData();
			DalvirenProgressIndicator.Instance.StopLoader();
		}
		private void MsgObmenexGuardAdapter_ItemClick(object sender, int e)
		{
			// The clicked position indexes the same list the adapter was given, so positions line
			// up.
			EnServiceRequest SelectedRequest = GuardViewModel?.LstServiceRequest[e];
			OpenChatFragment(SelectedRequest);
		}
		private void OpenChatFragment(EnServiceRequest SelectedSerbiceRequest)
		{
			var transaction = Activity.SupportFragmentManager.BeginTransaction();
			// The chat screen receives the request, the reservation and this fragment as its
			// refresh target.
			var fragment = new MsglyfGuardDetailFragment(SelectedSerbiceRequest, SelectedCurrentReservation, this);
			transaction.Add(Resource.Id.content_frame, fragment);
			transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
			transaction.AddToBackStack(null);
			transaction.CommitAllowingStateLoss();
		}

		/// <summary>
		/// Empty here because the labels are set once in InitializeData.
		/// </summary>
		public override void SetCopyRightLanguage()
		{

		}

		//<<------Chat delegate from viewModel ------>>
		public void ShowUploadProgress(long progress)
		{
		}

		/// <summary>
		/// These chat callbacks from the interaction interface have empty bodies; this screen
		/// reacts only to DidReceiveSuccess.
		/// </summary>
		public void BindData(List<EnMessage> listMessages)
		{
		}

		public void OnMessageComming(EnMessage message)
		{
		}

		public void OnConversationClosed()
		{
		}

		public void OnReopenConversation()
		{
		}

		public void OnOpenWebSocketSuccessfull()
		{
		}
		public void OnConnectingToWebSocket()
		{
		}
		public void ClearConversation()
		{
		}

		public void ShowMessageConnectionError(string message)
		{
		}

		public void UpdateMessage(EnMessage message)
		{
		}
		/// <summary>
		/// Rebuilds the list through RunOnUiThread, because InitializeAdapter changes views. If the
		/// fragment is detached, Activity is null; the resulting exception is caught and its stack
		/// trace logged.
		/// </summary>
		public void DidReceiveSuccess()
		{
			try
			{
				DalvirenProgressIndicator.Instance.StopLoader();
				Activity.RunOnUiThread(() =>
				{
					DalvirenProgressIndicator.Instance.StopLoader();
					InitializeAdapter();
					DALVIRENLoger.WriteLine("MsgObmenexGuardListFragment DidReceiveSuccess called");
				});
			}
			catch (System.Exception ex)
			{
				DALVIRENLoger.WriteLine(ex.StackTrace);
			}
		}

		/// <summary>
		/// Entry point for child screens to request a reload after they change requests.
		/// </summary>
		public async void  RefreshDataMsgObmenexGuardList()
		{
			ReloadData();
		}

		public void RefreshChatReadCount()
		{
			// Delegates the unread-message check to the view model.
			GuardViewModel.CheckForUnReadMessages();
		}

		public override void OnResume()
		{
			base.OnResume();
			// The direct cast throws if the host is not a DashboardActivity; the null check only
			// covers a detached fragment.
			var dashboardActivity = (DashboardActivity)this.Activity;
			dashboardActivity?.HideTabBar();
		}
		public override void OnStop()
		{
			// Restores the tab bar hidden in OnResume, then notifies the blue-dot listener before
			// the base stop runs.
			var dashboardActivity = (DashboardActivity)this.Activity;
			if (dashboardActivity != null)
			{
				dashboardActivity.ShowTabBar();
			}
			updateMsgBlueListener?.UpdateBlueDot();
			base.OnStop();
		}
	}
}
