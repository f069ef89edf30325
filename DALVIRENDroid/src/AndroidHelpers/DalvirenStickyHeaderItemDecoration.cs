/*
 * Draws section headers over a RecyclerView and reserves space above section-start rows for them.
 * GetItemOffsets pushes a section's first row down by a fixed gap when that section has a header
 * title. OnDrawOver walks the visible children and paints one shared, lazily inflated header view
 * above each row that starts a section or changes title. The caller's SectionCallback decides
 * which adapter positions begin sections and what title each position carries. In sticky mode the
 * header is clamped to the top edge instead of scrolling off.
 */
using Android.Graphics;
using Android.Support.V7.Widget;
using Android.Views;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.AndroidHelpers
{
    public class DalvirenStickyHeaderItemDecoration : RecyclerView.ItemDecoration
    {
        /// <summary>
        /// Height in pixels reserved above a section row, fixed at 110 by the constructor.
        /// </summary>
        int headerOffset;
        bool sticky;
        SectionCallback sectionCallback;
        /// <summary>
        /// Inflated on the first draw and reused for every header; header is its title text view.
        /// </summary>
        View headerView;
        DalvirenCustomTextView header;
        /// <summary>
        /// When true, the sort-filter flag is ignored and gaps depend only on whether the section
        /// has a title.
        /// </summary>
        bool isslectedpropertyfound;
        bool IsSortFilterApplied;
        public DalvirenStickyHeaderItemDecoration(int headerHeight, bool sticky, SectionCallback sectionCallback1, bool isslectedpropertyfound1, bool IsSortFilterApplied1)
        {
            headerOffset = 110;
            this.sticky = sticky;
            this.sectionCallback = sectionCallback1;
            this.isslectedpropertyfound = isslectedpropertyfound1;
            this.IsSortFilterApplied = IsSortFilterApplied1;
        }

        public override void GetItemOffsets(Rect outRect, View view, RecyclerView parent, RecyclerView.State state)
        {
            base.GetItemOffsets(outRect, view, parent, state);
            int pos = parent.GetChildAdapterPosition(view);
            // Only section-start rows get a gap; other rows keep the base offsets.
            if (sectionCallback.isSection(pos))
            {
                if (this.isslectedpropertyfound)
                {
                    if (string.IsNullOrEmpty(sectionCallback.getSectionHeader(pos)))
                    {
                        outRect.Top = 0;
                    }
                    else
                    {
                        outRect.Top = headerOffset;
                    }
                }
                else
                {
                    // With no selected property and a sort filter applied, no section row gets a
                    // gap, although OnDrawOver still paints headers.
                    if (this.IsSortFilterApplied)
                    {
                        outRect.Top = 0;
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(sectionCallback.getSectionHeader(pos)))
                        {
                            outRect.Top = 0;
                        }
                        else
                        {
                            outRect.Top = headerOffset;
                        }
                    }
                }
            }
        }

        public override void OnDrawOver(Canvas c, RecyclerView parent, RecyclerView.State state)
        {
            base.OnDrawOver(c, parent, state);

            // Inflated and measured once, against the parent's size at the first draw; later size
            // changes don't re-measure it.
            if (headerView == null)
            {
                headerView = inflateHeaderView(parent);
                header = (DalvirenCustomTextView)headerView.FindViewById(Resource.Id.asrrowsectionheader);
                fixLayoutSize(headerView, parent);
            }

            // Starts empty, so the first visible row with a non-empty title draws a header, while
            // a first row with an empty title draws only if it begins a section.
            string previousHeader = "";
            for (int i = 0; i < parent.ChildCount; i++)
            {
                View child = parent.GetChildAt(i);
                int position = parent.GetChildAdapterPosition(child);

                string title = sectionCallback.getSectionHeader(position);
                // Text is set before the check because the one header view is drawn for each row
                // with that row's title.
                header.Text = title;
                // For visible rows titled A, A, B where only the first A starts a section, headers
                // draw above rows one and three.
                if (!previousHeader.Equals(title) || sectionCallback.isSection(position))
                {
                    drawHeader(c, child, headerView);
                    previousHeader = title;
                }
            }

        }

        private void drawHeader(Canvas c, View child, View headerView)
        {
            // Save and Restore confine the translation to this one header draw.
            c.Save();
            if (sticky)
            {
                // Example: child.Top 50 and header height 110 give max(0, -60) = 0, pinning the
                // header at the top; non-sticky mode uses -60, so it slides partly off-screen.
                c.Translate(0, System.Math.Max(0, child.Top - headerView.Height));
            }
            else
            {
                c.Translate(0, child.Top - headerView.Height);
            }
            headerView.Draw(c);
            c.Restore();
        }

        private View inflateHeaderView(RecyclerView parent)
        {
            return LayoutInflater.From(parent.Context).Inflate(Resource.Layout.dalviren_list_sticky_header, parent, false);
        }

        /**
         * Measures the header view to make sure its size is greater than 0 and will be drawn
         */
        private void fixLayoutSize(View view, ViewGroup parent)
        {
            int widthSpec = View.MeasureSpec.MakeMeasureSpec(parent.Width, MeasureSpecMode.Exactly);
            // Width is forced to the parent's width; height is unspecified, so the header takes
            // its natural height.
            int heightSpec = View.MeasureSpec.MakeMeasureSpec(parent.Height, MeasureSpecMode.Unspecified);

            int childWidth = ViewGroup.GetChildMeasureSpec(widthSpec, parent.PaddingLeft + parent.PaddingRight, parent.LayoutParameters.Width);
            int childHeight = ViewGroup.GetChildMeasureSpec(heightSpec, parent.PaddingTop + parent.PaddingBottom, view.LayoutParameters.Height);

            view.Measure(childWidth, childHeight);
            // Laying out at the origin gives the detached view a size so Draw renders it;
            // drawHeader then positions it by translating the canvas.
            view.Layout(0, 0, view.MeasuredWidth, view.MeasuredHeight);
        }

        public interface SectionCallback
        {
            /// <summary>
            /// True for the adapter position that begins a section.
            /// </summary>
            bool isSection(int position);

            /// <summary>
            /// Title for the position; an empty or null result means no gap is reserved for that
            /// section.
            /// </summary>
            string getSectionHeader(int position);
        }
    }
}
