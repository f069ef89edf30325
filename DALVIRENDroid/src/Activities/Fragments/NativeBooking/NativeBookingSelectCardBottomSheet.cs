/*
 * Shows a bottom-sheet dialog for picking a card type from a list of supported cards and reports
 * the pick to a payment listener. The constructor stores the list, listener, preselected card type
 * and language text, inflates the layout, and wires the views before binding data. A row tap
 * records the card, redraws the adapter with it and enables Apply. Apply closes the sheet and
 * passes the recorded card's type to the listener, while the close icon only dismisses.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;

using DALVIREN.Core.Models;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Droid.Adapters.NativeBookingAdapters;
using DALVIREN.Droid.CustomRenderers;


namespace DALVIREN.Droid.Activities.Fragments.NativeBooking
{
    public class NativeBookingSelectCardBottomSheet : BottomSheetDialog
    {
        private DalvirenCustomTextView SortByTV;
        private ImageView DialogCrossButton;
        Android.Support.V7.Widget.RecyclerView RecyclerViewList;
        Android.Support.V7.Widget.LinearLayoutManager mLayoutManager;
        DalvirenCustomButton ApplyButton;

        List<CardSupported> cardList;
        INativeBookingPaymentCardGuaranteeFragment mListener;
        Context mContext = null;
        CardTypeSpinnerAdapter adapter;
        /// <summary>
        /// The card type the caller passes in. It sets Apply's starting state and is handed to the
        /// adapter, but Apply never sends it back.
        /// </summary>
        string SelectedCardType;
        LangNativeBooking langNativeBooking;

        /// <summary>
        /// Set only by a row tap, and null until then.
        /// </summary>
        CardSupported selectedItem;
        public NativeBookingSelectCardBottomSheet(Context context,List<CardSupported> cardList1, INativeBookingPaymentCardGuaranteeFragment listener, string SelectedCardType1,LangNativeBooking langNativeBooking1) : base(context)
        {
            mContext = context;
             cardList = cardList1;
             mListener = listener;

            SelectedCardType = SelectedCardType1;
            langNativeBooking = langNativeBooking1;
            SetCanceledOnTouchOutside(false);
            SetContentView(Resource.Layout.native_booking_select_credit_card);
            Window.FindViewById(Resource.Id.design_bottom_sheet).SetBackgroundResource(Android.Resource.Color.Transparent);
            InitializeViews();
            InitializeData();
        }

        void InitializeViews()
        {
            SortByTV = FindViewById<DalvirenCustomTextView>(Resource.Id.SortByTV);
            RecyclerViewList = FindViewById<Android.Support.V7.Widget.RecyclerView>(Resource.Id.RecyclerViewList);
            ApplyButton = FindViewById<DalvirenCustomButton>(Resource.Id.ApplyButton);
            ApplyButton.Click += ApplyButton_Click;
            DialogCrossButton = FindViewById<ImageView>(Resource.Id.DialogCrossButton);
            DialogCrossButton.Clickable = true;
            DialogCrossButton.Visibility = ViewStates.Visible;
            DialogCrossButton.Click += Cross_Button_Click;

            RecyclerViewList.NestedScrollingEnabled = false;
            mLayoutManager = new Android.Support.V7.Widget.LinearLayoutManager(mContext);
            RecyclerViewList.SetLayoutManager(mLayoutManager);
        }

        void Cross_Button_Click(object sender, EventArgs e)
        {
            Dismiss();
        }
        void ApplyButton_Click(object sender, EventArgs e)
        {
            Dismiss();

            // Apply can start enabled from a non-empty preselected type alone. In that case,
            // tapping Apply before any row closes the sheet without calling the listener, because
            // selectedItem is still null.
            if (selectedItem != null)
            {
                mListener.CallAfterSelectingCard(selectedItem.CardType);
            }
        }
        void InitializeData()
        {
            SortByTV.Text = langNativeBooking.NB_Payment_Method_select_card_type_bottomsheet_title;
            ApplyButton.Text = langNativeBooking.NB_Payment_Method_select_card_type_bottomsheet_apply;
            // Apply starts disabled when the card type passed in is null or empty, so a row must
            // be tapped before Apply can be used.
            if(string.IsNullOrEmpty(SelectedCardType))
            {
                ApplyButton.Enabled = false;
            }
            else
            {
                ApplyButton.Enabled = true;
            }

            adapter = new CardTypeSpinnerAdapter(mContext, cardList, SelectedCardType);
            adapter.ItemClick += Adapter_ItemClick;
            RecyclerViewList.SetAdapter(adapter);
        }

        void Adapter_ItemClick(object sender, int pos)
        {
            // The position indexes the list the adapter was built from, and the adapter is then
            // redrawn around the chosen entry.
            selectedItem = cardList[pos];
            adapter.ReloadAdapter(selectedItem);
            // Only a non-null entry enables Apply. Nothing here disables it again, so once enabled
            // it stays enabled.
            if (selectedItem != null)
            {
                ApplyButton.Enabled = true;
            }
        }

        public void ShowBootomSheetDialog()
        {
            Show();
        }
    }
}
