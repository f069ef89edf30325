/*
 * ItemTouchHelper callback for the notification list that allows horizontal swipes but no
 * dragging. On each frame it moves the row by only a quarter of the finger's distance. During a
 * left swipe it paints a red strip and a delete icon at the row's right edge. On a right swipe or
 * at rest, both drawables are given empty bounds, so nothing shows behind the row.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Support.V7.Widget.Helper;
using Android.Views;
using DALVIREN.Droid.Adapters;

namespace DALVIREN.Droid.CustomRenderers
{
    public class DalvirenRecyclerSwipeTodeleteItemTouchHelper : ItemTouchHelper.SimpleCallback
    {
        Drawable icon;
        ColorDrawable background;
        NotificationLiostAdapter SelectedAdapter;
        /// <summary>
        /// Drag directions 0 turns off reordering; swipes are allowed both left and right.
        /// </summary>
        public DalvirenRecyclerSwipeTodeleteItemTouchHelper(Android.Content.Context context, NotificationLiostAdapter adapter) : base(0, ItemTouchHelper.Left | ItemTouchHelper.Right)
        {
            SelectedAdapter = adapter; 
            icon = ContextCompat.GetDrawable(context, Resource.Drawable.notification_delete);
            // One icon and one background are reused for every row and frame; SetBounds moves them
            // before each draw.
            background = new ColorDrawable(Color.Red);
        }

        public override bool OnMove(RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, RecyclerView.ViewHolder target)
        {
            return false;
        }

        public override void OnSwiped(RecyclerView.ViewHolder viewHolder, int direction)
        {
        }

        public override void OnChildDraw(Canvas c, RecyclerView recyclerView, RecyclerView.ViewHolder viewHolder, float dX, float dY, int actionState, bool isCurrentlyActive)
        {
            // The row moves dX/4, while the red strip below uses the full dX, so the strip grows
            // faster than the row slides.
            base.OnChildDraw(c, recyclerView, viewHolder, dX/4, dY, actionState, isCurrentlyActive);
            View itemView = viewHolder.ItemView;
            int backgroundCornerOffset = 20;

            // The icon is centred vertically and gets the same margin from the right edge. For
            // example, with Height 120 and IntrinsicHeight 48, the margin is 36. With Right 1080
            // and IntrinsicWidth 48, the icon spans 996 to 1044.
            int iconMargin = (itemView.Height - icon.IntrinsicHeight) / 2;
            int iconTop = itemView.Top + (itemView.Height - icon.IntrinsicHeight) / 2;
            int iconBottom = iconTop + icon.IntrinsicHeight;
            if (dX < 0)
            { // swiping to the left

                int iconLeft = itemView.Right - iconMargin - icon.IntrinsicWidth;
                    int iconRight = itemView.Right - iconMargin;
                    icon.SetBounds(iconLeft, iconTop, iconRight, iconBottom);

               // The strip starts 20 px further left than the finger offset. With Right 1080 and
               // dX -200, it spans x 860 to 1080 across the row's full height.
               background.SetBounds(itemView.Right + ((int)dX) - backgroundCornerOffset,
                        itemView.Top, itemView.Right, itemView.Bottom);
            }
            else
            {
                // Empty bounds let the two Draw calls below run without showing anything.
                icon.SetBounds(0, 0, 0, 0);
                background.SetBounds(0, 0, 0, 0);
            }

            background.Draw(c);
            icon.Draw(c);
        }
    }
}
