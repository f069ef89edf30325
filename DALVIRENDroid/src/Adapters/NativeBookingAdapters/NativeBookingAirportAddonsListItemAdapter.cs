/*
 * Fills a RecyclerView with the airport-transfer options of one group of an add-on list, one row
 * per option with a title, description, price and radio button. The constructor fixes the add-on
 * list, the group index and a clear flag, and ItemCount and OnBindViewHolder both read the group
 * that index selects. Each bind wires the radio button's CheckedChange to the caller's callback
 * with that row's transfer. The handler is kept on the holder so the next bind can detach it. A
 * "more details" label, wired once per holder, toggles the description between three lines and its
 * full length.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;
using System;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Core.Models.Output;

namespace DALVIREN.Droid.Adapters.NativeBookingAdapters
{
    public class NativeBookingAirportAddonsListItemAdapter : RecyclerView.Adapter
    {
        private Context context;
        /// <summary>
        /// Source of the rows; only AirportTransfer[pos].Value is read from it.
        /// </summary>
        private AddOnList addOnList;
        /// <summary>
        /// Index into addOnList.AirportTransfer that selects which group this adapter lists.
        /// </summary>
        private int pos;
        /// <summary>
        /// When true, every bound row shows its radio button unchecked, whatever the transfer's own
        /// selected flag says.
        /// </summary>
        bool ClearTVSelected;
        /// <summary>
        /// Called with a row's transfer whenever its radio button changes state, whether it is
        /// checked or unchecked.
        /// </summary>
        Action<AddOnList> checkchangeEvent;
        private NativeBookingViewModel _nativeBookingViewModel;
        public event EventHandler<int> ItemClick;
        public NativeBookingAirportAddonsListItemAdapter(Context context, NativeBookingViewModel nativeBookingViewModel, AddOnList addOnList, int pos, bool ClearTVSelected1, Action<AddOnList> checkchangeEvent1)
        {
            this.context = context;
            this.addOnList = addOnList;
            this.pos = pos;
            this.ClearTVSelected = ClearTVSelected1;
            this.checkchangeEvent = checkchangeEvent1;
            this._nativeBookingViewModel = nativeBookingViewModel;
        }

        /// <summary>
        /// The row count is the size of the chosen group; for example, a group holding 3 transfers
        /// yields 3 rows.
        /// </summary>
        public override int ItemCount => addOnList.AirportTransfer[pos].Value.Count;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var viewHolder = holder as NativeBookingAirportAddonsListItemViewHolder;
            var airportTransfer = addOnList.AirportTransfer[pos].Value[position];
            viewHolder.headingTv.Text = airportTransfer.Title;
            viewHolder.typeTitleTv.Text = airportTransfer.DisplayAirportTansferListItemSubTitle;
            viewHolder.descrriptionTV.Text = airportTransfer.Description;
            // The label and line limit are reset on each bind, so a recycled holder left expanded
            // starts collapsed and its label matches the state the toggle reads.
            viewHolder.moreDetailsTV.Text = _nativeBookingViewModel.Language.NB_Airport_Add_On_more_details;
            viewHolder.descrriptionTV.SetMaxLines(3);
            string currency = PreferenceDataHelper.Instance?.GetMemberDashboardPreferences()?.currency ?? "CNY";
            viewHolder.amountTv.Text = airportTransfer.DisplayTotalPricePrefCurr;
            viewHolder.radioButton.Tag = airportTransfer.Description;
            // The last bind's handler comes off before Checked is set, so setting it fires none.
            if (viewHolder.checkedChange != null)
                viewHolder.radioButton.CheckedChange -= viewHolder.checkedChange;
            if (ClearTVSelected == true)
            {
                viewHolder.radioButton.Checked = false;
            }
            else
            {
                viewHolder.radioButton.Checked = airportTransfer.IsAirportTranferSelected;
            }
            // The lambda captures this row's transfer, so the callback gets the item bound here
            // rather than whatever the holder shows later; the event arguments are ignored.
            viewHolder.checkedChange = (a, c) =>
            {
                checkchangeEvent(airportTransfer);
            };
            // Attached only after Checked is set, so the bind itself reports no change.
            viewHolder.radioButton.CheckedChange += viewHolder.checkedChange;
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.airporttransferlistitem, parent, false);
            var vh = new NativeBookingAirportAddonsListItemViewHolder(itemView, OnClick, context);
            // The toggle is attached once per holder, so a rebind does not stack another one.
            vh.moreDetailsTV.Click += (a, c) =>
            {
                // The label's current text is the only record of the state: if it reads "more
                // details" the row is collapsed and gets expanded, otherwise it is collapsed back.
                if (vh.moreDetailsTV.Text.Equals(_nativeBookingViewModel.Language.NB_Airport_Add_On_more_details))
                {
                    // int.MaxValue lifts the line limit so the whole description shows.
                    vh.descrriptionTV.SetMaxLines(int.MaxValue);
                    vh.moreDetailsTV.Text = _nativeBookingViewModel.Language.NB_Property_Details_less_details;
                    vh.moreDetailsTV.SetCompoundDrawablesWithIntrinsicBounds(null, null, context.GetDrawable(Resource.Drawable.ic_minus), null);
                }
                else
                {
                    vh.descrriptionTV.SetMaxLines(3);
                    vh.moreDetailsTV.Text = _nativeBookingViewModel.Language.NB_Airport_Add_On_more_details;
                    vh.moreDetailsTV.SetCompoundDrawablesWithIntrinsicBounds(null, null, context.GetDrawable(Resource.Drawable.ic_add), null);
                }
            };
            return vh;
        }

        private void OnClick(int obj)
        {

        }

        //Viewholder class
        public class NativeBookingAirportAddonsListItemViewHolder : RecyclerView.ViewHolder
        {
            public AppCompatRadioButton radioButton;
            public DalvirenCustomTextView headingTv;
            public DalvirenCustomTextView amountTv;
            public DalvirenCustomTextView typeTitleTv;
            public DalvirenCustomTextView descrriptionTV;
            public DalvirenCustomTextView moreDetailsTV;
            /// <summary>
            /// The last CheckedChange handler attached by OnBindViewHolder; it is null until the
            /// first bind.
            /// </summary>
            public EventHandler<CompoundButton.CheckedChangeEventArgs> checkedChange;

            public NativeBookingAirportAddonsListItemViewHolder(View itemview, Action<int> listener, Context context) : base(itemview)
            {

                // Locate and cache view references:
                radioButton = itemview.FindViewById<AppCompatRadioButton>(Resource.Id.radioBtn);
                headingTv = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.headingTv);
                amountTv = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.amount_TV);
                typeTitleTv = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.typeTitleTv);
                // Hidden at creation and never shown again here, so the subtitle text set on bind
                // stays out of view.
                typeTitleTv.Visibility = ViewStates.Gone;
                descrriptionTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.descriptionTV);
                moreDetailsTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.moreDetailsTV);
                moreDetailsTV.Clickable = true;

                // Detect user clicks on the item view and report which item
                // was clicked (by position) to the given callback:
                radioButton.Click += (sender, e) => listener(Position);
            }
        }
    }
}
