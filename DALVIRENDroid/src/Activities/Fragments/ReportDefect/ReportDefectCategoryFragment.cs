/*
 * Shows the report-defect service categories from a ReportDefectViewModel shared by the root
 * screen, in a vertical RecyclerView. Tapping a category opens ReportDefectCategoryDetailFragment
 * over the root layout and passes this fragment along. The detail screen can then call
 * UpdateReportDefectStatus, which forwards to the root listener so the root screen switches to the
 * status tab. When the view model's language bundle changes, the whole list is rebuilt so the
 * adapter gets the new language.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using Java.Lang;
using static Android.Support.V7.Widget.RecyclerView;
using Android.Support.V4.App;
namespace DALVIREN.Droid.Activities.Fragments.ReportDefect
{
    public class ReportDefectCategoryFragment : DalvirenBaseFragment, IUpdateReportDefect
    {
        RecyclerView.LayoutManager layoutManager;
        private RecyclerView CategoryrecyclerView;
        ReportDefectViewModel reportDefectViewModel;
        /// <summary>
        /// The root screen; UpdateReportDefectStatus forwards to its MoveToStatusList.
        /// </summary>
        IUpdateReportDefectRoot listener;
        /// <summary>
        /// The parameterless constructor leaves the view model and listener as null. OnCreateView
        /// then skips the subscription to the view model's event.
        /// </summary>
        public ReportDefectCategoryFragment() : base()
        {
        }

        public ReportDefectCategoryFragment(ReportDefectViewModel reportDefectViewModel1,
            IUpdateReportDefectRoot listener1) : base()
        {
            reportDefectViewModel = reportDefectViewModel1;
            listener = listener1;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.fragment_report_defect_services, null);
            InitializeViews(view);
            InitializeData();
            // The subscription is made every time the view is created and removed again in
            // OnDestroyView.
            if (reportDefectViewModel != null)
            {
                reportDefectViewModel.LanguageBundleChanged += OnLanguageBundleChanged;
            }
            return view;
        }

        public override void OnDestroyView()
        {
            if (reportDefectViewModel != null)
            {
                reportDefectViewModel.LanguageBundleChanged -= OnLanguageBundleChanged;
            }
            base.OnDestroyView();
        }

        void OnLanguageBundleChanged(LangReportDefect c)
        {
            SetCopyRightLanguage();
        }

        /// <summary>
        /// Builds a new layout manager and adapter on every call, so a later call fully replaces
        /// the list with the view model's current services and language.
        /// </summary>
        private void InitializeData()
        {
            layoutManager = new LinearLayoutManager(Activity);
            CategoryrecyclerView.SetLayoutManager(layoutManager);
            if (reportDefectViewModel != null)
            {
                // The adapter gets the view model, the service list and the language bundle, so
                // the rows can show localized text.
                ReportDefectListAdapter reportDefectListAdapter = new ReportDefectListAdapter(reportDefectViewModel, Activity, reportDefectViewModel.DefectServices, reportDefectViewModel.Language);
                CategoryrecyclerView.SetAdapter(reportDefectListAdapter);
                reportDefectListAdapter.ItemClick += DefectListAdapter_ItemClick;
            }
        }

        private void DefectListAdapter_ItemClick(object sender, int e)
        {
            // The tapped position indexes DefectServices directly, matching the list the adapter
            // was built from.
            ReportDefectService reportDefectService = reportDefectViewModel.DefectServices[e];
            Android.Util.Log.Info("reportDefectService ", "Item Click ==  " + reportDefectService);
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            // Passes this fragment as the IUpdateReportDefect callback, so the detail screen can
            // reach UpdateReportDefectStatus.
            ReportDefectCategoryDetailFragment destFragment = new ReportDefectCategoryDetailFragment(reportDefectViewModel, reportDefectService, this);
            // Added on top with a back-stack entry, so Back returns to this category list.
            transaction.Add(Resource.Id.root_layout, destFragment);
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.CommitAllowingStateLoss();
        }

        public override void SetCopyRightLanguage()
        {
            // A language change is handled by rebuilding the whole list rather than relabelling
            // the rows.
            InitializeData();
        }

        private void InitializeViews(View view)
        {
            CategoryrecyclerView = view.FindViewById<RecyclerView>(Resource.Id.recyclerview);
        }

        public void UpdateReportDefectStatus()
        {
            // Forwards to the root screen, which moves the pager to the status tab.
            listener.MoveToStatusList();
        }
    }
}
