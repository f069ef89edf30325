/*
 * Builds one price breakdown card per booked room from a list of apartment and rate-plan pairs.
 * Each card is filled with the room name, nights, stay charges, taxes, add-ons, redeemed points
 * and vouchers, and the total due now or later. Each card hosts two nested vertical lists, one for
 * taxes and one for selected add-ons, and their adapters are created anew on every bind.
 * GetItemViewType returns the position, so OnCreateViewHolder's viewType equals the row position.
 * The holder captures that value so the charges and points labels report the right room to the
 * fragment listener. Whole-row clicks go through OnClick to the ItemClick event.
 */
using Android.Content;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Activities.Fragments.NativeBooking.NativeBookingPriceBreakDown;
using DALVIREN.Droid.CustomRenderers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DALVIREN.Droid.Adapters.NativeBookingAdapters
{
    public class NativeBookingPriceBreakdownChargesAdapter : RecyclerView.Adapter
    {
        public event EventHandler<int> ItemClick;
        /// <summary>
        /// Each entry pairs an apartment (Key, used only for its name) with the rate plan chosen
        /// for it (Value, the source of every amount shown); the list order sets the room numbers.
        /// </summary>
        public List<KeyValuePair<Apartments, RatePlan>> RoomsInfoList;
        Context mContext;
        /// <summary>
        /// Receives the charges clicks and the redeemed-points clicks, each keyed by the row
        /// position the holder captured.
        /// </summary>
        INativeBookingPriceBreakDownFragment mListener;
        NativeBookingViewModel nativeBookingViewModel;
        public NativeBookingPriceBreakdownChargesAdapter(Context context, List<KeyValuePair<Apartments, RatePlan>> dataList, INativeBookingPriceBreakDownFragment listener, NativeBookingViewModel nativeBookingViewModel1)
        {
            RoomsInfoList = dataList;
            mContext = context;
            mListener = listener;
            this.nativeBookingViewModel = nativeBookingViewModel1;
        }
        public override int ItemCount
        {
            get { return RoomsInfoList.Count; }
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            NativeBookingPriceBreakdownChargesViewHolder viewHolder = holder as NativeBookingPriceBreakdownChargesViewHolder;

            var keyValuePair = RoomsInfoList[position];

            // Room numbers are one-based: position 0 is passed to the format string as 1, and
            // position 2 as 3.
            int roomNumber = position + 1;
            viewHolder.RoomNameValueText.Text = string.Format(nativeBookingViewModel.Language.NB_Price_Breakdown_room_number_room_type, roomNumber, keyValuePair.Key.ApartmentName);
            viewHolder.ChargesClickableTextView.Text = nativeBookingViewModel.Language.NB_Price_Breakdown_charges;
            // When the rate plan or its nightly rates are missing, the count argument is null, and
            // string.Format renders a null argument as empty text.
            viewHolder.NightLabelText.Text = string.Format(nativeBookingViewModel.Language.NB_Price_Breakdown_n_nights, keyValuePair.Value?.NightlyRate?.Count);
            viewHolder.NightChargesValueTextView.Text = nativeBookingViewModel.GetAmountStringWithProprtyCurrency(keyValuePair.Value?.TotalStayRate);
            viewHolder.FeestaxesValuesText.Text = nativeBookingViewModel.GetAmountStringWithProprtyCurrency(keyValuePair.Value?.TotalTax);

            // Guests get no redeemed points or voucher rows at all. Neither do the two rate plan
            // identifiers compared below. Only other logged-in rate plans reach the branch that
            // fills those rows.
            if (nativeBookingViewModel?.LoginType is LoginType.Guest)
            {
                viewHolder.VoucherRedeemedRelLayout.Visibility = Android.Views.ViewStates.Gone;
                viewHolder.ReedemedDalvirenPointsLayout.Visibility = Android.Views.ViewStates.Gone;
            }
            else if (keyValuePair.Value.RatePlanIdentifier == NativeBookingRoomRatePlanType.ARB4MDSingle.ToString() ||
                                keyValuePair.Value.RatePlanIdentifier == NativeBookingRoomRatePlanType.ASP4ReturnSingle.ToString())
            {
                viewHolder.VoucherRedeemedRelLayout.Visibility = Android.Views.ViewStates.Gone;
                viewHolder.ReedemedDalvirenPointsLayout.Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                viewHolder.DalvirenPointsReedemedLabel.Text = nativeBookingViewModel.Language.NB_Price_Breakdown_redeem_DALVIREN_points;
                // Points count as redeemed unless the string is null, empty or exactly "0".
                if (!string.IsNullOrEmpty(keyValuePair.Value.TotalPointsRedeemedRoomWise) && keyValuePair.Value.TotalPointsRedeemedRoomWise != "0")
                {
                    viewHolder.ReedemedDalvirenPointsLayout.Visibility = Android.Views.ViewStates.Visible;

                    string ReedemedDalvirenPointsCharges = nativeBookingViewModel.GetAmountStringWithProprtyCurrency(keyValuePair.Value.TotalRedeemDALVIRENPointsChargesRoomWisePropertyCurrency);

                    // Points and their currency value share one line: points "1500" with a
                    // formatted charge X becomes "1500 (-X)".
                    string FinalReedemValue = keyValuePair.Value.TotalPointsRedeemedRoomWise +
                                                " (-" + ReedemedDalvirenPointsCharges + ")";
                    viewHolder.DalvirenPointsReedemedValue.Text = FinalReedemValue;
                    

                }
                else
                {
                    // With no points redeemed, the label is made non-clickable and its compound
                    // drawables are cleared, so it no longer offers the points detail click set up
                    // in the holder.
                    viewHolder.DalvirenPointsReedemedValue.Text = "0";
                    viewHolder.DalvirenPointsReedemedLabel.Clickable = false;
                    viewHolder.DalvirenPointsReedemedLabel.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);
                }

                // The voucher amount is shown as given, without passing through the currency
                // formatter. Its row is hidden when the value is empty or "0".
                if (!string.IsNullOrEmpty(keyValuePair.Value.TotalVoucherRedeemedRoomWisePropertyCurrency) && keyValuePair.Value.TotalVoucherRedeemedRoomWisePropertyCurrency != "0")
                {
                    viewHolder.VoucherRedeemedRelLayout.Visibility = Android.Views.ViewStates.Visible;
                    viewHolder.VoucherReedemedLabel.Text = nativeBookingViewModel.Language.NB_Price_Breakdown_voucher_redeemed;
                    viewHolder.VoucherReedemedValue.Text = keyValuePair.Value.TotalVoucherRedeemedRoomWisePropertyCurrency;
                }
                else
                {
                    viewHolder.VoucherRedeemedRelLayout.Visibility = Android.Views.ViewStates.Gone;
                }
            }

            // The payment type is compared to the PayNow name without regard to case; any other
            // value, including null, falls to the pay-later amount.
            if (string.Equals(keyValuePair.Value.RatePlanPaymentType,
                NativeBookingRatePlanPaymentType.PayNow.ToString(), StringComparison.OrdinalIgnoreCase))
            {
                // Both branches use the same "total" label and differ only in the source amount.
                // If the chosen amount is empty, the label and value keep whatever text they
                // already had.
                if (!string.IsNullOrEmpty(keyValuePair.Value.TotalPayableNowRoomWisePropertyCurrency))
                {
                    string finalPayableNow = keyValuePair.Value.TotalPayableNowRoomWisePropertyCurrency;
                    viewHolder.PaybleNowLabel.Text = nativeBookingViewModel.Language.NB_Price_Breakdown_total;
                    viewHolder.PayableNowValue.Text = nativeBookingViewModel.GetAmountStringWithProprtyCurrency(finalPayableNow);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(keyValuePair.Value.TotalPayableLaterRoomWisePropertyCurrency))
                {
                    string totalPayableLater = nativeBookingViewModel.GetAmountStringWithProprtyCurrency(keyValuePair.Value.TotalPayableLaterRoomWisePropertyCurrency);
                    viewHolder.PaybleNowLabel.Text = nativeBookingViewModel.Language.NB_Price_Breakdown_total;
                    viewHolder.PayableNowValue.Text = totalPayableLater;
                }
            }

            viewHolder.AddonsValuesText.Text = nativeBookingViewModel.GetAmountStringWithProprtyCurrency(keyValuePair.Value?.TotalAddOnsChargesRoomWisePropertyCurrency);


            // The taxes section appears only when there is at least one tax; a null Taxes list
            // makes the comparison false and hides the section.
            if (keyValuePair.Value.Taxes?.Count > 0)
            {
                viewHolder.FeestaxesTitleLayout.Visibility = Android.Views.ViewStates.Visible;
                viewHolder.FeesTaxesRecyclerView.Visibility = Android.Views.ViewStates.Visible;

                viewHolder.FeestaxesLabelText.Text = nativeBookingViewModel.Language.NB_Price_Breakdown_fees_and_taxes;

                // A new taxes adapter and layout manager are set on each bind, so the nested list
                // reflects this room's taxes.
                NativeBookingPricebreakdownTaxesAdapter taxesAdapter = new NativeBookingPricebreakdownTaxesAdapter(mContext, keyValuePair.Value.Taxes, nativeBookingViewModel);
                viewHolder.FeesTaxesRecyclerView.SetLayoutManager(new LinearLayoutManager(mContext, LinearLayoutManager.Vertical, false));
                viewHolder.FeesTaxesRecyclerView.SetAdapter(taxesAdapter);
            }
            else
            {
                viewHolder.FeestaxesTitleLayout.Visibility = Android.Views.ViewStates.Gone;
                viewHolder.FeesTaxesRecyclerView.Visibility = Android.Views.ViewStates.Gone;
            }

            // Only add-ons flagged as selected are listed, and the helper returns an empty list
            // rather than null.
            var AddonsList = GetSelectedAddonsList(position);

            if (AddonsList?.Count > 0)
            {
                viewHolder.AddonsTitleLayout.Visibility = Android.Views.ViewStates.Visible;
                viewHolder.AddonsRecyclerView.Visibility = Android.Views.ViewStates.Visible;

                viewHolder.AddonsLabelText.Text = nativeBookingViewModel.Language.NB_Price_Breakdown_Add_ons_incl_tax;

                NativeBookingPriceBreakdownAddonsAdapter addonsAdapter = new NativeBookingPriceBreakdownAddonsAdapter(mContext, AddonsList);
                viewHolder.AddonsRecyclerView.SetLayoutManager(new LinearLayoutManager(mContext, LinearLayoutManager.Vertical, false));
                viewHolder.AddonsRecyclerView.SetAdapter(addonsAdapter);
            }
            else
            {
                viewHolder.AddonsTitleLayout.Visibility = Android.Views.ViewStates.Gone;
                viewHolder.AddonsRecyclerView.Visibility = Android.Views.ViewStates.Gone;
            }

            // The divider separates cards, so only the last card hides it (position Count - 1,
            // e.g. position 2 of 3 rooms).
            if (position == (RoomsInfoList.Count - 1))
            {
                viewHolder.DividerView.Visibility = Android.Views.ViewStates.Gone;
            }
            else
            {
                viewHolder.DividerView.Visibility = Android.Views.ViewStates.Visible;
            }


        }
        /// <summary>
        /// Filters the add-ons of the rate plan at this position down to the selected ones and adds
        /// them to a new list, so the nested adapter gets its own list; a null AddOnList yields an
        /// empty result.
        /// </summary>
        public List<AddOnList> GetSelectedAddonsList(int position)
        {
            List<AddOnList> SelectedAddOn = new List<AddOnList>();
            var addOnGroups = RoomsInfoList[position].Value.AddOnList
                                                        ?.Where(AddOn => AddOn.IsAddOnSelected);

            if (addOnGroups is not null)
            {

                foreach (var addOngroup in addOnGroups)
                {
                    SelectedAddOn.Add(addOngroup);
                }

            }
            return SelectedAddOn;
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(Android.Views.ViewGroup parent, int viewType)
        {
            var itemView = Android.Views.LayoutInflater.From(parent.Context).
                    Inflate(Resource.Layout.native_booking_price_breakdown_charges_list_item, parent, false);

            // viewType is passed in as the holder's position, which is correct only because
            // GetItemViewType returns the position itself.
            return new NativeBookingPriceBreakdownChargesViewHolder(itemView, OnClick, mListener, viewType);

        }

        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        public override int GetItemViewType(int position)
        {
            // Giving each row its own view type keeps a holder from being reused at another
            // position, which the position captured by each holder's click handlers depends on.
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public class NativeBookingPriceBreakdownChargesViewHolder : RecyclerView.ViewHolder
        {
            public RecyclerView AddonsRecyclerView, FeesTaxesRecyclerView;
            public DalvirenCustomTextView ChargesClickableTextView, reedemedAsrpointsLableTextView;
            public DalvirenCustomTextView RoomNameValueText, NightLabelText;
            public RelativeLayout FeestaxesTitleLayout, AddonsTitleLayout;
            public DalvirenCustomTextView FeestaxesLabelText, FeestaxesValuesText, AddonsLabelText, AddonsValuesText;
            public View DividerView;
            public DalvirenCustomTextView TotalChargesValue, NightChargesValueTextView
                , VoucherReedemedValue, VoucherReedemedLabel
                , DalvirenPointsReedemedValue, DalvirenPointsReedemedLabel
                , PayableNowValue, PaybleNowLabel;

            public RelativeLayout ReedemedDalvirenPointsLayout;
            public LinearLayout VoucherRedeemedRelLayout;
            /// <summary>
            /// Time of the last accepted charges click, in milliseconds since boot, used to drop
            /// repeated taps.
            /// </summary>
            private long mLastClickTime;
            public NativeBookingPriceBreakdownChargesViewHolder(View itemview, Action<int> listener, INativeBookingPriceBreakDownFragment mListener, int position)
            : base(itemview)
            {
                NightLabelText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.NightLabelText);
                RoomNameValueText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.RoomNameValueText);
                AddonsRecyclerView = itemview.FindViewById<RecyclerView>(Resource.Id.AddonsRecyclerView);
                FeesTaxesRecyclerView = itemview.FindViewById<RecyclerView>(Resource.Id.FeesTaxesRecyclerView);
                ChargesClickableTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ChargesTextView);
                reedemedAsrpointsLableTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.reedemedAsrpointsLableTextView);
                FeestaxesTitleLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.FeestaxesTitleLayout);
                AddonsTitleLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.AddonsTitleLayout);
                FeestaxesLabelText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.FeestaxesLabelText);
                FeestaxesValuesText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.FeestaxesValuesText);
                AddonsLabelText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.AddonsLabelText);
                AddonsValuesText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.AddonsValuesText);
                DividerView = itemview.FindViewById<View>(Resource.Id.DividerView);
                TotalChargesValue = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.TotalChargesValue);
                NightChargesValueTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.NightChargesValueTextView);
                VoucherReedemedValue = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.VoucherReedemedValue);
                VoucherReedemedLabel = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.VoucherReedemedLabel);
                DalvirenPointsReedemedValue = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.DalvirenPointsReedemedValue);
                // This lookup uses the same id as reedemedAsrpointsLableTextView, so both fields
                // refer to the same view, and the click set on one applies to the other.
                DalvirenPointsReedemedLabel = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.reedemedAsrpointsLableTextView);
                PayableNowValue = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.PayableNowValue);
                PaybleNowLabel = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.PaybleNowLabel);


                ChargesClickableTextView.Clickable = true;
                ChargesClickableTextView.Click += delegate (object a, EventArgs c)
                {
                    // Taps within 1000 ms of the last accepted one are ignored: a tap at 5400
                    // after an accepted tap at 5000 does nothing, while one at 6100 goes through.
                    if (SystemClock.ElapsedRealtime() - mLastClickTime < 1000)
                    {
                        return;
                    }
                    mLastClickTime = SystemClock.ElapsedRealtime();

                    mListener.ChargesPerItemClick(position);
                };


                ReedemedDalvirenPointsLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.ReedemedDalvirenPointsLayout);
                VoucherRedeemedRelLayout = itemview.FindViewById<LinearLayout>(Resource.Id.VoucherRedeemedRelLayout);


                reedemedAsrpointsLableTextView.Clickable = true;
                reedemedAsrpointsLableTextView.Click += delegate (object a, EventArgs c)
                {
                    // This click has no debounce, unlike the charges label, and reports the
                    // captured position.
                    mListener.ReedemedDalvirenPointsClick(position);
                };
                itemview.Click += delegate (object sender, EventArgs e)
                {
                    // A whole-row click reports the holder's current layout position rather than
                    // the position captured at creation.
                    listener(base.LayoutPosition);
                };
            }
        }
    }
}
