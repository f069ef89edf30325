/*
 * Shows one tab of vouchers in a RecyclerView, or a bold no-data message when its list is empty.
 * The owning VoucherFragment passes the tab type, the initial list, a listener and the shared
 * VouchersViewModel through the constructor. ReloadListData later rebuilds the adapter from the
 * view model's current LstVoucher and CurrentVoucherType. Only Active items react to taps,
 * forwarding the item and its index to IVoucherFragment.MoveToDetailFragment.
 */
using System.Collections.Generic;
using Android.Graphics;
using Android.OS;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Fragment = Android.Support.V4.App.Fragment;

namespace DALVIREN.Droid.Activities.Fragments
{
	public class VoucherListFragment : Fragment
	{
		List<VoucherModal> _voucherList;
		private RecyclerView.LayoutManager layoutManager;
		RecyclerView VouchersRecyclerView;
		VoucherListAdapter voucherListAdapter;
		VoucherType _VoucherType;
		IVoucherFragment VoucherListener;
		VouchersViewModel _VouchersViewModel;

		LinearLayout NodataLayout;
		DalvirenCustomTextView NodataTextView;

        /// <summary>
        /// Keeps the given list reference as it is, so this list is the same object the view model
        /// held at construction.
        /// </summary>
        public VoucherListFragment(VoucherType voucherType, List<VoucherModal> voucherList, IVoucherFragment listener, VouchersViewModel vouchersViewModel)
		{
			_VoucherType = voucherType;
			_voucherList = voucherList;
			VoucherListener = listener;
			_VouchersViewModel = vouchersViewModel;
        }

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.FragmentVoucherListView, null);

			if(_VoucherType.Equals(VoucherType.Active))
			{
				AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.VoucherListPast);
			}
			else if (_VoucherType.Equals(VoucherType.Past))
			{
				AdobeAnalytics.GetInstance().TrackScreen(AdobeAnalytics.ScreenNames.VoucherListUpComing);
			}

			NodataLayout = view.FindViewById<LinearLayout>(Resource.Id.layout_tv_nodata);
			NodataTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.Info_message_tv);
			VouchersRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.list_Vouchers);
			// RecyclerView needs a layout manager to lay out rows, so it is attached here before
			// InitializeViews sets the adapter.
			layoutManager = new LinearLayoutManager(Activity);
			VouchersRecyclerView.SetLayoutManager(layoutManager);
			InitializeViews(view);
			InitializeData();
			return view;
		}

		void InitializeViews(View view)
		{
			// Null and empty lists both take the no-data branch. For example, 0 vouchers hides the
			// RecyclerView and shows the message.
			if (_voucherList != null && _voucherList.Count > 0)
			{
				if (VouchersRecyclerView != null)
				{
					VouchersRecyclerView.Visibility = ViewStates.Visible;
				}
				if (NodataLayout != null)
				{
					NodataLayout.Visibility = ViewStates.Gone;
				}
				voucherListAdapter = new VoucherListAdapter(Activity, _voucherList,_VoucherType);
				VouchersRecyclerView.SetAdapter(voucherListAdapter);
				voucherListAdapter.ItemClick += VoucherListAdapter_ItemClick;
			}
			else
			{
				if (VouchersRecyclerView != null)
				{
					VouchersRecyclerView.Visibility = ViewStates.Gone;
				}
				if (NodataLayout != null)
				{
					NodataLayout.Visibility = ViewStates.Visible;

					SetNodataTextView();
				}
			}
		}

		/// <summary>
		/// e is the tapped position and indexes _voucherList. Taps on the Past tab do nothing.
		/// </summary>
		private void VoucherListAdapter_ItemClick(object sender, int e)
		{
			if (_VoucherType.Equals(VoucherType.Active))
			{
				var voucher = _voucherList[e];
				VoucherListener.MoveToDetailFragment(voucher,e);
			}
		}

		/// <summary>
		/// Always shows the RecyclerView and hides the no-data layout. The adapter type comes from
		/// the view model's CurrentVoucherType rather than _VoucherType, so the caller sets it
		/// first. _voucherList is replaced too, so click positions index the new data.
		/// </summary>
		public void ReloadListData()
		{
			VouchersRecyclerView.Visibility = ViewStates.Visible;
			NodataLayout.Visibility = ViewStates.Gone;
			voucherListAdapter = new VoucherListAdapter(Activity, _VouchersViewModel.LstVoucher, _VouchersViewModel.CurrentVoucherType);
			VouchersRecyclerView.SetAdapter(voucherListAdapter);
			_voucherList = _VouchersViewModel.LstVoucher;
			voucherListAdapter.ItemClick += VoucherListAdapter_ItemClick;
		}

		void InitializeData()
		{

		}

		/// <summary>
		/// Wraps the whole message in one bold span from 0 to its length. ExclusiveExclusive keeps
		/// text inserted at either edge from turning bold.
		/// </summary>
		void SetNodataTextView()
		{
			SpannableStringBuilder builder = new SpannableStringBuilder();

			SpannableString noVoucherText = new SpannableString(_VouchersViewModel.Language.Voucher_no_voucher_available);

			noVoucherText.SetSpan(new StyleSpan(TypefaceStyle.Bold), 0, noVoucherText.Length(), SpanTypes.ExclusiveExclusive);

			builder.Append(noVoucherText);
			

			NodataTextView.SetText(builder, TextView.BufferType.Spannable);
		}

	}
}
