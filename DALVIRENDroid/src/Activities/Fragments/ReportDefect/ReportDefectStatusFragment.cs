/*
 * Shows the member's reported defect requests as a list, or a no-data message when there are none.
 * OnCreateView inflates the layout, subscribes to language changes, passes 53 to TrackScreen,
 * wires the views and then fetches requests through the shared ReportDefectViewModel. Every redraw
 * builds a new ReportDefectStatusAdapter over MemberReportedDefects, or hides the list and shows
 * the styled empty text. Pull-to-refresh runs the fetch again, and tapping a row opens
 * ReportDefectStatusDetailFragment on the back stack. The public MoveToStatusScreenAndUpdateData
 * shows a "received" dialog and redraws from data already loaded, without fetching.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.Base;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;

namespace DALVIREN.Droid.Activities.Fragments.ReportDefect
{
    public class ReportDefectStatusFragment : DalvirenBaseFragment
    {
        RecyclerView.LayoutManager layoutManager;
        RecyclerView recyclerView;
        LinearLayout RecyclerViewLayout;
        /// <summary>
        /// Shared view model. Its MemberReportedDefects list backs the adapter, and the positions
        /// reported by item clicks index into it.
        /// </summary>
        ReportDefectViewModel DefectViewModel;
        SwipeRefreshLayout swipeRefresh;
        LinearLayout NodataLayout;
        DalvirenCustomTextView NodataTextView;
        LangReportDefect langReeportdefect;
        /// <summary>
        /// Kept in a field so the OK handler can hide the same dialog instance.
        /// </summary>
        DalvirenSuccessDialog successDialog;

        public ReportDefectStatusFragment(ReportDefectViewModel reportdefectViewModel)
        {
            this.DefectViewModel = reportdefectViewModel;
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.ReportDefectStatusFragmentLayout, null);
            // The handler is added on every OnCreateView and removed again in OnDestroyView.
            DefectViewModel.LanguageBundleChanged += OnLanguageBundleChanged;
            AdobeAnalytics.GetInstance().TrackScreen(53);
            this.InitializeViews(view);
            InitializeData();
            CallApiToInitializeData();
            return view;
        }

        public override void OnDestroyView()
        {
            // Removes the language handler added in OnCreateView, so a destroyed view is not
            // redrawn.
            DefectViewModel.LanguageBundleChanged -= OnLanguageBundleChanged;
            base.OnDestroyView();
        }

        void OnLanguageBundleChanged(LangReportDefect langModel)
        {
            this.SetCopyRightLanguage();
        }

        private void InitializeViews(View view)
        {
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.rv_ReportStatus_ReportDefect);
            swipeRefresh = view.FindViewById<SwipeRefreshLayout>(Resource.Id.swipeRefresh);
            layoutManager = new Android.Support.V7.Widget.LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);
            RecyclerViewLayout = view.FindViewById<LinearLayout>(Resource.Id.RV_layout_ReportDefect);
            NodataLayout = view.FindViewById<LinearLayout>(Resource.Id.NoDataLayout_ReportDefect);
            NodataTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Nodata_View_ReportDefect);
            recyclerView.AddOnScrollListener(new CustomRecyclerScrollListener(swipeRefresh));
            // A pull reruns the full fetch. The spinner is cleared in CallApiToInitializeData once
            // the response arrives.
            swipeRefresh.Refresh += (a, c) =>
            {
                CallApiToInitializeData();
            };
        }

        /// <summary>
        /// Redraws from whatever MemberReportedDefects holds now, without a network call. The null
        /// checks on the layouts let it run before the views exist, and exceptions are only logged
        /// by stack trace.
        /// </summary>
        private void UpdateListAfterAddingData()
        {
            try
            {
                if (DefectViewModel.MemberReportedDefects != null && DefectViewModel.MemberReportedDefects.Count > 0)
                {
                    if (RecyclerViewLayout != null)
                    {
                        RecyclerViewLayout.Visibility = ViewStates.Visible;
                    }
                    if (NodataLayout != null)
                    {
                        NodataLayout.Visibility = ViewStates.Gone;
                    }
                    // A new adapter is created for each redraw, and ItemClick is subscribed on
                    // that new instance.
                    var adapter = new ReportDefectStatusAdapter(DefectViewModel, Activity, DefectViewModel.MemberReportedDefects, DefectViewModel.Language);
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
            catch (Exception ex)
            {
                DALVIRENLoger.Write(ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows the success dialog first, then does the same list or no-data redraw as
        /// UpdateListAfterAddingData from current data.
        /// </summary>
        public void MoveToStatusScreenAndUpdateData()
        {
            try
            {
                ShowSuccessDialog();
                if (DefectViewModel.MemberReportedDefects != null && DefectViewModel.MemberReportedDefects.Count > 0)
                {
                    if (RecyclerViewLayout != null)
                    {
                        RecyclerViewLayout.Visibility = ViewStates.Visible;
                    }
                    if (NodataLayout != null)
                    {
                        NodataLayout.Visibility = ViewStates.Gone;
                    }
                    var adapter = new ReportDefectStatusAdapter(DefectViewModel, Activity, DefectViewModel.MemberReportedDefects, DefectViewModel.Language);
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
            catch (Exception ex)
            {
                DALVIRENLoger.Write(ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows the loader, then awaits the fetch. If the fragment has lost its activity by the
        /// time the fetch returns, it stops the loader and returns before touching any view.
        /// </summary>
        private async void CallApiToInitializeData()
        {
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });

            var status = await DefectViewModel.GetMemberServiceRequests();
            if (Activity == null)
            {
                DalvirenProgressIndicator.Instance.StopLoader();
                return;
            }
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            // Ends the pull-to-refresh spinner whether or not this load was started by a pull.
            this.swipeRefresh.Refreshing = false;
            // A failed fetch is shown the same way as an empty list, with the no-data message.
            if (status)
            {
                if (DefectViewModel.MemberReportedDefects != null && DefectViewModel.MemberReportedDefects.Count > 0)
                {
                    RecyclerViewLayout.Visibility = ViewStates.Visible;
                    NodataLayout.Visibility = ViewStates.Gone;
                    var adapter = new ReportDefectStatusAdapter(DefectViewModel, Activity, DefectViewModel.MemberReportedDefects, DefectViewModel.Language);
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
                RecyclerViewLayout.Visibility = ViewStates.Gone;
                NodataLayout.Visibility = ViewStates.Visible;
                SetNodataTextView();
            }
        }

        /// <summary>
        /// The position e indexes MemberReportedDefects. The detail fragment is added over the
        /// container rather than replacing it, and the back stack entry lets Back return here.
        /// CommitAllowingStateLoss lets the commit go ahead even after state has been saved.
        /// </summary>
        private void Adapter_ItemClick(object sender, int e)
        {
            var defect = DefectViewModel.MemberReportedDefects[e];
            var transaction = this.Activity.SupportFragmentManager.BeginTransaction();
            var fragment = new ReportDefectStatusDetailFragment(DefectViewModel, defect, DefectViewModel.Language);
            transaction.Add(Resource.Id.frame_report_defect_content, fragment);
            transaction.SetTransition((int)FragmentTransit.FragmentOpen);
            transaction.AddToBackStack(null);
            transaction.CommitAllowingStateLoss();
        }

        private void InitializeData()
        {

        }

        /// <summary>
        /// A language change only redraws the list or the empty text, because the adapter takes the
        /// language bundle when it is built.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            UpdateListAfterAddingData();
        }


        private void SetNodataTextView()
        {
            var copytext = DefectViewModel.Language.Report_defect_status_empty_no_request_available;

            var lines = copytext.Split("\n");
            var sb = new SpannableStringBuilder();
            for (int i = 0; i < lines.Length; i++)
            {
                SpannableString lineText = new SpannableString(lines[i]);
                if (i == 0)
                {
                    lineText.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, lineText.Length(), SpanTypes.ExclusiveExclusive);
                }
                else if (i == 1)
                {
                    lineText.SetSpan(new StyleSpan(TypefaceStyle.Normal), 0, lineText.Length(), SpanTypes.ExclusiveExclusive);
                }
                sb.Append(lineText);
                sb.Append("\n");
            }
            this.NodataTextView.SetText(sb, TextView.BufferType.Spannable);
        }


        /// <summary>
        /// Both button callbacks point to the same handler, which only hides the dialog. The width
        /// is 80% of the screen, for example 864 px on a 1080 px screen.
        /// </summary>
        private void ShowSuccessDialog()
        {
            langReeportdefect = DefectViewModel.Language;
            successDialog = new DalvirenSuccessDialog(this.Activity, langReeportdefect.Report_defect_received, langReeportdefect.Report_defect_can_view_in_status_tab, BtnSuccessOkClick, BtnSuccessOkClick);
            var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
            successDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            successDialog.ShowDialog();
        }

        private void BtnSuccessOkClick(object sender, EventArgs e)
        {
            if (successDialog != null)
            {
                successDialog.HideDialog();
            }
        }
    }
}
