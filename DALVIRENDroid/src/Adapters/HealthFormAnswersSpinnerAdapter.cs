/*
 * Supplies plain strings to a dropdown list. Each row inflates the shared dropdown row layout, or
 * reuses the recycled view it is handed, and writes the string at that position into its text
 * view. Item ids are the positions themselves.
 */
using System.Collections.Generic;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Droid.Activities;
using DALVIREN.Droid.CustomRenderers;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;




namespace DALVIREN.Droid.Adapters
{
    public class HealthFormAnswersSpinnerAdapter : BaseAdapter<string>
    {
        readonly LayoutInflater inflater;

        List<string> itemList;
        CreateAccountScreen createAccountScreen;
        List<SalutationModel> userSalutations;
        public HealthFormAnswersSpinnerAdapter(Context context, List<string> items)
        {
            inflater = LayoutInflater.FromContext(context);
            itemList = items;
        }

        /// <summary>
        /// Reads the caller's list directly, because the constructor keeps the list by reference
        /// and does not copy it.
        /// </summary>
        public override string this[int position] => itemList[position];

        public override int Count => itemList.Count;

        public override long GetItemId(int position)
        {
            return position;
        }



        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A non-null convertView is an earlier row being recycled; only its text needs
            // overwriting.
            View itemView = convertView ?? inflater.Inflate(Resource.Layout.rowlistview_genderandsalutation, parent, false);
            string answer = itemList[position];

            itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.dropdownItemNameBase).Text = answer;


            return itemView;
        }

    }
}
