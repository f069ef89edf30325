/*
 * Binds one room type's rate plans into rows of a nested RecyclerView. Each row shows the plan
 * name, guarantee text, price, an optional strikethrough saving, loyalty points, campaign name,
 * rate tags and a select button. OnCreateViewHolder inflates the row and gives the holder three
 * callbacks. Taps on the row, on the "more details" text and on the select button arrive as the
 * holder's position and are turned into the rate plan at that index. Each bind resets the views
 * that can change, so a recycled holder keeps nothing from an earlier plan. Price text depends on
 * the sort option held in the view model's apartment info model.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Activities.Fragments.NativeBooking;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.LocalStorage;
using FFImageLoading;
using Java.Interop;


namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// Inner adapter created for each room type by NativeBookingRoomsListingAdapter. It keeps the
    /// room (SelectedApartment) and that room's index in the outer list, so select taps can report
    /// both.
    /// </summary>
    class NativeBookingRoomRatesAdapter : RecyclerView.Adapter
    {
        Context mContext;
        List<RatePlan> ratePlanList;
        INativeBookingRoomsListingFragment Roomlistener;
        NativeBookingViewModel nativebookingviewmodel;
        Apartments SelectedApartment;
        /// <summary>
        /// Index of the owning room in the outer rooms list, passed back unchanged with each select
        /// tap.
        /// </summary>
        int parentposition = 0;
        public NativeBookingRoomRatesAdapter(Apartments apartments, Context context, List<RatePlan> ratePlans, INativeBookingRoomsListingFragment Roomlistener1, NativeBookingViewModel nativebookingviewmodel1, int parentposition1)
        {
            SelectedApartment = apartments;
            mContext = context;
            ratePlanList = ratePlans;
            Roomlistener = Roomlistener1;
            nativebookingviewmodel = nativebookingviewmodel1;
            parentposition = parentposition1;
        }



        /// <summary>
        /// Item ids are positions, so an id names a slot in ratePlanList and not a particular plan.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // The cast relies on OnCreateViewHolder always returning a RoomRatesViewHolder.
            RoomRatesViewHolder myholder = holder as RoomRatesViewHolder;
            var current = ratePlanList[position];
            myholder.RoomRateTypeTextView.Text = current.RatePlanName;
            myholder.RatesDescTV.Text = current.GuaranteeDescription;
            // The currency code comes from local storage, not from the plan, and gets a trailing
            // space so it sits apart from the amount.
            myholder.FromCurrrenyTextView.Text = LocalStorageUtility.GetInstance().GetPreferredCurrency() + " ";
            myholder.MoreDetailsTV.Text = nativebookingviewmodel.Language.NB_Room_Rates_more_details;

            // A non-empty unavailability message replaces the whole price block with the message
            // text. Otherwise the price block shows and the message is hidden, so each branch
            // undoes the other when a holder is reused.
            if (!string.IsNullOrEmpty(current.RoomAmountNotAvailableErrMsg))
            {
                myholder.NoErrorLinearLayout.Visibility = ViewStates.Gone;
                myholder.ErrorTextView.Visibility = ViewStates.Visible;
                myholder.ErrorTextView.Text = current.RoomAmountNotAvailableErrMsg;
            }
            else
            {
                myholder.NoErrorLinearLayout.Visibility = ViewStates.Visible;
                myholder.ErrorTextView.Visibility = ViewStates.Gone;

            }

            // The container and EarnPointsTV are both switched back on below, so a holder reused
            // after a plan without points shows the text again.
            if (!string.IsNullOrEmpty(current.DisplayEarnUptoPoints))
            {
                myholder.EarnPointsRelLayout.Visibility = ViewStates.Visible;
                myholder.EarnPointsTV.Visibility = ViewStates.Visible;
                myholder.EarnPointsTV.Text = current.DisplayEarnUptoPoints;
            }
            else
            {
                myholder.EarnPointsRelLayout.Visibility = ViewStates.Gone;
                myholder.EarnPointsTV.Visibility = ViewStates.Gone;
            }

            // Tax text is set on every bind without an empty check, so a plan with no message
            // blanks whatever text the holder had before.
            myholder.TaxFeeTV.Text = current.DisplayTaxIncludeExcludeMsg;
            // The campaign name drives the bonus-points row; a null or empty name hides the row.
            if (!string.IsNullOrEmpty(current.CampaignName))
            {
                myholder.BonusPointsRelLayout.Visibility = ViewStates.Visible;
                myholder.BonusPointsTextView.Text = current.CampaignName;
            }
            else
            {
                myholder.BonusPointsRelLayout.Visibility = ViewStates.Gone;

            }
            // The divider is hidden on the last item only and shown on every other, so a
            // recycled holder that was once last shows it again.
            if (position == ratePlanList.Count - 1)
            {
                myholder.RatesDividerLine.Visibility = ViewStates.Gone;
            }
            else
            {
                myholder.RatesDividerLine.Visibility = ViewStates.Visible;
            }


            // SelectedRoomsCount is a string. Null, empty or "0" means nothing is chosen, which
            // gives the plain select label, an unselected button and no icon.
            if (string.IsNullOrEmpty(current.SelectedRoomsCount) || current.SelectedRoomsCount == "0")
            {
                myholder.RoomSelectBtn.Text = nativebookingviewmodel.Language.NB_Room_Rates_select;
                myholder.RoomSelectBtn.Selected = false;
                // Clearing all four compound drawables removes the check icon that a reused holder
                // may still show.
                myholder.RoomSelectBtn.SetCompoundDrawablesWithIntrinsicBounds(null, null, null, null);

            }
            else
            {
                // The selected state and the green check icon mark a chosen plan. The label pairs
                // the count with a singular or plural word: "1" gives "1 " plus the Room text, and
                // "2" gives "2 " plus the Rooms text.
                myholder.RoomSelectBtn.Selected = true;
                if (current.SelectedRoomsCount == "1")
                {
                    myholder.RoomSelectBtn.Text = current.SelectedRoomsCount + " " + nativebookingviewmodel.Language.NB_Property_Result_TopBar_Room;

                }
                else
                {
                    myholder.RoomSelectBtn.Text = current.SelectedRoomsCount + " " + nativebookingviewmodel.Language.NB_Property_Result_TopBar_Rooms;
                }
                myholder.RoomSelectBtn.SetCompoundDrawablesWithIntrinsicBounds(null, null, mContext.GetDrawable(Resource.Drawable.icon_done_green), null);
            }

            // A new tag view is inflated and added for each non-empty tag on every bind. The flex
            // layout is cleared first, so views from earlier binds of this holder are removed.
            // Empty or null tag strings are skipped.
            myholder.RateTagsFlexLayout.RemoveAllViews();
            if (current.DisplayRateTags != null && current.DisplayRateTags.Count > 0)
            {
                myholder.RateTagsFlexLayout.Visibility = ViewStates.Visible;

                for (int i = 0; i < current.DisplayRateTags.Count; i++)
                {
                    if (!string.IsNullOrEmpty(current.DisplayRateTags[i]))
                    {
                        LayoutInflater inflater = LayoutInflater.From(mContext);
                        View childview = inflater.Inflate(Resource.Layout.rate_tag_design, null);
                        DalvirenCustomTextView tagTextView = childview.FindViewById<DalvirenCustomTextView>(Resource.Id.tagTextView);
                        tagTextView.Text = current.DisplayRateTags[i];
                        myholder.RateTagsFlexLayout.AddView(childview);
                    }
                }
            }
            else
            {
                myholder.RateTagsFlexLayout.Visibility = ViewStates.Gone;
            }
            // Price fields are filled last, after the row's other views.
            InitializeRateData(myholder, current);
            
        }

        /// <summary>
        /// Fills the strikethrough and current price views for one plan; it is called only from
        /// OnBindViewHolder.
        /// </summary>
        void InitializeRateData(RoomRatesViewHolder viewHolder, RatePlan selectedRatePlan)
        {

            // A strikethrough rate turns on the save percentage, the struck currency and the
            // struck amount together. Without one, all three are hidden.
            if (!string.IsNullOrEmpty(selectedRatePlan.StrikethroughRatePrefCurr))
            {
                viewHolder.SavePerTV.Visibility = ViewStates.Visible;
                viewHolder.StrikedCurrencyTV.Visibility = ViewStates.Visible;
                viewHolder.StrikedPointsDisplayByTV.Visibility = ViewStates.Visible;

                viewHolder.SavePerTV.Text = selectedRatePlan.DisplaySavePercentage;

                // The strike flag is OR-ed into the existing paint flags so that other flags stay
                // set. The else branch hides the view rather than clearing the flag.
                viewHolder.StrikedPointsDisplayByTV.PaintFlags = viewHolder.StrikedPointsDisplayByTV.PaintFlags | PaintFlags.StrikeThruText;

                viewHolder.StrikedCurrencyTV.Text = LocalStorageUtility.GetInstance().GetPreferredCurrency() + " ";
                viewHolder.StrikedPointsDisplayByTV.Text = selectedRatePlan.DisplayStrikethroughRatePrefCurr;
            }
            else
            {
                viewHolder.SavePerTV.Visibility = ViewStates.Gone;
                viewHolder.StrikedCurrencyTV.Visibility = ViewStates.Gone;
                viewHolder.StrikedPointsDisplayByTV.Visibility = ViewStates.Gone;
            }

            // Nightly sorting shows the per-night rate with the per-night label, and lowest-total
            // sorting shows the whole-stay rate with the per-stay label. For any other sort
            // option, both views keep their earlier text.
            if (nativebookingviewmodel.ApartmentInfoModel.SelectedStaySortOptionForRooms == PropertyListSortingOptions.NightlyRates)
            {
                viewHolder.FromRateTextView.Text = selectedRatePlan.DisplayPerNightRatePrefCurr;
                viewHolder.FromStayOptionsTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_Per_Night_text;
            }
            else if (nativebookingviewmodel.ApartmentInfoModel.SelectedStaySortOptionForRooms == PropertyListSortingOptions.LowestTotalStayPrice)
            {
                viewHolder.FromRateTextView.Text = selectedRatePlan.DisplayTotalStayRatePrefCurr;
                viewHolder.FromStayOptionsTextView.Text = nativebookingviewmodel.Language.NB_Property_Result_Per_Stay_text;

            }

        }

        /// <summary>
        /// Looks up each view of one rate row once and wires its three tap sources to the adapter's
        /// callbacks.
        /// </summary>
        public class RoomRatesViewHolder : RecyclerView.ViewHolder
        {

            public DalvirenCustomTextView RoomRateTypeTextView, EarnPointsTV, RatesDescTV, MoreDetailsTV, SavePerTV, StrikedPointsDisplayByTV, StrikedCurrencyTV;
            public DalvirenCustomTextView CurrencyTextView, RoomRateTextView, StayOptionTextView, TaxFeeTV;
            public DalvirenCustomButton RoomSelectBtn;
            public View RatesDividerLine;
            public LinearLayout RoomTagsLayout;
            public Com.Google.Android.Flexbox.FlexboxLayout RateTagsFlexLayout;


            public DalvirenCustomTextView FromCurrrenyTextView;
            public DalvirenCustomTextView FromRateTextView;
            public DalvirenCustomTextView FromStayOptionsTextView;
            public RelativeLayout BonusPointsRelLayout,EarnPointsRelLayout;
            public DalvirenCustomTextView BonusPointsTextView;

            public DalvirenCustomTextView ErrorTextView;
            public LinearLayout NoErrorLinearLayout;


            public RoomRatesViewHolder(View itemview, Action<int> listener, Action<int> moredetaillistener, Action<int> selectitemlistener) : base(itemview)
            {
                RateTagsFlexLayout = itemview.FindViewById<Com.Google.Android.Flexbox.FlexboxLayout>(Resource.Id.FlexboxLayoutRoomRates);
                RoomTagsLayout = itemview.FindViewById<LinearLayout>(Resource.Id.RoomRateTagsLayout);
                RoomRateTypeTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.roomratetype);
                EarnPointsTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.EarnPointsTV);
                EarnPointsRelLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.EarnPointsRelLayout);
                RatesDescTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ratesdesctv);
                SavePerTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.savepertv);
                MoreDetailsTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.moredetailTV);

                StrikedPointsDisplayByTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.pointsDisplayTv);
                StrikedCurrencyTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.strikedcurrencytextview);
                FromCurrrenyTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.FromCurrencyTextView);
                FromRateTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.text_from_rate);
                FromStayOptionsTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.text_stay_option);
                TaxFeeTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.taxfeetextview);
                RoomSelectBtn = itemview.FindViewById<DalvirenCustomButton>(Resource.Id.roomselectbtn);
                RatesDividerLine = itemview.FindViewById<View>(Resource.Id.ratesdividerline);

                BonusPointsRelLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.BonusPointsRelLayout);
                BonusPointsTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.BonusPointsTextView);

                NoErrorLinearLayout = itemview.FindViewById<LinearLayout>(Resource.Id.NoerrorLayout);
                ErrorTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.errortextview);


                // Each handler reads Position when tapped, not when attached, so a recycled holder
                // reports its current row.
                itemview.Click += (sender, e) => listener(Position);
                MoreDetailsTV.Clickable = true;
                MoreDetailsTV.Click += (sender, e) => moredetaillistener(Position);
                RoomSelectBtn.Clickable = true;
                RoomSelectBtn.Click += (sender, e) => selectitemlistener(Position);

             
            }
        }


        /// <summary>
        /// The row count equals the plan list length, so an empty list shows no rows.
        /// </summary>
        public override int ItemCount
        {
            get { return ratePlanList.Count; }
        }

        /// <summary>
        /// Raised with the tapped row's position when the whole row is clicked.
        /// </summary>
        public event EventHandler<int> ItemClick;


        /// <summary>
        /// Passes the tapped plan to the fragment listener, which opens the rate description bottom
        /// sheet.
        /// </summary>
        private void MoreDetailsClick(int position)
        {
            Roomlistener.OpenRateDescriptionBottomSheet(ratePlanList[position]);
        }

        /// <summary>
        /// Reports the tapped plan together with the owning room, the room's outer-list index and
        /// the plan's index, so the listener can find the row in both lists.
        /// </summary>
        private void SelectButtonClick(int position)
        {
           
            Roomlistener.RatePlanButtonSelected(ratePlanList[position],SelectedApartment,parentposition,position);
        }

        /// <summary>
        /// The row is inflated against parent without being attached. The holder gets OnClick,
        /// MoreDetailsClick and SelectButtonClick as its row, details and select callbacks.
        /// </summary>
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.bookingroomrates_cardview_design, parent, false);
            return new RoomRatesViewHolder(itemView, OnClick,MoreDetailsClick, SelectButtonClick);
        }

        /// <summary>
        /// Forwards a row tap to ItemClick subscribers; with no subscriber the tap goes nowhere.
        /// </summary>
        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }


    }


}
