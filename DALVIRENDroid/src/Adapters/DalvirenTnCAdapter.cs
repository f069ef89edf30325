/*
 * Lists the titles of the terms-and-conditions entries from an AppConfigOutput in a RecyclerView.
 * When used outside the DALVIREN activity, each title is drawn as a fully bold, padded, elevated
 * card. Inside that activity, the membership T&C row is hidden. A tap on a title sends the
 * holder's position through OnClick to ItemClick.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models;
using System;
using System.Collections.Generic;

namespace DALVIREN.Droid.Adapters
{
    class DalvirenTnCAdapter : RecyclerView.Adapter
    {
        Context mContext;
        List<string> Itemlist;
        AppConfigOutput TnCList;
        public DalvirenTnCAdapter(Context context, AppConfigOutput TnCList1 ,bool IsfromDALVIRENActivity1)
        {

            mContext = context;
            TnCList = TnCList1;
            IsfromDALVIRENActivity = IsfromDALVIRENActivity1;
        }

        public override int ItemCount
        {
            get
            {
                // A null config gives zero rows, so OnBindViewHolder never runs and never reads
                // the list.
                int TnCcount = 0;
                if(TnCList != null)
                {
                    TnCcount = TnCList.TncConfigList.Count;
                }
                return TnCcount;
            }
        }
        /// <summary>
        /// Set once in the constructor, this flag chooses between the two styling branches in
        /// OnBindViewHolder.
        /// </summary>
        bool IsfromDALVIRENActivity;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as DalvirenTnCAdapterViewHolder;
            var item = TnCList.TncConfigList[position];
            vh.TnCText.Text = item.Title;
            vh.TnCText.Clickable = true;
            // Outside the DALVIREN activity, each title is bolded in full and drawn as a padded,
            // elevated card on the tncbg background.
            if (!IsfromDALVIRENActivity)
            {
                vh.TnCText.SetTextColor(Color.ParseColor("#4D4D4D"));
                var sb = new SpannableStringBuilder();
                // The span is built from the text the view already holds, which is the item title
                // just assigned.
                SpannableString spanString = new SpannableString(vh.TnCText.Text);
                // The bold runs from 0 to the full length, so the whole title is emboldened, not
                // just part of it.
                spanString.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, spanString.Length(), SpanTypes.ExclusiveExclusive);
                sb.Append(spanString);
                vh.TnCText.SetText(sb, TextView.BufferType.Spannable);
                vh.TnCText.SetBackgroundResource(Resource.Drawable.tncbg);
                // SetPadding and Elevation take raw pixel values, so the card's spacing and shadow
                // vary with screen density.
                vh.TnCText.SetPadding(45,45,45,45);
                vh.TnCText.Elevation = 4;
            }
            else
            {
                // Inside the DALVIREN activity, the row whose title matches the membership T&C
                // title, ignoring case, is hidden.
                if (TnCList.TncConfig.MemberShipTnC.Title.Equals(item.Title,StringComparison.OrdinalIgnoreCase))
                {
                    // The row is never made visible again, but since each position has its own
                    // view type (see GetItemViewType), a hidden holder is not reused for another
                    // title.
                    vh.TnCText.Visibility = ViewStates.Gone;
                }
            }

        }

        public event EventHandler<int> ItemClick;

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).
                   Inflate(Resource.Layout.tncrowview, parent, false);

            return new DalvirenTnCAdapterViewHolder(itemView, OnClick);
        }

        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        public override int GetItemViewType(int position)
        {
            // One view type per position means holders are not shared between rows.
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public class DalvirenTnCAdapterViewHolder : RecyclerView.ViewHolder
        {
            public CustomRenderers.DalvirenCustomTextView TnCText;
            public DalvirenTnCAdapterViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                TnCText = itemview.FindViewById<CustomRenderers.DalvirenCustomTextView>(Resource.Id.TnCTxt);
                // Only the text view is wired for taps, not the whole row.
                TnCText.Click += (a, e) => listener(Position);

            }
        }
    }
}
