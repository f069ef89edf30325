/*
 * Lists the subcategories of one service request category. Each row shows a localized name, an
 * optional price and a quantity that plus and minus buttons change between 0 and MaxQuantity. The
 * adapter reads and writes the SubCategories of the PlatformRequestInput it was given, storing
 * each new Quantity back as a string and then calling OnItemCountChanges on the listener.
 * OnBindViewHolder sets text, visibility and button handlers, while PlusButtonlickhandle and
 * Minuslickhandle do the counting and keep the buttons' enabled state in step with the count. For
 * the ADDCLEAN category the counter is hidden and an arrow is shown instead.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using Android.Support.V7.Widget;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using System.Timers;
using DALVIREN.Droid.Activities.Fragments.RequestService;
using System.Globalization;
using DALVIREN.Core.Helpers;
using Android.Util;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    public class RequestServiceSubcategoryListAdapter
        : Android.Support.V7.Widget.RecyclerView.Adapter
    {
        LangRequestService langRequestService;
		Context mContext;
        RequestServiceViewModel ServiceViewModel;
        /// <summary>
        /// Shared request input: its CategoryId selects the row mode, and its SubCategories both
        /// back the list and receive the edited quantities.
        /// </summary>
        PlatformRequestInput platformRequestInput;
        /// <summary>
        /// Notified after every quantity change.
        /// </summary>
        ISubCategoryRequestServiceFragment mListener;
        public event EventHandler<int> ItemClick;

        public RequestServiceSubcategoryListAdapter(RequestServiceViewModel requestServiceViewModel, Context context, LangRequestService language, PlatformRequestInput platformRequestInput1,ISubCategoryRequestServiceFragment serviceListener)
        {
            ServiceViewModel = requestServiceViewModel;
            langRequestService = language;
			mContext = context;
            platformRequestInput= platformRequestInput1;
            mListener = serviceListener;
		}

        public override int ItemCount
        {
            get => platformRequestInput.SubCategories.Count;
        }

        /// <summary>
        /// Replace the contents of a view called by the RecyclerView.LayoutManager
        /// </summary>
        /// <param name="holder"></param>
        /// <param name="position"></param>
        public override void OnBindViewHolder(Android.Support.V7.Widget.RecyclerView.ViewHolder holder, int position)
        {
            RequestSubCategory subCategory = platformRequestInput.SubCategories[position];
            var viewHolder = holder as RequestServiceSubcategoryViewHolder;
            viewHolder.ItemPrice.Text = subCategory.AmountPerUnitDisplay;

            string requestServiceDetails = ServiceViewModel.GetLanguageValueFrom(subCategory.SubCategoryDescription);
            
            viewHolder.ItemName.Text = CommonUtility.ValidateString(requestServiceDetails, subCategory.SubCategoryDescription);
            // A missing price, or a price of exactly "0", hides the price label.
            if (String.IsNullOrEmpty(subCategory.AmountPerUnit) || subCategory.AmountPerUnit.Equals("0"))
            {
                viewHolder.ItemPrice.Visibility = ViewStates.Gone;
            }
            if (subCategory != null)
            {
                viewHolder.CountTextView.Text = subCategory.Quantity;
            }
            // ADDCLEAN rows show an arrow in place of the plus/minus counter; every other category
            // shows the counter and hides the arrow.
            if (platformRequestInput.CategoryId.Equals("ADDCLEAN"))
            {
                viewHolder.ButtonLayout.Visibility = ViewStates.Gone;
                viewHolder.ArrowImageView.Visibility = ViewStates.Visible;
            }
            else
            {
                viewHolder.ButtonLayout.Visibility = ViewStates.Visible;
                viewHolder.ArrowImageView.Visibility = ViewStates.Gone;
            }
            // A count of "0" starts with minus disabled, since the count cannot go below zero.
            if (subCategory.Quantity.Equals("0"))
            {
                viewHolder.MinusButton.Enabled = false;
            }
            viewHolder.PlusButton.Clickable = true;
            // Content descriptions join a fixed verb and the localized item name, for example "Add
            // " followed by that name.
            viewHolder.PlusButton.ContentDescription = "Add "+ServiceViewModel.GetLanguageValueFrom(subCategory.SubCategoryDescription); 
            // The HasOnClickListeners check keeps a rebind of the same holder from adding a second
            // handler, which would change the count twice per tap.
            if (!(viewHolder.PlusButton.HasOnClickListeners))
            {
                viewHolder.PlusButton.Click += delegate (object o, EventArgs e)
                {
                    PlusButtonlickhandle(position, viewHolder);
                };
            }
            viewHolder.MinusButton.ContentDescription = "Remove " + ServiceViewModel.GetLanguageValueFrom(subCategory.SubCategoryDescription);
            if (!(viewHolder.MinusButton.HasOnClickListeners))
            {
                viewHolder.MinusButton.Click += delegate (object o, EventArgs e)
                {
                    Minuslickhandle(position, viewHolder);
                };
            }
            viewHolder.MinusButton.Clickable = true;
        }

        /// <summary>
        /// Quantity and MaxQuantity are strings parsed as 16-bit integers with the invariant
        /// culture, so a non-numeric value throws a FormatException. Example: with Quantity "2" and
        /// MaxQuantity "3", the count becomes 3, the label and Quantity become "3" and the listener
        /// is notified. Because 3 equals the maximum, plus is disabled and minus is enabled. At
        /// Quantity "3" nothing changes.
        /// </summary>
        public void PlusButtonlickhandle(int position, RequestServiceSubcategoryViewHolder vh)
        {
            var subCategory = platformRequestInput.SubCategories[position];

            int currentCount = Convert.ToInt16(subCategory.Quantity, CultureInfo.InvariantCulture);

            if (currentCount + 1 <= Convert.ToInt16(subCategory.MaxQuantity, CultureInfo.InvariantCulture))
            {
                currentCount = currentCount + 1;

                vh.CountTextView.Text = currentCount + "";
                if (subCategory != null)
                {
                    subCategory.Quantity = currentCount + "";
                    mListener.OnItemCountChanges();
                    // Reaching the maximum locks plus; any count above zero re-enables minus.
                    if (currentCount == Convert.ToInt16(subCategory.MaxQuantity, CultureInfo.InvariantCulture))
                    {
                        vh.PlusButton.Enabled = false;
                        vh.MinusButton.Enabled = true;
                    }
                    else if (currentCount > 0)
                    {
                        vh.MinusButton.Enabled = true;
                    }
                }
            }

        }
        /// <summary>
        /// Works like the plus handler but with a floor of zero. Example: with Quantity "1" and
        /// MaxQuantity "3", the count becomes 0, Quantity becomes "0" and the listener is notified.
        /// Minus is then disabled, and because 0 is below 3, plus is enabled again. At "0" nothing
        /// changes.
        /// </summary>
        public void Minuslickhandle(int position, RequestServiceSubcategoryViewHolder vh)
        {

            var subCategory = platformRequestInput.SubCategories[position];
            int currentCount = Convert.ToInt16(subCategory.Quantity, CultureInfo.InvariantCulture);

            if (currentCount - 1 >= 0)
            {
                currentCount = currentCount - 1;
                vh.CountTextView.Text = currentCount + "";
                if (subCategory != null)
                {
                    subCategory.Quantity = currentCount + "";
                    mListener.OnItemCountChanges();
                    if (currentCount == 0)
                    {
                        vh.MinusButton.Enabled = false;
                    }
                    // Any count below the maximum lets plus be used again, for example after
                    // stepping down from the maximum.
                    if (currentCount < Convert.ToInt16(subCategory.MaxQuantity))
                    {
                        vh.PlusButton.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// called by the layout manager when it needs a new view
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="viewType"></param>
        /// <returns></returns>
        public override Android.Support.V7.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemView = LayoutInflater.From(parent.Context).Inflate(Resource.Layout.request_service_subcategory_list_item, parent, false);
            return new RequestServiceSubcategoryViewHolder(itemView, OnClick);
        }

        // Event handler for item clicks:
        void OnClick(int obj)
        {
            ItemClick?.Invoke(this, obj);
        }

        /// <summary>
        /// Each position is its own view type, so a holder is only rebound for the position it was
        /// created for.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return position;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

			public class RequestServiceSubcategoryViewHolder
            : Android.Support.V7.Widget.RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView ItemName;
            public DalvirenCustomTextView ItemPrice;
            public ImageButton PlusButton;
            public ImageButton MinusButton;
            public DalvirenCustomTextView CountTextView;
            public LinearLayout ButtonLayout;
            public ImageView ArrowImageView;
            public RequestServiceSubcategoryViewHolder(View itemview, Action<int> listener)
                : base(itemview)
            {
                ItemName = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ItemName);
                ItemPrice = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.ItemPrice);
                CountTextView = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.BollowCount);
                PlusButton = itemview.FindViewById<ImageButton>(Resource.Id.plusButton);
                MinusButton = itemview.FindViewById<ImageButton>(Resource.Id.minusButton);
                ButtonLayout = itemview.FindViewById<LinearLayout>(Resource.Id.LinearLayout_Button);
                ArrowImageView = itemview.FindViewById<ImageView>(Resource.Id.rightArrow);
                // A tap on the row itself reports the holder's position through OnClick and the
                // ItemClick event.
                itemview.Click += (sender, e) => listener(base.Position);
            }
        }
    }
}
