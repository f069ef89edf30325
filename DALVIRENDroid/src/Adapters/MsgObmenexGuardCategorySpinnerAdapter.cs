/*
 * Feeds service request categories into a dropdown and writes each category's name into the shared
 * dropdown row layout. A category named "other", in any letter case, shows the localized "other"
 * text from the view model's language instead of its stored name.
 */
using System;
using System.Collections.Generic;
using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.ReservationModule.MessageEltarel;
using DALVIREN.Droid.Activities;
using DALVIREN.Droid.CustomRenderers;
using Android.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;




namespace DALVIREN.Droid.Adapters
{
    public class MsgObmenexGuardCategorySpinnerAdapter : BaseAdapter<EnServiceRequestCategory>
    {
        readonly LayoutInflater inflater;

        List<EnServiceRequestCategory> itemList;
        /// <summary>
        /// Used only for its language strings; if it is null, the "other" row gets null text.
        /// </summary>
        MessageObmenexGuardViewModel messageObmenexGuardViewModelLang;
        public MsgObmenexGuardCategorySpinnerAdapter(Context context, List<EnServiceRequestCategory> items, MessageObmenexGuardViewModel messageObmenexGuardViewModel)
        {
            inflater = LayoutInflater.FromContext(context);
            itemList = items;
            this.messageObmenexGuardViewModelLang = messageObmenexGuardViewModel;
        }

        public override EnServiceRequestCategory this[int position] => itemList[position];

        public override int Count => itemList.Count;

        public override long GetItemId(int position)
        {
            return position;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            // A recycled convertView is reused as it is; only its text is set below.
            View itemView = convertView ?? inflater.Inflate(Resource.Layout.rowlistview_genderandsalutation, parent, false);
            EnServiceRequestCategory category = itemList[position];
            // ToLower makes the match case-insensitive, so "Other" and "OTHER" both take the
            // localized branch.
            if (category.CategoryName.ToLower() == "other")
            {
                itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.dropdownItemNameBase).Text = messageObmenexGuardViewModelLang?.Language.Mlg_other;
            }
            else
            {
                itemView.FindViewById<DalvirenCustomTextView>(Resource.Id.dropdownItemNameBase).Text = category.CategoryName;
            }


            return itemView;
        }

    }
}
