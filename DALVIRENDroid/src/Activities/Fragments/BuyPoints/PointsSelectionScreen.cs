/*
 * Lists the point packages from a purchase response handed in by the caller, and records the
 * user's pick on the shared BuyPointViewModel.Current. Tapping a package makes it SelectedPoints
 * and gives it a programme code, then leaves the screen the same way the back button does. Both
 * paths tell the listener to update before the fragment is popped, and back alone leaves the
 * selection unchanged.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BuyModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.BuyPoints
{
    public class PointsSelectionScreen : Android.Support.V4.App.Fragment
    {
        private RecyclerView PointsRecyclerView;
        RecyclerView.LayoutManager mLayoutManager;
        BuyPointViewModel buyPointViewModel;
        DalvirenCustomTextView PointsselectionLabel;
        private GetPointPurchaseResponse _pointsResponse;
        ImageView BackButton;
        IBuypointsUpdateListener mListener;
        LangBuyPoint langBuyPoint;
        /// <summary>
        /// The response, listener and language text are supplied by the caller. The response or its
        /// package list may be null, and the screen then shows an empty list.
        /// </summary>
        public PointsSelectionScreen(GetPointPurchaseResponse _pointsResponse, IBuypointsUpdateListener listener, LangBuyPoint langBuyPoint)
        {
            this._pointsResponse = _pointsResponse;
            this.mListener = listener;
            this.langBuyPoint = langBuyPoint;
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.BuyPointsSelection, container, false);
            buyPointViewModel = BuyPointViewModel.Current;
            InitializeViews(view);
            InitializeData();
            return view;
        }
        void InitializeViews(View view)
        {
            PointsselectionLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.pointselection_label);
            BackButton = view.FindViewById<ImageView>(Resource.Id.back_button);
            BackButton.Clickable = true;
            BackButton.Click += delegate { OnBackClicked(); };
            PointsRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.PointsSelection_RecyclerView);
            mLayoutManager = new LinearLayoutManager(this.Activity);
            PointsRecyclerView.SetLayoutManager(mLayoutManager);
            var dividerItemDecoration = new DividerItemDecoration(PointsRecyclerView.Context, DividerItemDecoration.Vertical);
            dividerItemDecoration.SetDrawable(PointsRecyclerView.Context.GetDrawable(Resource.Drawable.divider));
            PointsRecyclerView.AddItemDecoration(dividerItemDecoration);
        }
        void InitializeData()
        {
            PointsselectionLabel.Text = langBuyPoint.Buy_points_point_selection;
            // An adapter is set only when there is at least one package; with a null or empty
            // list, the list stays empty and only the label is shown.
            if (_pointsResponse?.Pointspurchase?.Count > 0)
            {
                // The current SelectedPoints is passed to the adapter along with the packages.
                var adapter = new BuypointsSelectionAdapter(buyPointViewModel, _pointsResponse?.Pointspurchase, buyPointViewModel.SelectedPoints);
                PointsRecyclerView.SetAdapter(adapter);
                adapter.ItemClick += Adapter_ItemClick;
            }
        }

        void Adapter_ItemClick(object sender, int position)
        {
            // position indexes the response's package list, and that package object itself becomes
            // the view model's selection.
            var pointPurchase = _pointsResponse?.Pointspurchase[position];
            buyPointViewModel.SelectedPoints = pointPurchase;
            // When the response names the programme code for all packages, it is copied onto the
            // chosen package here; otherwise the package keeps its own.
            buyPointViewModel.SelectedPoints.ProgrammeCode = _pointsResponse?.ProgrammeCode ?? pointPurchase.ProgrammeCode;
            OnBackClicked();
        }

        /// <summary>
        /// The listener is told first so it can refresh its selected-points display before this
        /// fragment is popped. This method handles both the back button and a package tap.
        /// </summary>
        void OnBackClicked()
        {
            mListener?.UpdateSelectedPoints();
            Activity.OnBackPressed();
        }
    }
}
