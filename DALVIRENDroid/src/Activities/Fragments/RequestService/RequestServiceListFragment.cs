/*
 * Shows the first tab of the request-service screen: the room service categories from a shared
 * RequestServiceViewModel, where a tap opens a detail fragment. The root fragment passes in the
 * view model, the current reservation and itself as IUpdateRequestServiceRoot. RoomServices must
 * already be loaded when OnCreateView builds the adapter. A tapped category opens
 * SubCategoryRequestServiceFragment or NoSubCategoryRequestServiceFragment over the activity
 * container. Those fragments call back through UpdateRequestServiceStatus so the root can switch
 * to the status tab.
 */
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Droid.Adapters;

namespace DALVIREN.Droid.Activities.Fragments.RequestService
{
    public class RequestServiceListFragment : DalvirenBaseFragment, IUpdateRequestService
    {
        RecyclerView.LayoutManager layoutManager;
        RecyclerView recyclerView;
        RequestServiceViewModel serviceViewModel;
        RequestServiceListAdapter adapter;
        private CurrentReservation SelectedCurrentReservation;
        IUpdateRequestServiceRoot UpdateServiceRootListener;
        /// <summary>
        /// All three values come from the root fragment, and the status tab uses the same view
        /// model instance.
        /// </summary>
        public RequestServiceListFragment(RequestServiceViewModel requestServiceViewModel, CurrentReservation currentReservation, IUpdateRequestServiceRoot updateRequestServiceRoot)
        {
            this.serviceViewModel = requestServiceViewModel;
            this.SelectedCurrentReservation = currentReservation;
            this.UpdateServiceRootListener = updateRequestServiceRoot;

        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.request_service_list_fragment, null);
            // Each language change rebuilds the adapter so item texts pick up the new bundle. The
            // handler is added again on every OnCreateView call.
            serviceViewModel.LanguageBundleChanged += (c) =>
            {
                SetCopyRightLanguage();
            };
            InitializeViews(view);
            InitializeData();
            AdobeAnalytics.GetInstance().TrackScreen(52);

            return view;

        }

        void InitializeViews(View view)
        {
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.request_service_list);

        }

        /// <summary>
        /// e is the adapter position and is used directly as an index into RoomServices, so the
        /// adapter must be built from that same list.
        /// </summary>
        void ServiceRequest_Adapter_ItemClick(object sender, int e)
        {
            ServiceRequest selectedServiceRoom = this.serviceViewModel.RoomServices[e];
            Log.Info("serviceViewModel ", "Item Click ==  " + selectedServiceRoom);

            // The view model builds the platform request here, and it is passed to whichever
            // detail fragment opens.
            PlatformRequestInput platformRequest = serviceViewModel.HandleServiceCategoryClick(selectedServiceRoom);
            // HaveSubCategories picks which of the two detail fragments opens. Both receive this
            // fragment as the callback for status updates.
            if (selectedServiceRoom.HaveSubCategories)
            {

                var fragmentTransaction = this.Activity.SupportFragmentManager.BeginTransaction();
                SubCategoryRequestServiceFragment fragment = new SubCategoryRequestServiceFragment(selectedServiceRoom, serviceViewModel, platformRequest, SelectedCurrentReservation, this);
                // Add rather than Replace keeps the tabbed screen beneath, and AddToBackStack lets
                // Back remove the detail fragment again. CommitAllowingStateLoss lets the commit
                // go through even after the activity has saved its state.
                fragmentTransaction.Add(Resource.Id.container, fragment);
                fragmentTransaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
                fragmentTransaction.AddToBackStack(null);
                fragmentTransaction.CommitAllowingStateLoss();
            }
            else
            {

                var fragmentTransaction = this.Activity.SupportFragmentManager.BeginTransaction();
                NoSubCategoryRequestServiceFragment fragment = new NoSubCategoryRequestServiceFragment(selectedServiceRoom, serviceViewModel, platformRequest, SelectedCurrentReservation, this);
                fragmentTransaction.Add(Resource.Id.container, fragment);
                fragmentTransaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
                fragmentTransaction.AddToBackStack(null);
                fragmentTransaction.CommitAllowingStateLoss();
            }

        }

        /// <summary>
        /// Builds a fresh adapter over RoomServices at view creation and again on every language
        /// change, and wires ItemClick to it each time.
        /// </summary>
        void InitializeData()
        {
            layoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);
            adapter = new RequestServiceListAdapter(this.serviceViewModel, Activity, this.serviceViewModel.RoomServices, this.serviceViewModel.Language);
            recyclerView.SetAdapter(adapter);
            adapter.ItemClick += ServiceRequest_Adapter_ItemClick;
        }

        public override void SetCopyRightLanguage()
        {
            InitializeData();

        }

        /// <summary>
        /// Called by the detail fragments; forwards to the root, which moves the pager to the
        /// status tab.
        /// </summary>
        public void UpdateRequestServiceStatus()
        {
            UpdateServiceRootListener.MoveToStatusList();
        }

    }
}
