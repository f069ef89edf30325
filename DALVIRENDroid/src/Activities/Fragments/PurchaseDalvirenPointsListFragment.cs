/*
 * Lists the member's purchased points with their total balance, loads more pages as the list
 * scrolls, and shows a terms link only when terms exist. OnCreate builds the view model with this
 * fragment as its interaction target; OnCreateView then finds the views, sets the text and starts
 * the first load. IsLazyLoadingStarted is the shared gate: it is set before any request and
 * cleared only in DidReceiveSuccess, so scrolling cannot start a second request while one is
 * outstanding. A failure shows an error dialog whose OK button closes it and goes back.
 */
using System;
using Android.OS;
using Android.Views;
using DALVIREN.Core.ViewModels.AccountModule;
using Android.Support.V7.Widget;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Android.Widget;
using DALVIREN.Core.ViewModels.Base;
using Android.Support.V4.App;

namespace DALVIREN.Droid.Activities.Fragments
{
    public class PurchaseDalvirenPointsListFragment : Android.Support.V4.App.Fragment, IPuchasedDalvirenPointVMInteraction
    {
        PurchasedDalvirenPointViewModel purchasedDalvirenPointViewModel;
        RecyclerView PurchasePointsRecyclerview;
        LinearLayoutManager layoutManager;
        bool IsLazyLoadingStarted;
        PurchasePointsListAdapter mAdapter;
        DalvirenCustomTextView TitleTextView;
        DalvirenCustomTextView TotalBalanceValueTextView, TotalBalanceTextView,TermsConditionsTextView;
        ImageView BackButton;
        DalvirenSuccessDialog failureDialog;
        #region IPuchasedDalvirenPointVMInteraction methods
        public void DidReceiveFailure(string errorMessage)
        {
            ShowUnexpectedErrorMessages();
        }

        public void DidReceiveSuccess()
        {
            // The null-conditional chain makes this test false when the view model or its list is
            // null or empty, so any existing adapter stays in place. Otherwise a new adapter is
            // built over the whole list on every success.
            if (purchasedDalvirenPointViewModel?.LstTransactionDetails?.Count > 0)
            {
                mAdapter = new PurchasePointsListAdapter(Activity, this.purchasedDalvirenPointViewModel.LstTransactionDetails, purchasedDalvirenPointViewModel);
                PurchasePointsRecyclerview.SetAdapter(mAdapter);
            }
            DalvirenProgressIndicator.Instance.StopLoader();
            // This is the only place the loading gate reopens, so the next page can be requested
            // only after a success.
            IsLazyLoadingStarted = false;
            // The total is read again after every successful load.
            TotalBalanceValueTextView.Text = purchasedDalvirenPointViewModel.GetTotalDalvirenPoints();
            
        }

        #endregion
        public PurchaseDalvirenPointsListFragment()
        {
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Created here, before OnCreateView, because every view setup step reads its Language
            // text and the first load starts right after.
            purchasedDalvirenPointViewModel = new PurchasedDalvirenPointViewModel(this);
        }

        async void CallPurchaseListData()
        {
            // Closing the gate first keeps the scroll listener from asking for a page while the
            // first load runs.
            IsLazyLoadingStarted = true;
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            // The terms link is shown only when this returns true.
            bool IsValuePresent = await purchasedDalvirenPointViewModel?.GetTermsNConditionAsync();
            if(IsValuePresent)
            {
                TermsConditionsTextView.Visibility = ViewStates.Visible;
            }
            else
            {
                TermsConditionsTextView.Visibility = ViewStates.Gone;
            }
            TotalBalanceValueTextView.Text = purchasedDalvirenPointViewModel.GetTotalDalvirenPoints();
            // true is passed for the first load and false for scroll loads. The loader shown above
            // is stopped in DidReceiveSuccess, not here.
            await purchasedDalvirenPointViewModel.GetPurchasePointDetailAsync(true);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.purchase_point_details_screen, container, false);
            InitializeViews(view);
            InitializeData();
            CallPurchaseListData();
            return view;
        }
        void InitializeData()
        {
            TitleTextView.Text = this.purchasedDalvirenPointViewModel?.Language.Jp_point_detail_title ;
            TotalBalanceTextView.Text = this.purchasedDalvirenPointViewModel?.Language.Jp_point_detail_total_balance;
            TermsConditionsTextView.Text = this.purchasedDalvirenPointViewModel?.Language.Jp_Tnc_galrerel_tnc_title;
            // Kept hidden until CallPurchaseListData learns whether terms exist.
            TermsConditionsTextView.Visibility = ViewStates.Gone;
            TotalBalanceValueTextView.Text = purchasedDalvirenPointViewModel.GetTotalDalvirenPoints();
        }
        void ShowUnexpectedErrorMessages()
        {
            failureDialog = new DalvirenSuccessDialog(Activity, purchasedDalvirenPointViewModel.Language.Unexpected_error_popup_title, purchasedDalvirenPointViewModel.Language.Unexpected_error_popup_message, OnFailureOkClik);
            // Sets the dialog to 80% of the screen width, so 1080 px gives 864; the height wraps
            // its content.
            int width = (int)(Resources.DisplayMetrics.WidthPixels * 0.80);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }

        void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
                failureDialog.HideDialog();
            // Leaves the screen through the activity's own Back handling.
            OnBackButtonPressed();
        }

       void OnBackButtonPressed()
        {
            Activity.OnBackPressed();
        }

        void AddRecyclerScrollListeners()
        {
            XamarinRecyclerViewOnScrollListener scrollListener = new XamarinRecyclerViewOnScrollListener(layoutManager);
            scrollListener.LoadMoreEvent += (sender, e) =>
            {
                // Drops load-more events while a request is outstanding.
                if (!IsLazyLoadingStarted)
                {
                    IsLazyLoadingStarted = true;
                    CallEndlessScrollData();
                }
            };
            this.PurchasePointsRecyclerview.AddOnScrollListener(scrollListener);
        }

        private async void CallEndlessScrollData()
        {
            await purchasedDalvirenPointViewModel.GetPurchasePointDetailAsync(false);
        }


        void InitializeViews(View view)
        {
            BackButton = view.FindViewById<ImageView>(Resource.Id.imgPurchasePointBackButton);
            TitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tvTitlePurchasePoint);
            PurchasePointsRecyclerview = view.FindViewById<RecyclerView>(Resource.Id.PurchasePointsRecyclerview);
            layoutManager = new LinearLayoutManager(Activity);
            PurchasePointsRecyclerview.SetLayoutManager(layoutManager);
            PurchasePointsRecyclerview.NestedScrollingEnabled = false;
            // Must run after layoutManager is set up just above, because the listener is built
            // from it.
            AddRecyclerScrollListeners();
            BackButton.Clickable = true;
            BackButton.Click += delegate
            {
                OnBackButtonPressed();
            };
            TotalBalanceTextView=view.FindViewById<DalvirenCustomTextView>(Resource.Id.tvTotalBalCencealLabel);
            TermsConditionsTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tvTotalBalVoidTermsCondition);
            TotalBalanceValueTextView= view.FindViewById<DalvirenCustomTextView>(Resource.Id.tvTotalBalCencealValue);
            TermsConditionsTextView.Clickable = true;
            TermsConditionsTextView.Click += TermsConditionsTextView_Click;

        }

        private void TermsConditionsTextView_Click(object sender, EventArgs e)
        {
            FragmentTransaction transaction = Activity.SupportFragmentManager.BeginTransaction();
            // Adds the terms fragment over this list in pointsFragContainer and passes it the same
            // view model; the back-stack entry lets Back remove it.
            transaction.Add(Resource.Id.pointsFragContainer, new PurchasePointsTermsAndConditions(this.purchasedDalvirenPointViewModel));
            transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
            transaction.AddToBackStack(null);
            transaction.Commit();
        }


    }
}
