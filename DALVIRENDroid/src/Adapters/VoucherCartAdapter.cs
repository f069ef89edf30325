/*
 * Binds cart vouchers to rows and sends menu taps back to an IBuyVoucherCartListener with the
 * voucher and its index. Texts come from LangBuyVoucher, the price comes from the item in the
 * member's preferred currency, and BVCartViewModel chooses the icon. IsReadOnly, fixed at
 * construction, decides both what a bind shows and whether OnMenuClick forwards a tap. A read-only
 * list therefore neither shows the error or the menu nor reports clicks.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BuyModule.BuyVouchers;
using DALVIREN.Droid.Activities.Fragments.BuyVouchers;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The vouchers in the cart: title, for whom, quantity, price and the error the last
    /// reservation gave the line. On the cart page the row's menu button asks the listener for the
    /// edit/remove options (a delete icon where removing is the only one); on the confirmation
    /// page the rows are read-only.
    /// </summary>
    public class VoucherCartAdapter : RecyclerView.Adapter
    {
        public List<InCartVocuher> CartItemsList;
        private LangBuyVoucher langBuyVoucher;
        private IBuyVoucherCartListener mListener;
        private Activity mActivity;
        private BVCartViewModel bVCartViewModel;
        private string PageType;
        private bool IsReadOnly;

        public VoucherCartAdapter(List<InCartVocuher> dataList, LangBuyVoucher langBuyVoucher1, IBuyVoucherCartListener listener, Activity activity,
            BVCartViewModel viewModel, string pageType, bool isReadOnly = false)
        {
            CartItemsList = dataList;
            langBuyVoucher = langBuyVoucher1;
            mListener = listener;
            mActivity = activity;
            bVCartViewModel = viewModel;
            PageType = pageType;
            IsReadOnly = isReadOnly;
        }

        /// <summary>
        /// A null list counts as zero rows instead of failing.
        /// </summary>
        public override int ItemCount => CartItemsList?.Count ?? 0;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var vh = holder as VoucherCartViewHolder;
            InCartVocuher item = CartItemsList[position];

            vh.TitleText.Text = item.VoucherTitle;
            if (item.PurchaseAs == PurchaseType.AsGift)
            {
                // Trim removes the spaces left at either end when the label or a recipient name is
                // null. For example, first name Ann with a null last name gives the label followed
                // by Ann, with no trailing space.
                vh.PurchasedForText.Text = $"{langBuyVoucher?.Buy_vouchers_purchased_as_gift} {item.GuestDetail?.RecipientFirstname} {item.GuestDetail?.RecipientLastname}".Trim();
            }
            else
            {
                vh.PurchasedForText.Text = langBuyVoucher?.Buy_vouchers_purchased_for_myself;
            }
            vh.QuantityText.Text = $"{langBuyVoucher?.Buy_vouchers_qty} {item.Quantity}";
            // The currency comes from the saved dashboard preferences. If the helper, the
            // preferences or the value is null, CNY is used.
            string currency = PreferenceDataHelper.Instance?.GetMemberDashboardPreferences()?.currency ?? "CNY";
            vh.PriceText.Text = item.GetCalculatedPreferredPrice(currency);

            // Read-only rows hide both the error and the menu and stop here, so nothing below
            // touches them.
            if (IsReadOnly)
            {
                vh.ErrorText.Visibility = ViewStates.Gone;
                vh.MenuButton.Visibility = ViewStates.Gone;
                return;
            }
            // Visibility is set on every bind in both branches because holders are reused. A null
            // or empty ErrorMessage hides the error line.
            vh.ErrorText.Visibility = string.IsNullOrEmpty(item.ErrorMessage) ? ViewStates.Gone : ViewStates.Visible;
            vh.ErrorText.Text = item.ErrorMessage;
            vh.MenuButton.Visibility = ViewStates.Visible;
            // The delete icon appears only when the view model returns true for the error code. A
            // null view model or a false result gives the edit icon.
            vh.MenuButton.SetImageResource(bVCartViewModel?.ShowDeleteIcon(item.ErrorCode) == true ? Resource.Drawable.notification_delete : Resource.Drawable.edit_ic);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.voucher_cart_list_item, parent, false);
            return new VoucherCartViewHolder(itemView, OnMenuClick);
        }

        void OnMenuClick(int position)
        {
            // LayoutPosition is -1 while a row has no position, and the upper bound keeps an index
            // past the end of CartItemsList from reaching the listener. Taps on a read-only list
            // are dropped as well.
            if (!IsReadOnly && position > -1 && position < ItemCount)
            {
                mListener?.CartEditDeleteButtonClick(CartItemsList[position], position);
            }
        }

        public class VoucherCartViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView TitleText, PurchasedForText, QuantityText, PriceText, ErrorText;
            public ImageView MenuButton;

            public VoucherCartViewHolder(View itemview, Action<int> listener) : base(itemview)
            {
                TitleText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.cartVoucherTitle);
                PurchasedForText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.cartVoucherPurchasedFor);
                QuantityText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.cartVoucherQuantity);
                PriceText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.cartVoucherPrice);
                ErrorText = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.cartVoucherError);
                MenuButton = itemview.FindViewById<ImageView>(Resource.Id.cartVoucherMenuButton);
                // LayoutPosition is read at click time, so the index matches the row as it is
                // currently laid out.
                MenuButton.Click += (sender, e) => listener(LayoutPosition);
            }
        }
    }
}
