/*
 * Shows the member's points history in a RecyclerView, filtered by a spinner and loaded from the
 * REST service in pages of ten. Choosing a filter clears pointsList and runs
 * InitializeAccountActivityData, which shows a blocking dialog and lets CallAccountActivityData
 * fetch the first page and rebuild the adapter through UpdateAdapter. Scrolling near the end
 * raises LoadMoreEvent, which, guarded by IsLazyLoadingStarted, calls
 * GetPullToRefreshAccountActivityData to append the next range to both pointsList and the adapter.
 * GetFilterTextValue turns the spinner position into the filter string sent with every request,
 * and tapping a tappable row opens a detail fragment.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.LocalStorage;
using Newtonsoft.Json;
using Android.Support.V7.App;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Core.Models.CopyWrite;
using Fragment = Android.Support.V4.App.Fragment;
using FragmentTransaction = Android.Support.V4.App.FragmentTransaction;
using AlertDialog = Android.Support.V7.App.AlertDialog;

namespace DALVIREN.Droid.Activities.Fragments
{
    public class AccountActivityFragment : Fragment
    {
        RecyclerView ActivityRecyclerView;
        Spinner FilterSpinner;
        DalvirenCustomTextView Note_text, Title_textView;
        LinearLayoutManager mLayoutManager;
        AccountActivityRecycleAdapter mAdapter;
        LocalStorageUtility localStorage;
        ImageView BackButton;
        /// <summary>
        /// Loaded entries. The list is null after a filter change and until a first page with
        /// entries arrives, and its Count sets the start index of the next page.
        /// </summary>
        List<PointsHistory> pointsList;
        private LangAccountActivity langAccountActivity;
        private ProgressBar lazyLoader;
        /// <summary>
        /// Set while a page request is in flight so that repeated LoadMoreEvent calls start only
        /// one request; both request methods clear it when they finish.
        /// </summary>
        bool IsLazyLoadingStarted;
        /// <summary>
        /// Supplied by the constructor and asked to update the status bar when this fragment
        /// detaches, because ChangeStatusBarColor recoloured the bar orange.
        /// </summary>
        IUpdateAccountFragment updateListener;

        /// <summary>
        /// A non-cancelable dialog with a transparent background, built in InitializeViews. It is
        /// shown for a first-page load and dismissed when that load ends.
        /// </summary>
        AlertDialog progressDialog;
        public AccountActivityFragment(IUpdateAccountFragment listener)
        {
            updateListener = listener;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override void OnDetach()
        {
            if (updateListener != null)
            {
                updateListener.UpdateStatusBarBackground();
            }
            base.OnDetach();
        }

        /// <summary>
        /// The steps run in this order for a reason. Language data comes first because
        /// InitializeData reads its strings for the spinner. InitializeData runs before
        /// AddRecyclerScrollListeners because the scroll listener is built from mLayoutManager,
        /// which InitializeData creates.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.fragment_account_activity, null);
            langAccountActivity = (LangAccountActivity)DALVIRENApplication.Current.LanguageHelper.getLanguageData(new LangAccountActivity());
            AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.AccountActivity);
            ChangeStatusBarColor();
            InitializeViews(view);
            InitializeData();
            AddRecyclerScrollListeners();
            SetCopyRightLanguage();
            return view;
        }
        private void ChangeStatusBarColor()
        {
            // SetStatusBarColor and the system bar flags exist only from Lollipop on, so older
            // devices keep their status bar unchanged.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
                Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
                Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.orange_btn_color)));
                // This assignment replaces the LayoutFullscreen value set above rather than
                // combining with it, leaving LightStatusBar, which asks for dark icons over the
                // orange bar.
                Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
            }
        }

        void InitializeViews(View view)
        {
            ActivityRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.activityRecyclerView);
            FilterSpinner = view.FindViewById<Spinner>(Resource.Id.filterSpinner);
            Note_text = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Note_text);
            Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Title_textView);
            BackButton = view.FindViewById<ImageView>(Resource.Id.activityBack);
            lazyLoader = view.FindViewById<ProgressBar>(Resource.Id.progressBar);
            AlertDialog.Builder dialogBuilder = new AlertDialog.Builder(Activity);
            // Because the dialog is non-cancelable, Back or an outside touch cannot close it
            // during a first-page load; CallAccountActivityData dismisses it instead.
            dialogBuilder.SetCancelable(false);
            dialogBuilder.SetView(Resource.Layout.progress_dialog);
            progressDialog = dialogBuilder.Create();
            progressDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));
        }
        private void AddRecyclerScrollListeners()
        {
            //Handling the scroll event
            XamarinRecyclerViewOnScrollListener scrollListener = new XamarinRecyclerViewOnScrollListener(mLayoutManager);
            // The flag makes overlapping scroll events request only one page;
            // GetPullToRefreshAccountActivityData clears it at its end.
            scrollListener.LoadMoreEvent += (object sender, EventArgs e) =>
            {
                if (!IsLazyLoadingStarted)
                {
                    IsLazyLoadingStarted = true;
                    lazyLoader.Visibility = ViewStates.Visible;
                    GetPullToRefreshAccountActivityData();
                    lazyLoader.Visibility = ViewStates.Gone;
                }
            };
            ActivityRecyclerView.AddOnScrollListener(scrollListener);
        }

        void InitializeData()
        {

            localStorage = LocalStorageUtility.GetInstance();
            mLayoutManager = new LinearLayoutManager(Activity);

            this.ActivityRecyclerView.SetLayoutManager(mLayoutManager);
            var dividerItemDecoration = new DividerItemDecoration(this.ActivityRecyclerView.Context, DividerItemDecoration.Vertical);
            dividerItemDecoration.SetDrawable(this.ActivityRecyclerView.Context.GetDrawable(Resource.Mipmap.about_show_btn_et_tel_n));
            this.ActivityRecyclerView.AddItemDecoration(dividerItemDecoration);

            // On a fresh instance pointsList is null, so no adapter is set here and UpdateAdapter
            // installs one later; this branch only reuses entries the instance already holds.
            if (pointsList != null)
            {
                if (pointsList?.Count > 0)
                {
                    mAdapter = new AccountActivityRecycleAdapter(pointsList);
                    mAdapter.ItemClick += AccountAdapterClicked;
                    this.ActivityRecyclerView.SetAdapter(mAdapter);
                }
            }

            // The order of these entries must match GetFilterTextValue: position 0 is view-all
            // ("both"), 1 is earned and 2 is redeemed.
            String[] statusSpinnerArray = new String[] {
                langAccountActivity.Account_activity_ui_controls_text_picker_view_all,
                langAccountActivity.Account_activity_view_points_earned,
                langAccountActivity.Account_activity_ui_controls_text_picker_redeemed };
            // Android's Spinner reports its initial selection once laid out, so this handler also
            // starts the first load, using the view-all filter.
            FilterSpinner.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(spinner_ItemSelected);
            ArrayAdapter<String> adapter = new ArrayAdapter<string>(Activity, Resource.Layout.spinner_text_item, statusSpinnerArray);
            adapter.SetDropDownViewResource(Android.Resource.Layout.SimpleDropDownItem1Line);
            FilterSpinner.Adapter = adapter;

            BackButton.Clickable = true;
            BackButton.Click += (object sender, EventArgs e) =>
            {
                Activity.OnBackPressed();
            };

            lazyLoader.Visibility = ViewStates.Gone;
        }

        private void SetCopyRightLanguage()
        {
            Title_textView.Text = langAccountActivity.Account_activity_no_expiring_points_title;
            Note_text.Text = langAccountActivity.Account_activity_no_expiring_points_;
        }
        /// <summary>
        /// Shows the dialog on the UI thread, then starts the request. CallAccountActivityData is
        /// async void, so this method returns at its first await while the dialog stays up.
        /// </summary>
        private void InitializeAccountActivityData()
        {

            Activity.RunOnUiThread(() =>
            {
                ShowProgressDialog();
            });
            CallAccountActivityData();
        }

        private async void GetPullToRefreshAccountActivityData()
        {

            // Fewer than ten held entries is taken to mean the last page has already been
            // received, so no request is made. A null list passes this check and fetches from the
            // start.
            if (pointsList != null && pointsList.Count < 10)
            {
                return;
            }

            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            int MinIndex = 0;

            var user_data = localStorage.GetUserInfo();
            if (pointsList != null && pointsList.Count > 0)
            {
                // Paging works by range: with 10 entries held, MinIndex is 10+1 = 11 and MaxIndex
                // is 11+10 = 21.
                MinIndex = (pointsList.Count) + 1;
            }
            int MaxIndex = MinIndex + 10;
            try
            {
                var response = await DALVIRENApplication.Current.RestService.GetAccountActivityData(
                    user_data.token, user_data.profile.memberId, MinIndex.ToString(), MaxIndex.ToString(), GetFilterTextValue());
                if (response.IsSuccess)
                {
                    var result = JsonConvert.DeserializeObject<AccountActivityOutput>(response.ResponseMessage);

                    // An empty or failed response leaves both the list and the adapter unchanged.
                    if (result != null && result.pointsHistory != null && result.pointsHistory.Count > 0)
                    {
                        if (pointsList == null)
                        {
                            pointsList = new List<PointsHistory>();
                        }
                        // The new entries go into pointsList, whose Count sets the next MinIndex,
                        // and into the adapter's own list through UpdateList, which is what the
                        // view displays.
                        pointsList.AddRange(result.pointsHistory);
                        mAdapter.UpdateList(result.pointsHistory);
                        mAdapter.NotifyDataSetChanged();
                    }
                }
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace);
            }
            // Reached after success, after an empty result or after a caught exception, so the
            // indicator always stops and the next LoadMoreEvent can start a request.
            DalvirenProgressIndicator.Instance.StopLoader();
            IsLazyLoadingStarted = false;
        }

        private async void CallAccountActivityData()
        {
            try
            {
                localStorage = LocalStorageUtility.GetInstance();
                var user_data = localStorage.GetUserInfo();
                // Always requests the first range, 1 to 10, with the current filter; when reached
                // from spinner_ItemSelected, pointsList has already been cleared.
                var response = await DALVIRENApplication.Current.RestService.GetAccountActivityData(
                    user_data.token, user_data.profile.memberId, "1", "10", GetFilterTextValue());
                if (response.IsSuccess)
                {
                    var result = JsonConvert.DeserializeObject<AccountActivityOutput>(response.ResponseMessage);

                    if (result != null)
                    {
                        if (result.pointsHistory != null && result.pointsHistory.Count > 0)
                        {
                            // A fresh list replaces any held entries, so a filter change does not
                            // mix old and new results; when there are no entries, pointsList is
                            // left as it was.
                            pointsList = new List<PointsHistory>();
                            pointsList.AddRange(result.pointsHistory);

                        }
                        UpdateAdapter();
                    }
                }
            }
            catch (Exception ex)
            {
                DALVIRENLoger.WriteLine(ex.StackTrace);
            }
            // Runs after the catch, so a failed request also dismisses the dialog and clears the
            // flag instead of leaving the screen blocked.
            Activity.RunOnUiThread(() =>
            {
                if (progressDialog.IsShowing)
                {
                    progressDialog.Hide();
                    progressDialog.Dismiss();
                }
            });
            IsLazyLoadingStarted = false;
        }

        /// <summary>
        /// Installs a new adapter on every call, built over pointsList when it has entries and over
        /// an empty list otherwise, so a filter with no results clears the rows shown before.
        /// </summary>
        private void UpdateAdapter()
        {
            if (pointsList != null && pointsList.Count > 0)
            {
                mAdapter = new AccountActivityRecycleAdapter(pointsList);
                mAdapter.ItemClick += AccountAdapterClicked;
                this.ActivityRecyclerView.SetAdapter(mAdapter);
                mAdapter.NotifyDataSetChanged();
            }
            else
            {
                mAdapter = new AccountActivityRecycleAdapter(new List<PointsHistory>());
                mAdapter.ItemClick += AccountAdapterClicked;
                this.ActivityRecyclerView.SetAdapter(mAdapter);
                mAdapter.NotifyDataSetChanged();
            }
        }
        /// <summary>
        /// The ElapsedRealtime of the last accepted tap; the starting value of 0 lets the first tap
        /// through.
        /// </summary>
        long mLastClickTime = 0;
        private void AccountAdapterClicked(object sender, int e)
        {
            // Taps within one second of the last accepted tap are ignored. With the last tap at
            // 5000 ms, a tap at 5600 ms gives 600 < 1000 and returns, while a tap at 6100 ms is
            // accepted.
            if ((SystemClock.ElapsedRealtime() - mLastClickTime) < 1000)
            {
                return;
            }
            mLastClickTime = SystemClock.ElapsedRealtime();

            // e is the row position reported by the adapter and is used to index the adapter's own
            // activityList.
            var selectedItem = mAdapter.activityList[e];
            if (selectedItem.IsTappable)
            {
                FragmentTransaction ft = Activity.SupportFragmentManager.BeginTransaction();
                // Add rather than Replace keeps this list beneath the detail view, and the
                // back-stack entry lets Back remove the detail and return here.
                ft.Add(Resource.Id.dashboardContainer, new AccountActivityDetailFragment(selectedItem));
                ft.SetTransition(FragmentTransaction.TransitFragmentOpen);
                ft.AddToBackStack(null);
                ft.Commit();
            }
        }

        void ShowProgressDialog()
        {
            if (!progressDialog.IsShowing)
            {
                progressDialog.Show();
            }
        }
        /// <summary>
        /// Maps the spinner position to the filter string sent to the service; any position other
        /// than 1 or 2, including 0, gives "both".
        /// </summary>
        string GetFilterTextValue()
        {
            if (FilterSpinner.SelectedItemPosition == 1)
            {
                return "earned";
            }
            else if (FilterSpinner.SelectedItemPosition == 2)
            {
                return "redeemed";
            }
            return "both";
        }
        void spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            Spinner spinner = (Spinner)sender;
            spinner.SetSelection(e.Position);
            string toast = spinner.SelectedItem.ToString();
            // Clearing the list makes the next load start over, and it lets the under-ten check in
            // GetPullToRefreshAccountActivityData pass until the first page arrives.
            pointsList = null;
            CallUpdateFilers();
        }

        private void CallUpdateFilers()
        {
            InitializeAccountActivityData();
        }

    }
}
