/*
 * Lists voucher categories in a RecyclerView inside a dialog and reports the tapped row position
 * to an IBuyVoucherListener. The constructor styles the window and stores the context, list and
 * listener before InitializeViews and InitializeData, because InitializeData needs the context and
 * the list. Tapping a row closes the dialog and then calls OnVoucherSortingChanged. The Done text
 * only closes it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Droid.Activities.Fragments.BuyVouchers;
using DALVIREN.Droid.Adapters;

namespace DALVIREN.Droid.CustomRenderers
{
    public class BuyVoucherSortDialog
    {
        private DalvirenBaseDialog popupDialog;
        private RecyclerView VoucherCategoryRecyclerView;
        private DalvirenCustomTextView DoneTextView;
        private Context context;
        /// <summary>
        /// Positions from the adapter are passed on unchanged, so the listener has to read them
        /// against the same category list it supplied.
        /// </summary>
        private List<VoucherCategory> VoucherCategoryList;
        private IBuyVoucherListener mListener;
        public BuyVoucherSortDialog(Context context1, List<VoucherCategory> voucherCategories, IBuyVoucherListener listener)
        {
            popupDialog = new DalvirenBaseDialog(context1);
            popupDialog.SetContentView(Resource.Layout.VoucherSortPopUp);
            popupDialog.Window.SetSoftInputMode(SoftInput.AdjustResize);
            var back = new ColorDrawable(Color.Transparent);
            var inset = new InsetDrawable(back, 20);
            popupDialog.Window.SetBackgroundDrawable(inset);
            popupDialog.Window.SetBackgroundDrawableResource(Resource.Drawable.dialog_bg);
            context = context1;
            VoucherCategoryList = voucherCategories;
            this.mListener = listener;
            InitializeViews();
            InitializeData();
        }

        public void ShowDialog()
        {
            popupDialog.Show();
        }

        private void InitializeViews()
        {
            DoneTextView = popupDialog.FindViewById<DalvirenCustomTextView>(Resource.Id.DoneTextView);
            VoucherCategoryRecyclerView = popupDialog.FindViewById<RecyclerView>(Resource.Id.VoucherCategoryRecyclerView);
            DoneTextView.Clickable = true;
            DoneTextView.Click += DoneTextView_Click;
        }

        private void DoneTextView_Click(object sender, EventArgs e)
        {
            HideDialog();
        }

        private void InitializeData()
        {
            // The manager's orientation is handed to the divider, so divider lines are drawn
            // between rows in the direction the list scrolls.
            var layoutManager = new LinearLayoutManager(context);
            VoucherCategoryRecyclerView.SetLayoutManager(layoutManager);
            var dividerItemDecoration = new DividerItemDecoration(VoucherCategoryRecyclerView.Context,
                layoutManager.Orientation);
            // Replaces the default divider with the app's recyclerview_divider drawable.
            Drawable horizontalDecoration = ContextCompat.GetDrawable(context, Resource.Drawable.recyclerview_divider);
            dividerItemDecoration.SetDrawable(horizontalDecoration);
            VoucherCategoryRecyclerView.AddItemDecoration(dividerItemDecoration);
            var mAdapter = new BuyVoucherSortCategoryAdapter(VoucherCategoryList);
            VoucherCategoryRecyclerView.SetAdapter(mAdapter);
            mAdapter.ItemClick += Adapter_ItemClick;
        }

        /// <summary>
        /// The dialog is dismissed before the listener runs. Tapping the third row passes 2.
        /// </summary>
        private void Adapter_ItemClick(object sender, int position)
        {
            HideDialog();
            mListener.OnVoucherSortingChanged(position);
        }

        private void BtnPopOk_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }

        private void BtnPopupCancel_Click(object sender, EventArgs e)
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }

        public void HideDialog()
        {
            popupDialog.Dismiss();
            popupDialog.Hide();
        }
    }
}
