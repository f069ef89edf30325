/*
 * Renders the per-room charge summary of a booking as a RecyclerView list, with one item for each
 * selected room (an Apartments and RatePlan pair). The outer adapter fills each item with the
 * confirmation number, the room line, the nights and stay total, the tax rows, the add-ons, the
 * cancellation text, and the voucher, points and bonus-point redemption rows. Rows that have no
 * value are hidden. Tax rows are inflated straight into a LinearLayout, while the selected add-ons
 * go to a nested RecyclerView driven by the second adapter. Labels come from the view model's
 * Language strings and amounts from its GetAmountStringWithProprtyCurrency. Both adapters use the
 * position as the view type and the item id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters.NativeBookingAdapters
{
    public class NativeBookingSummaryChargesAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Holds the view model's list reference rather than a copy, so ItemCount follows changes
        /// made to that same list. Each pair's Key gives the room name, and its Value gives the
        /// rate plan's confirmation number, rates, taxes, add-ons and redemption figures.
        /// </summary>
        public List<KeyValuePair<Apartments, RatePlan>> RoomsInfoList;

        private Context mContext;

        private List<string> templist, templist1, templist2;

        private bool isTextCollapsed = true;
        /// <summary>
        /// Supplies the localized format strings, the currency formatting, and the voucher and
        /// apartment state read during binding.
        /// </summary>
        private NativeBookingViewModel nativeBookingViewModel;

        /// <summary>
        /// Reads DisplaySelectedRoomsList once, here. If the view model later swaps in a new list
        /// instance, this adapter keeps showing the old one.
        /// </summary>
        public NativeBookingSummaryChargesAdapter(Context context, NativeBookingViewModel nativeBookingViewModel1)
        {            
            nativeBookingViewModel = nativeBookingViewModel1;
            RoomsInfoList = nativeBookingViewModel.ApartmentInfoModel.DisplaySelectedRoomsList;
            mContext = context;
        }

        /// <summary>
        /// Looks up every child view once per holder, so binding only sets text and visibility.
        /// FindViewById returns null for an id that is missing from NativeBookingChargesItem, and
        /// binding that view would then throw.
        /// </summary>
        public class NativeBookingSummaryChargesViewHolder : RecyclerView.ViewHolder
        {
            public RecyclerView AddonsRecyclerView, FeesTaxesRecyclerView, AdditionalDataRecyclerView;
            public DalvirenCustomTextView ConfirmationNoTV,
                RoomTypeValueTV,
                ChargesNightTV,
                NoOfNightsTV,
                ChargesValueTV,
                AddOnsTitleTV,
                FeesTaxesTitleTV,
                CancellationPolicyTV,
                CancellationPolicyValueTV,
                ServiceChargeTitle,ServiceChargeValue,VATTitle,VATValue;
            public LinearLayout FeesTaxsLL,VoucherRedeemedLayout;
            public LinearLayout PointsPromoLL;
            public RelativeLayout PointsRedeemedLayout;
            public DalvirenCustomTextView PointsRedeemedTV,PointsRedeemedRateTV, VoucherRedeemedTV, VoucherRedeemedRateTV, PointsPromotionTV, PointsPromotionRateTV;

            public NativeBookingSummaryChargesViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                AddonsRecyclerView = itemview.FindViewById<RecyclerView>(Resource.Id.rvCharges3);
                FeesTaxesRecyclerView = itemview.FindViewById<RecyclerView>(Resource.Id.rvFeTax);
                AdditionalDataRecyclerView = itemview.FindViewById<RecyclerView>(Resource.Id.rcvAdditionalData);

                ConfirmationNoTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tvConfirmNoValueCharges);
                RoomTypeValueTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tvRoomTypeValueCharges);
                NoOfNightsTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tvNoOfNightsCharges);
                ChargesNightTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tvChargesDes2);
                ChargesValueTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tvChargesValue);
                AddOnsTitleTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tvAddOnsCharges);
                FeesTaxesTitleTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tvFeTax);
                CancellationPolicyTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tvCancelPolicy);
                CancellationPolicyValueTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tvCancelPolicyValue);
                FeesTaxsLL = itemview.FindViewById<LinearLayout>(Resource.Id.FeeTaxsLL);
             
                PointsRedeemedLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.TotalPointsRedeemedLayout);
                PointsRedeemedTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tvTotalPointsRedeemedTextview);
                PointsRedeemedRateTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.tvTotalPointsRedeemedValuePropety);

                VoucherRedeemedLayout = itemview.FindViewById<LinearLayout>(Resource.Id.vouchesredeemedView);
                VoucherRedeemedTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.vouchertv);
                VoucherRedeemedRateTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.Vouchervalue);

                PointsPromoLL = itemview.FindViewById<LinearLayout>(Resource.Id.FreePointsPromoRedeemLayout);
                PointsPromotionTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.FreePointsPromotionTV);
                PointsPromotionRateTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.FreePointsPromotionRateTV);
            }
        }




        /// <summary>
        /// Returns one item per room pair, so an empty room list shows no items at all.
        /// </summary>
        public override int ItemCount => RoomsInfoList.Count;
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Each position has its own view type (see GetItemViewType), so a holder bound here is
            // only ever rebound for the same room. That is why the Gone states below are never
            // reset for a different room.
            var holderItem = holder as NativeBookingSummaryChargesViewHolder;

            // Built fresh on each bind and handed to the nested adapter, so every bind gives that
            // adapter its own list of the selected add-ons.
            var tempAddOnsList = new List<AddOnList>();
             
            var selectedRoom = RoomsInfoList[position];

            holderItem.ConfirmationNoTV.Text = string.Format(nativeBookingViewModel.Language.NB_Confirmation_confirmation_no, selectedRoom.Value.ConfirmationNumber);

            // Passing position + 1 gives a 1-based room number: the item at position 0 is shown as
            // room 1.
            holderItem.RoomTypeValueTV.Text = string.Format(nativeBookingViewModel.Language.NB_Confirmation_room_number_room_type_room_rate, position + 1, selectedRoom.Key.ApartmentName, selectedRoom.Value.RatePlanName);
            holderItem.ChargesNightTV.Text = nativeBookingViewModel.Language.NB_Confirmation_charges;
            // The night count is the number of NightlyRate entries, for example three entries for
            // "3 nights". If NightlyRate is null, the argument is null and string.Format renders
            // it as empty text.
            holderItem.NoOfNightsTV.Text = string.Format(nativeBookingViewModel.Language.NB_Confirmation_n_nights, selectedRoom.Value.NightlyRate?.Count);
            holderItem.ChargesValueTV.Text = nativeBookingViewModel.GetAmountStringWithProprtyCurrency(selectedRoom.Value?.TotalStayRate);

            holderItem.FeesTaxesTitleTV.Text = nativeBookingViewModel.Language.NB_Confirmation_fees_and_taxes;
            holderItem.AddOnsTitleTV.Text = nativeBookingViewModel.Language.NB_Confirmation_add_ons_incl_tax;
            holderItem.CancellationPolicyTV.Text = nativeBookingViewModel.Language.NB_Confirmation_cancellation_policy;
            // The guarantee and cancellation texts are joined with no separator, so any spacing
            // has to come from the texts themselves.
            holderItem.CancellationPolicyValueTV.Text = selectedRoom.Value.GuaranteeDescription + selectedRoom.Value.CancellationDescription;

            // Taxes?.Count yields null for a null list, and null > 0 is false, so a null list and
            // an empty list both take the hiding branch.
            if (selectedRoom.Value.Taxes?.Count > 0)
            {
                holderItem.FeesTaxesTitleTV.Visibility = ViewStates.Visible;
                // Clears earlier rows first, so rebinding the same holder does not stack duplicate
                // tax lines.
                holderItem.FeesTaxsLL.RemoveAllViews();
                for (int i = 0; i < selectedRoom.Value.Taxes.Count; i++)
                {
                    LayoutInflater mInflater = LayoutInflater.From(mContext);
                    // Uses the same row layout as the nested add-on adapter, so tax lines and
                    // add-on lines share the titleCtrl and valueCtrl ids. The row is inflated
                    // without a parent and is attached afterwards by AddView.
                    var view = mInflater.Inflate(Resource.Layout.AddonsTaxdescriptionvalueLyt, null);
                    DalvirenCustomTextView tittleCtrl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.titleCtrl);
                    DalvirenCustomTextView valueCtrl = view.FindViewById<DalvirenCustomTextView>(Resource.Id.valueCtrl);
                    tittleCtrl.Text = selectedRoom.Value.Taxes[i].TaxDescription;
                    // Each tax row pairs its TaxDescription with the CalculatedTaxAmount formatted
                    // in the property currency.
                    valueCtrl.Text = nativeBookingViewModel?.GetAmountStringWithProprtyCurrency(selectedRoom.Value.Taxes[i].CalculatedTaxAmount);
                    holderItem.FeesTaxsLL.AddView(view);
                }

            }
            else
            {
                holderItem.FeesTaxesTitleTV.Visibility = ViewStates.Gone;
                holderItem.FeesTaxsLL.Visibility = ViewStates.Gone;
            }

            // The section is gated by SelectedAddOnsCount, but the rows come from filtering
            // AddOnList on IsAddOnSelected. If AddOnList is null, the nested adapter gets an empty
            // list and the title stays visible with no rows under it.
            if (selectedRoom.Value.SelectedAddOnsCount > 0)
            {
                // Where is lazy, so the filter runs only when the foreach below enumerates it.
                IEnumerable<AddOnList> filteredList = RoomsInfoList[position].Value.AddOnList?.Where(AddOn => AddOn.IsAddOnSelected);
                if (filteredList != null)
                {
                    foreach (var AddOn in filteredList)
                    {
                        tempAddOnsList.Add(AddOn);
                    }
                
                }

                // Each bind creates a new nested adapter and layout manager, which replace any set
                // on this holder before.
                var addOnsAdapter = new NativeBookingConfirmationChargesInfo(mContext, tempAddOnsList);
                holderItem.AddonsRecyclerView.SetLayoutManager(new LinearLayoutManager(mContext, LinearLayoutManager.Vertical, false));
                holderItem.AddonsRecyclerView.SetAdapter(addOnsAdapter);
            }
            else
            {
                holderItem.AddOnsTitleTV.Visibility = ViewStates.Gone;
                holderItem.AddonsRecyclerView.Visibility = ViewStates.Gone;
            }


            // Shows the voucher row only when the per-room voucher string is non-empty and not
            // exactly "0". A value such as "0.00" differs from "0", so it still shows the row.
            if (!string.IsNullOrEmpty(selectedRoom.Value.TotalVoucherRedeemedRoomWisePropertyCurrency) && selectedRoom.Value.TotalVoucherRedeemedRoomWisePropertyCurrency != "0")
            {
                holderItem.VoucherRedeemedLayout.Visibility = ViewStates.Visible;
                // The ?? falls back to VoucherEnTitle only when VoucherTitle is null; an empty
                // VoucherTitle is kept as it is.
                string voucherName = nativeBookingViewModel.VoucherInfoModel.SelectedVoucher.VoucherTitle ?? nativeBookingViewModel.VoucherInfoModel.SelectedVoucher.VoucherEnTitle;
                // For the "rate" and "discount_rate" categories the row shows only the label, with
                // a blank amount. Every other category also shows the room's redeemed voucher
                // amount.
                if ((nativeBookingViewModel.VoucherInfoModel.SelectedVoucher != null && nativeBookingViewModel.VoucherInfoModel.SelectedVoucher.Category == "rate") || nativeBookingViewModel.VoucherInfoModel.SelectedVoucher.Category == "discount_rate")
                {
                    holderItem.VoucherRedeemedTV.Text = string.Format(nativeBookingViewModel.Language.NB_Confirmation_voucher_redeemed, voucherName);
                    holderItem.VoucherRedeemedRateTV.Text = string.Empty;
                }
                else
                {
                    holderItem.VoucherRedeemedTV.Text = string.Format(nativeBookingViewModel.Language.NB_Confirmation_voucher_redeemed, voucherName);
                    holderItem.VoucherRedeemedRateTV.Text = selectedRoom.Value.TotalVoucherRedeemedRoomWisePropertyCurrency;
                }
            }
            else
            {
                holderItem.VoucherRedeemedLayout.Visibility = ViewStates.Gone;
            }




            // This check runs after the voucher block so that it overrides it: when the flag is
            // set, the row is hidden even if the block above made it visible.
            if (nativeBookingViewModel.ApartmentInfoModel.IsVoucherTaggedRoomsUnavailable)
            {
                holderItem.VoucherRedeemedLayout.Visibility = ViewStates.Gone;
            }

            // The points row is hidden when DisplayPointsRedeemed is null, empty or exactly "0".
            if (string.IsNullOrEmpty(selectedRoom.Value.DisplayPointsRedeemed) || selectedRoom.Value.DisplayPointsRedeemed.Equals("0"))
            {
                holderItem.PointsRedeemedLayout.Visibility = ViewStates.Gone;
            }
            else
            {
                holderItem.PointsRedeemedLayout.Visibility = ViewStates.Visible;
                string selectedAmountStr = nativeBookingViewModel.GetAmountStringWithProprtyCurrency(selectedRoom.Value.DisplayAmountRedeemed);
                holderItem.PointsRedeemedTV.Text = string.Format(nativeBookingViewModel.Language.NB_Confirmation_points_redeemed, selectedRoom.Value.DisplayPointsRedeemed);
                // The amount is currency-formatted and then wrapped as a deduction, so a formatted
                // value A is displayed as "(-A)".
                holderItem.PointsRedeemedRateTV.Text = "(-" + selectedAmountStr +")";
            }

            // The bonus row needs both strings to be non-empty and the points not to be exactly
            // "0". Unlike the points row, the bonus amount is shown as given, without going
            // through the currency formatter.
            if (!string.IsNullOrEmpty(selectedRoom.Value.DisplayBonusAmountRedeemed) && !string.IsNullOrEmpty(selectedRoom.Value.DisplayBonusPointsRedeemed) && selectedRoom.Value.DisplayBonusPointsRedeemed != "0")
            {
                holderItem.PointsPromoLL.Visibility = ViewStates.Visible;
                holderItem.PointsPromotionTV.Text = string.Format(nativeBookingViewModel.Language.NB_Bonus_Points_title,selectedRoom.Value.DisplayBonusPointsRedeemed);
                holderItem.PointsPromotionRateTV.Text = "(-" + selectedRoom.Value.DisplayBonusAmountRedeemed + ")";
            }
            else
            {
                holderItem.PointsPromoLL.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Every item uses one layout, whatever the view type. Passing false for attachToRoot
        /// leaves attaching the view to the RecyclerView.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.NativeBookingChargesItem, parent, false);
            return new NativeBookingSummaryChargesViewHolder(itemView, OnClick);
        }

        /// <summary>
        /// Subscribers receive the int that OnClick forwards, and OnClick is passed to each holder
        /// as its listener argument.
        /// </summary>
        public event EventHandler<int> ItemClick;

        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// Returning the position makes every item its own view type, so for example a holder made
        /// for position 2 is pooled only under type 2.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        /// <summary>
        /// The id equals the position, so it identifies a slot in the list rather than a particular
        /// room.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }
    }

    /// <summary>
    /// Lists the selected add-ons of one room, one title and amount row for each AddOnList entry it
    /// receives.
    /// </summary>
    public class NativeBookingConfirmationChargesInfo : RecyclerView.Adapter
    {
        public List<AddOnList> RoomsInfoList;

        private Context mContext;

        /// <summary>
        /// The list built by the outer adapter for one bind; this adapter keeps the reference and
        /// never changes it.
        /// </summary>
        private List<AddOnList> addOnsDetails;

        public NativeBookingConfirmationChargesInfo(Context context, List<AddOnList> addOnsDetails1)
        {
            addOnsDetails = addOnsDetails1;
            mContext = context;
        }

        public class NativeBookingConfirmationChargesInfoViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView TitleTV, ValueTV;

            public NativeBookingConfirmationChargesInfoViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                TitleTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.titleCtrl);
                ValueTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.valueCtrl);
            }
        }



        /// <summary>
        /// The row count is taken directly from the list supplied at construction.
        /// </summary>
        public override int ItemCount => addOnsDetails.Count;
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var holderItem = holder as NativeBookingConfirmationChargesInfoViewHolder;
            if (addOnsDetails != null)
            {
                var addOns = addOnsDetails[position];
                // Add-ons with a non-empty AirportTransferGroupingKey use their prebuilt
                // description text. All others build a title from the guest counts.
                if (!string.IsNullOrEmpty(addOns.AirportTransferGroupingKey))
                {
                    holderItem.TitleTV.Text = addOns.DisplaySelectedAddOnDescription;
                    holderItem.ValueTV.Text = addOns.DisplayAddOnLineItemAmountPropertyCurrency;
                }
                else
                {
                    if (addOns.SelectedChildsCount > 0 || addOns.SelectedAdultsCount > 0)
                    {
                        // Children and adults are summed into one multiplier, so 2 adults and 1
                        // child with title T display as "3x T". With no guests counted, only the
                        // title is shown.
                        int _noOfGuests = (addOns.SelectedChildsCount + addOns.SelectedAdultsCount);
                        holderItem.TitleTV.Text = _noOfGuests.ToString() + "x " + addOns.Title;
                    }
                    else
                    {
                        holderItem.TitleTV.Text = addOns.Title;
                    }
                    // Both branches show the same line-item amount; only the way the title is
                    // built differs.
                    holderItem.ValueTV.Text = addOns.DisplayAddOnLineItemAmountPropertyCurrency;
                }
            }
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            // Rows reuse the tax row layout, so add-ons look the same as the tax lines in the
            // outer item.
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.AddonsTaxdescriptionvalueLyt, parent, false);
            return new NativeBookingConfirmationChargesInfoViewHolder(itemView, OnClick);
        }

        public event EventHandler<int> ItemClick;

        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// As in the outer adapter, each position gets its own view type, and position doubles as
        /// the item id below.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }
    }
}
