/*
 * Turns pull-to-refresh on only while the first attached row's top edge sits at or below the
 * list's top edge.
 */
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;

namespace DALVIREN.Droid.CustomRenderers
{
    public class CustomRecyclerScrollListener : RecyclerView.OnScrollListener
    {
        SwipeRefreshLayout swipeRefreshLayout;
        public CustomRecyclerScrollListener(SwipeRefreshLayout refreshLayout)
        {
            swipeRefreshLayout = refreshLayout;
        }

        public override void OnScrolled(RecyclerView recyclerView, int dx, int dy)
        {
            base.OnScrolled(recyclerView, dx, dy);
            // A null or empty list counts as top 0 and leaves refresh on. A first child scrolled
            // 15 pixels up has Top -15, which turns refresh off.
            int topRowVerticalPosition = (recyclerView == null || recyclerView.ChildCount == 0) ? 0 : recyclerView.GetChildAt(0).Top;
            swipeRefreshLayout.Enabled = topRowVerticalPosition >= 0;
        }
    }
}
