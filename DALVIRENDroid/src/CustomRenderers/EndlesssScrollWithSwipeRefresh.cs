/*
 * Scroll listener for a RecyclerView with a linear layout manager. On every scroll it checks
 * whether the last adapter item is in view and, if so, raises LoadMoreEvent. It then enables the
 * SwipeRefreshLayout only at the very top of the list.
 */
using System;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;

namespace DALVIREN.Droid.CustomRenderers
{
    /// <summary>
    /// Raises LoadMoreEvent when the last adapter item of a linear list comes into view, and lets
    /// the pull-to-refresh start only while the list is scrolled to its top.
    /// </summary>
    public class EndlesssScrollWithSwipeRefresh : RecyclerView.OnScrollListener
    {
        public bool IsLoading { get; set; }
        LinearLayoutManager LayoutManager;
        SwipeRefreshLayout SwipeRefresh;

        public delegate void LoadMoreEventHandler(object sender, EventArgs e);
        public event LoadMoreEventHandler LoadMoreEvent;

        public EndlesssScrollWithSwipeRefresh(LinearLayoutManager layoutManager, SwipeRefreshLayout swipeRefresh)
        {
            LayoutManager = layoutManager;
            SwipeRefresh = swipeRefresh;
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);

            var visibleItemCount = recyclerView.ChildCount;
            var totalItemCount = recyclerView.GetAdapter().ItemCount;
            var pastVisiblesItems = LayoutManager.FindFirstVisibleItemPosition();

            // For example, with 8 child views, the first at position 42 and 50 items, 8 + 42 = 50
            // ≥ 50, so the event fires. It fires again on each later scroll while the end stays in
            // view.
            if ((visibleItemCount + pastVisiblesItems) >= totalItemCount && !IsLoading)
            {
                // IsLoading is cleared as soon as the handlers return, so it only holds off
                // re-entry while a handler runs synchronously. A value of true set from outside
                // stops further events until it is reset.
                IsLoading = true;
                LoadMoreEvent?.Invoke(this, null);
                IsLoading = false;
            }

            var topRowVerticalPosition = (recyclerView == null || recyclerView.ChildCount == 0) ? 0 : recyclerView.GetChildAt(0).Top;
            if (SwipeRefresh != null)
            {
                // Refresh is allowed only when the first visible position is 0 (or -1 for an empty
                // list) and the top row's Top is not above the list's edge.
                SwipeRefresh.Enabled = pastVisiblesItems <= 0 && topRowVerticalPosition >= 0;
            }
        }
    }
}
