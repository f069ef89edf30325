using System;
using Android.Support.V7.Widget;

namespace DALVIREN.Droid.CustomRenderers
{
    public class XamarinRecyclerViewOnScrollListener : RecyclerView.OnScrollListener
    {
        // A flag which is set when the recycler view should stop executing further onscroll listeners
        public bool IsLoading { get; set; }
        // Layout manager for our recycler view
        LinearLayoutManager LayoutManager;

        // Delegate which gets invoked when recyler view needs to load more data
        public delegate void LoadMoreEventHandler(object sender, EventArgs e);

        // Event which gets raised when the recycler view needs to load more data
        public event LoadMoreEventHandler LoadMoreEvent;

        public XamarinRecyclerViewOnScrollListener(LinearLayoutManager layoutManager)
        {
            LayoutManager = layoutManager;
        }

        /// <summary>
        /// Raises LoadMoreEvent when the last item is in view, e.g. first visible 8 plus 4 visible
        /// children against 12 items.
        /// </summary>
        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            int visibleItemCount = recyclerView.ChildCount;
            // Throws if no adapter is set before scrolling starts.
            int totalItemCount = recyclerView.GetAdapter().ItemCount;
            int pastVisiblesItems = LayoutManager.FindFirstVisibleItemPosition();
            if (visibleItemCount + pastVisiblesItems >= totalItemCount && !IsLoading)
            {
                IsLoading = true;
                // Raise the load more event and disable the flag once it has been handled
                LoadMoreEvent(this, null);
                IsLoading = false;
            }
        }
    }
}
