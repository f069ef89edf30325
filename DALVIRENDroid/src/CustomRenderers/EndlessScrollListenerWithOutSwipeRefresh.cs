/*
 * Watches a RecyclerView laid out by the given LinearLayoutManager and raises LoadMoreEvent once
 * the last adapter item has scrolled into view, unless IsLoading is already true.
 */
using System;
using Android.Support.V7.Widget;

namespace DALVIREN.Droid.CustomRenderers
{
    public class EndlessScrollListenerWithoutSwipeRefresh : RecyclerView.OnScrollListener
    {
        public bool IsLoading { get; set; }
        LinearLayoutManager LayoutManager;

        public delegate void LoadMoreEventHandler(object sender, EventArgs e);
        public event LoadMoreEventHandler LoadMoreEvent;       

        public EndlessScrollListenerWithoutSwipeRefresh(LinearLayoutManager layoutManager)
        {
            LayoutManager = layoutManager;
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);

            var visibleItemCount = recyclerView.ChildCount;
            var totalItemCount = recyclerView.GetAdapter().ItemCount;
            var pastVisiblesItems = LayoutManager.FindFirstVisibleItemPosition();

            // For example, with 5 children on screen, the first visible position at 15 and 20
            // items in total, 5 + 15 >= 20, so the event fires. IsLoading is set back to false as
            // soon as the handler returns. It therefore blocks re-entry only during that
            // synchronous call, unless it is set to true outside the handler.
            if ((visibleItemCount + pastVisiblesItems) >= totalItemCount && !IsLoading)
            {
                IsLoading = true;
                LoadMoreEvent(this, null);
                IsLoading = false;
            }


            var topRowVerticalPosition = (recyclerView == null || recyclerView.ChildCount == 0) ? 0 : recyclerView.GetChildAt(0).Top;

        }




    }
}
