/*
 * Lists the add-ons of an upcoming reservation on its manage-reservation screen. The constructor
 * takes the add-on list from the view model's reservation output and keeps that list object. Later
 * changes inside the list show on rebind, but a new list assigned to the view model does not.
 * Airport-transfer rows show an edit link, which the holder routes to the fragment listener with
 * the row's position, plus either flight details or a red prompt; other rows show the add-on
 * description. Each position has its own view type, and the holder receives that view type as its
 * position.
 */
using Android.Graphics;
using Android.Views;
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Support.V7.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.ReservationModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters.NativeBookingAdapters
{
    class NativeBookingManageReservationAddOnsAdapter : RecyclerView.Adapter
    {
        Context mContext;
        Activities.Fragments.NativeBooking.INativeBookingManageReservtionFragment mListener;
        UpcomingReservationDetailViewModel detailViewModel;
        List<ManageReservationAddonOutput> addonOutputList;
        public event EventHandler<int> ItemClick;

        public NativeBookingManageReservationAddOnsAdapter(Context context, UpcomingReservationDetailViewModel detailViewModel1, Activities.Fragments.NativeBooking.INativeBookingManageReservtionFragment listener)
        {
            mContext = context;
            detailViewModel = detailViewModel1;
            // Read once here; ItemCount and OnBindViewHolder both use this reference.
            addonOutputList = detailViewModel.manageReservationOutput.DisplayAddOnOutputList;
            mListener = listener;
        }

        /// <summary>
        /// Ids equal positions, so they follow a row's place in the list, not the add-on in it.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        /// <summary>
        /// Returning the position makes every row its own view type, so RecyclerView reuses a
        /// holder only for that same position; OnCreateViewHolder relies on this to pass viewType
        /// as the row position.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var Holder = holder as NativeBookingManageReservationAddOnsAdapterViewHolder;
            var data = addonOutputList[position];
            // A null entry still counts as a row but leaves the holder's views as they were.
            if (data != null)
            {
                // A non-empty grouping key marks an airport transfer.
                if (!string.IsNullOrEmpty(data.AirportTransferGroupingKey))
                {
                    Holder.AddOnsNameTV.Text = data.AddOnName;
                    Holder.EditDetailsTV.Visibility = ViewStates.Visible;
                    Holder.EditDetailsTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_edit_details;
                    // The prompt appears only when both fields are empty; with flight "X1" and no
                    // arrival time the row shows "X1 | " in black.
                    if (string.IsNullOrEmpty(data.FlightNumber) && string.IsNullOrEmpty(data.ArrivalTime))
                    {
                        Holder.EnterDetailsTV.SetTextColor(Color.ParseColor("#C10327"));
                        Holder.EnterDetailsTV.Text = detailViewModel.Language.NB_Manage_Reservtaion_enter_flight_no_and_arrival_time;
                    }
                    else
                    {
                        Holder.EnterDetailsTV.SetTextColor(Color.Black);
                        Holder.EnterDetailsTV.Text = data.FlightNumber + " | " + data.ArrivalTime;
                    }
                }
                else
                {
                    Holder.AddOnsNameTV.Text = data.AddOnName;
                    Holder.EditDetailsTV.Visibility = ViewStates.Gone;
                    // The colour is set in both branches so a row rebound after a data change does
                    // not keep the prompt's red.
                    Holder.EnterDetailsTV.SetTextColor(Color.Black);
                    Holder.EnterDetailsTV.Text = data.AddOnDescription;
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            var itemView = Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.NB_Manage_Reservation_AddOns_ItemRow, parent, false);
            // viewType is passed on as the position the edit link reports; see GetItemViewType.
            return new NativeBookingManageReservationAddOnsAdapterViewHolder(itemView, OnClick, mListener, viewType);
        }

        public override int ItemCount
        {
            get
            {
                var itemcount = 0;
                // A null list gives zero rows rather than an exception.
                if (addonOutputList != null)
                {
                    itemcount = addonOutputList.Count;
                }
                return itemcount;
            }
        }

        /// <summary>
        /// Raises ItemClick with the given position when there is a subscriber.
        /// </summary>
        void OnClick(int obj)
            {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

    }

    public class NativeBookingManageReservationAddOnsAdapterViewHolder : RecyclerView.ViewHolder
    {
        public DalvirenCustomTextView AddOnsNameTV { get; set; }
        public DalvirenCustomTextView EditDetailsTV { get; set; }
        public DalvirenCustomTextView EnterDetailsTV { get; set; }

        public NativeBookingManageReservationAddOnsAdapterViewHolder(Android.Views.View itemView, Action<int> listener, DALVIREN.Droid.Activities.Fragments.NativeBooking.INativeBookingManageReservtionFragment mListener, int position) : base(itemView)
        {

            AddOnsNameTV = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.AddOnsName);
            EditDetailsTV = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.editdetails);
            EditDetailsTV.Clickable = true;
            EditDetailsTV.Click += (a, c) =>
            {
                // position is the view type fixed when the holder was created, and it equals the
                // row index because each position has its own type.
                mListener.EditDetailsPerItemClick(position);
            };
            EnterDetailsTV = itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.enterdetails);

        }
    }
}
