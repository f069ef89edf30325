/*
 * Shows the second tab: the member's service requests from the shared RequestServiceViewModel,
 * with pull-to-refresh, a styled empty message and a tap that opens a detail fragment.
 * CallApiToInitializeData fetches MemberServiceRequests, then either binds a new
 * RequestServiceStatusAdapter or shows the empty layout; a failed fetch also shows the empty
 * layout. UpdateListAfterAddingData and MoveToStatusScreenAndUpdateData redraw from the list
 * already held in the view model, without fetching. The second also shows a confirmation dialog.
 * The first runs on language change, and the root fragment calls the second after a request is
 * placed.
 */
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using System;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;

namespace DALVIREN.Droid.Activities.Fragments.RequestService
{
    public class RequestServiceStausListFragment : DalvirenBaseFragment
    {
        RecyclerView.LayoutManager layoutManager;
        RecyclerView recyclerView;
        /// <summary>
        /// RecyclerViewLayout and NodataLayout are toggled as a pair, so exactly one of them is
        /// visible.
        /// </summary>
        LinearLayout RecyclerViewLayout;
        RequestServiceViewModel serviceViewModel;
        SwipeRefreshLayout swipeRefresh;
        LinearLayout NodataLayout;
        DalvirenCustomTextView NodataTextView;
        LangRequestService langRequestService;
        /// <summary>
        /// Holds the confirmation dialog while it is in use; it is reset to null when its button is
        /// pressed.
        /// </summary>
        DalvirenSuccessDialog successDialog;

        public RequestServiceStausListFragment(RequestServiceViewModel requestServiceViewModel)
        {
            this.serviceViewModel = requestServiceViewModel;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.request_service_status_fragment, null);
            // On a language change the view model updates its request notes, and the list is
            // redrawn without a network call.
            serviceViewModel.LanguageBundleChanged += (c) =>
            {
                SetCopyRightLanguage();
            };
            AdobeAnalytics.GetInstance().TrackScreen(53);

            InitializeViews(view);
            InitializeData();
            // Fetches on every view creation, so a rebuilt tab reloads the requests.
            CallApiToInitializeData();
            return view;

        }
        void InitializeViews(View view)
        {
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.request_service_list);
            swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefresh);
            layoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);
            RecyclerViewLayout = view.FindViewById<LinearLayout>(Resource.Id.RecyclerLinearLayout);
            NodataLayout = view.FindViewById<LinearLayout>(Resource.Id.NoDataLayout);
            NodataTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.NoDataTextView);
            recyclerView.AddOnScrollListener(new CustomRecyclerScrollListener(swipeRefresh));
            // A pull runs the same fetch as the initial load, which clears Refreshing when it
            // completes.
            swipeRefresh.Refresh += (s, e) =>
            {
                CallApiToInitializeData();
            };
        }
        void UpdateListAfterAddingData()
        {
            try
            {
                // Null and empty lists both go to the empty-state branch.
                if (serviceViewModel.MemberServiceRequests != null && serviceViewModel.MemberServiceRequests.Count > 0)
                {
                    // The null checks let this run before the views exist. recyclerView itself is
                    // not checked, and any exception goes to the logger below.
                    if (RecyclerViewLayout != null)
                    {
                        RecyclerViewLayout.Visibility = ViewStates.Visible;
                    }
                    if (NodataLayout != null)
                    {
                        NodataLayout.Visibility = ViewStates.Gone;
                    }

                    // Each redraw builds a new adapter and wires ItemClick to it.
                    var adapter = new RequestServiceStatusAdapter(this.serviceViewModel, this.Activity, serviceViewModel.MemberServiceRequests, this.serviceViewModel.Language);
                    recyclerView.SetAdapter(adapter);
                    adapter.ItemClick += Adapter_ItemClick;
                }
                else
                {
                    if (RecyclerViewLayout != null)
                    {
                        RecyclerViewLayout.Visibility = ViewStates.Gone;
                    }
                    if (NodataLayout != null)
                    {
                        NodataLayout.Visibility = ViewStates.Visible;
                        SetNodataTextView();
                    }
                }
            }
            catch (Exception e)
            {
                DALVIREN.Core.Helpers.DALVIRENLoger.Write(e.StackTrace);

            }
        }

        /// <summary>
        /// Called by the root fragment after it selects this tab. It shows the confirmation first,
        /// then redraws from the current list without fetching.
        /// </summary>
        public void MoveToStatusScreenAndUpdateData()
        {
            try
            {
                ShowSuccessDialog();
                if (serviceViewModel.MemberServiceRequests != null && serviceViewModel.MemberServiceRequests.Count > 0)
                {
                    if (RecyclerViewLayout != null)
                    {
                        RecyclerViewLayout.Visibility = ViewStates.Visible;
                    }
                    if (NodataLayout != null)
                    {
                        NodataLayout.Visibility = ViewStates.Gone;
                    }

                    var adapter = new RequestServiceStatusAdapter(this.serviceViewModel, this.Activity, serviceViewModel.MemberServiceRequests, this.serviceViewModel.Language);
                    recyclerView.SetAdapter(adapter);
                    adapter.ItemClick += Adapter_ItemClick;
                }
                else
                {
                    if (RecyclerViewLayout != null)
                    {
                        RecyclerViewLayout.Visibility = ViewStates.Gone;
                    }
                    if (NodataLayout != null)
                    {
                        NodataLayout.Visibility = ViewStates.Visible;
                        SetNodataTextView();
                    }
                }
            }
            catch (Exception e)
            {
                DALVIREN.Core.Helpers.DALVIRENLoger.Write(e.StackTrace);

            }
        }

        /// <summary>
        /// async void: the progress indicator is stopped and the refresh spinner cleared whatever
        /// the outcome. After that the result picks the list or the empty state.
        /// </summary>
        private async void CallApiToInitializeData()
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
            });

            bool isSucess = await serviceViewModel.GetMemberServiceRequests();

            Activity.RunOnUiThread(() =>
            {

                DalvirenProgressIndicator.Instance.StopLoader();

            });

            // Clears the pull-to-refresh spinner after both a pull and the initial load.
            swipeRefresh.Refreshing = false;
            if (isSucess)
            {
                if (serviceViewModel.MemberServiceRequests != null && serviceViewModel.MemberServiceRequests.Count > 0)
                {
                    RecyclerViewLayout.Visibility = ViewStates.Visible;
                    NodataLayout.Visibility = ViewStates.Gone;
                    var adapter = new RequestServiceStatusAdapter(this.serviceViewModel, this.Activity, serviceViewModel.MemberServiceRequests, this.serviceViewModel.Language);
                    recyclerView.SetAdapter(adapter);
                    adapter.ItemClick += Adapter_ItemClick;
                }
                else
                {
                    RecyclerViewLayout.Visibility = ViewStates.Gone;
                    NodataLayout.Visibility = ViewStates.Visible;
                    SetNodataTextView();
                }

            }
            else
            {
                // To the user, a failed fetch looks the same as an empty result.
                RecyclerViewLayout.Visibility = ViewStates.Gone;
                NodataLayout.Visibility = ViewStates.Visible;
                SetNodataTextView();
            }
        }

        private void Adapter_ItemClick(object sender, int e)
        {
            // e is the adapter position in MemberServiceRequests. Each adapter is built from this
            // list, so positions match as long as the list is not changed without rebuilding the
            // adapter.
            MemberServiceRequest memberServiceRequest = serviceViewModel.MemberServiceRequests[e];


            var fragmentTransaction = this.Activity.SupportFragmentManager.BeginTransaction();
            RequestServiceStatusDetailFragment fragment = new RequestServiceStatusDetailFragment(serviceViewModel, memberServiceRequest, this.serviceViewModel.Language);
            // Added over the activity container with a back-stack entry, so Back returns to the
            // tabs.
            fragmentTransaction.Add(Resource.Id.container, fragment);
            fragmentTransaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen);
            fragmentTransaction.AddToBackStack(null);
            fragmentTransaction.CommitAllowingStateLoss();
        }

        void InitializeData()
        {

        }

        public override void SetCopyRightLanguage()
        {
            // Lets the view model refresh language-dependent request text before the list is
            // redrawn.
            this.serviceViewModel.UpdateRequestNotes();
            UpdateListAfterAddingData();
        }

        void SetNodataTextView()
        {
            string[] lines = serviceViewModel.Language.Request_service_status_empty_no_request_available.Split("\n");

            SpannableStringBuilder spannableStringBuilder = new SpannableStringBuilder();

            for (int i = 0; i < lines.Length; i++)
            {
                SpannableString spannableString = new SpannableString(lines[i]);
                if (i == 0)
                {
                    spannableString.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, spannableString.Length(), SpanTypes.ExclusiveExclusive);
                }
                else if (i == 1)
                {
                    spannableString.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Normal), 0, spannableString.Length(), SpanTypes.ExclusiveExclusive);
                }

                spannableStringBuilder.Append(spannableString);
                spannableStringBuilder.Append("\n");
            }

            // BufferType.Spannable keeps the style spans on the displayed text.
            NodataTextView.SetText(spannableStringBuilder, TextView.BufferType.Spannable);


        }
        void ShowSuccessDialog()
        {
            // A dialog is built only when none exists or the existing one is not showing, so
            // repeated calls while it is open do not stack dialogs. A null popup makes the
            // comparison false, so the old dialog is kept.
            if (successDialog == null || successDialog.GetPopupDialog()?.IsShowing == false)
            {
                this.langRequestService = this.serviceViewModel.Language;
                // BtnSuccessOkClick is passed for both handler parameters.
                successDialog = new DalvirenSuccessDialog(Activity, this.langRequestService.Request_service_laundry_pickup_request_received, langRequestService.Request_service_laundry_pickup_can_view_in_status_tab, this.BtnSuccessOkClick, this.BtnSuccessOkClick);
                // Dialog width is 80% of the screen width, truncated to an int, and the height
                // wraps the content. For example, 1080 px gives 864 px.
                var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80);
                successDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
                successDialog.ShowDialog();
            }
        }
        void BtnSuccessOkClick(object sender, EventArgs e)
        {
            if (successDialog != null)
            {
                successDialog.HideDialog();
                // Clearing the field lets the next ShowSuccessDialog call build a fresh dialog.
                successDialog = null;
            }
        }
    }
}
