/*
 * Feeds a list of SalutationModel items to an Android adapter view, inflating a row layout and
 * showing each item's Value in its text view. The indexer and GetView both read the list given to
 * the constructor.
 */
namespace DALVIREN.Droid.Adapters
{
    using System.Collections.Generic;
    using Android.Content;
    using Android.Widget;
    using DALVIREN.Core;
    using DALVIREN.Core.Models;
    using DALVIREN.Core.Models.CopyWriteModels;
    using DALVIREN.Core.ViewModels;
    using DALVIREN.Droid.Activities;
    using DALVIREN.Droid.Activities.Fragments;
    using Android.Views;
    using DALVIREN.Droid.CustomRenderers;
    public class NativeBookingGuestSalutationSpinnerAdapter : BaseAdapter<SalutationModel>
    {
        readonly LayoutInflater inflater;
        List<SalutationModel> itemList;
        CreateAccountScreen createAccountScreen;
        private List<SalutationModel> userSalutations;
        public NativeBookingGuestSalutationSpinnerAdapter(Context context, List<SalutationModel> items)
        {

            // The inflater is taken once from the constructor's context and reused for every row
            // that GetView builds.
            this.inflater = LayoutInflater.FromContext(context);
            // Keeps the caller's list itself, so the indexer and GetView read whatever it holds
            // when they are called.
            this.itemList = items;

        }

        public override SalutationModel this[int position] { get { return this.itemList[position]; } }



        public override int Count
        {
            get { return this.itemList.Count - 1; }
        }

        public override long GetItemId(int position)
        {
            // Row ids are just the positions, so an id only stays tied to an item while the list
            // order is unchanged.
            return position;
        }




        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // Reuses a recycled row when the view passes one in, else inflates a new one; passing
            // false lets the adapter view attach the row itself.
            View itemView = convertView ?? this.inflater.Inflate(Resource.Layout.native_booking_guest_salutation_spinner_layout, parent, false);
            var currentitem = this.itemList[position];
            itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_item).Text = currentitem.Value;
            return itemView;
        }
    }
}
