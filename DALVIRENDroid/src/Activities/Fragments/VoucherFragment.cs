/*
 * Hosts the voucher screen. It loads vouchers through one VouchersViewModel, then builds two
 * VoucherListFragment tabs, active and past, inside a ViewPager and TabLayout. The same view model
 * instance goes to both list fragments and to the detail fragment, so its LstVoucher and
 * CurrentVoucherType are shared state, and CurrentVoucherType is set just before each list is
 * built or reloaded. Adding a voucher goes through AddVoucherDialog, which calls back into
 * AddVoucherOkClick. Tapping an active voucher fetches its details and pushes
 * VoucherDetailFragment onto the back stack.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.Activities.Fragments.Vouchers;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using Fragment = Android.Support.V4.App.Fragment;

namespace DALVIREN.Droid.Activities.Fragments
{
	/// <summary>
	/// Implements IVoucherFragment so list items can open the detail screen, and IAddVoucherDialog
	/// so the add dialog can hand back the code the user entered.
	/// </summary>
	public class VoucherFragment : Fragment, IVoucherFragment, IAddVoucherDialog
	{
		AlertDialog progressDialog;
		DalvirenCustomTextView TitleView;
		ImageView BackButton;
		ImageView AddVoucherButton;
		TabLayout tabLayout;
		ViewPager viewPager;
		VoucherListFragment _activeVouchersFragment;
		VoucherListFragment _pastVouchersFragment;
		IUpdateAccountFragment updateListener;
		VouchersViewModel _VouchersViewModel;

		DalvirenSuccessDialog ResponseDialog;
		AddVoucherDialog addVoucherDialog;
		DalvirenSuccessDialog failureDialog;

		/// <summary>
		/// Built without a listener, OnDetach skips the status bar update.
		/// </summary>
		public VoucherFragment()
		{
			_VouchersViewModel = new VouchersViewModel();
		}

		public VoucherFragment(IUpdateAccountFragment listener)
		{
			updateListener = listener;
			_VouchersViewModel = new VouchersViewModel();
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.VouchersFragment, null);

			// Views must be found first, because InitializeData shows progressDialog and later
			// fills TitleView, BackButton and viewPager.
			InitializeViews(view);
			InitializeData();
			ChangeStatusBarColor();
			return view;
		}

		/// <summary>
		/// Undoes the tab bar hiding done in ChangeStatusBarColor when the fragment leaves its
		/// activity, and asks the listener to restore its own status bar.
		/// </summary>
		public override void OnDetach()
		{
			// A direct cast, so a host that is not a DashboardActivity throws InvalidCastException
			// instead of reaching the null check.
			var dashboard = (DashboardActivity)Activity;
			if (dashboard != null)
			{
				dashboard.ShowTabBar();
			}
			if(updateListener != null)
			  updateListener.UpdateStatusBarBackground();
			base.OnDetach();
		}

		private void ChangeStatusBarColor()
		{
			// Status bar colouring needs API 21. Before that the early return also skips
			// HideTabBar, so the tab bar stays visible.
			if (Build.VERSION.SdkInt < BuildVersionCodes.Lollipop)
			{
				return;
			}
			Activity.Window.ClearFlags(WindowManagerFlags.TranslucentStatus);
			Activity.Window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);
			// Setting SystemUiVisibility a second time below overwrites this value instead of
			// combining with it. Only LightStatusBar stays in effect after the method runs.
			Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
			Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Resource.Color.dalviren_grey_lite_border)));
			Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LightStatusBar;
			var dashboard = (DashboardActivity)Activity;
			if (dashboard != null)
			{
				dashboard.HideTabBar();
			}
		}

		void InitializeViews(View view)
		{
			AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
			builder.SetCancelable(false);
			builder.SetView(Resource.Layout.LayoutProgessDialog);
			progressDialog = builder.Create();
			progressDialog.Window.SetBackgroundDrawable(new ColorDrawable(Color.Transparent));

			TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.tv_title);
			BackButton = view.FindViewById<ImageView>(Resource.Id.btn_back);
			tabLayout = view.FindViewById<TabLayout>(Resource.Id.tabLayout);
			viewPager = view.FindViewById<ViewPager>(Resource.Id.viewPaytabPager);
			AddVoucherButton = view.FindViewById<ImageView>(Resource.Id.img_add);
			AddVoucherButton.Clickable = true;
			AddVoucherButton.Click += AddVoucherButton_Click;
		}

		/// <summary>
		/// Called from OnCreateView without being awaited, so the view is returned while vouchers
		/// still load. The tabs get their adapter only after GetVouchersAsync completes.
		/// </summary>
		async void InitializeData()
		{
			Activity.RunOnUiThread(() => {

				if (!progressDialog.IsShowing)
				{
					progressDialog.Show();
				}
			});
			await _VouchersViewModel.GetVouchersAsync();
			// If the fragment was detached during the load, Activity is null. Only the spinner is
			// closed and all UI setup is skipped.
			if (Activity == null)
			{
				if (progressDialog.IsShowing)
				{
					progressDialog.Dismiss();
				}
				return;
			}
			var LangModel = _VouchersViewModel.Language;

			Activity.RunOnUiThread(() => {
				if (progressDialog.IsShowing)
				{
					progressDialog.Dismiss();
				}
			});
			TitleView.Text = LangModel.Vouchers_title;
			BackButton.Clickable = true;
			BackButton.Click += ((sender, e) =>
			{
				Activity.OnBackPressed();
			});
			// Both list fragments get the same LstVoucher reference. CurrentVoucherType is left at
			// Past afterwards, the type of the last tab built.
			_activeVouchersFragment = new VoucherListFragment(VoucherType.Active, _VouchersViewModel.LstVoucher,this, _VouchersViewModel);
			_VouchersViewModel.CurrentVoucherType = VoucherType.Past;
			_pastVouchersFragment = new VoucherListFragment(VoucherType.Past, _VouchersViewModel.LstVoucher, this, _VouchersViewModel);

			Fragment[] fragments = new Fragment[] { _activeVouchersFragment,_pastVouchersFragment };
            var titles = CharSequence.ArrayFromStringArray(new[] { LangModel.Vouchers_active_button,LangModel.Vouchers_past_button });

			// ChildFragmentManager is used because the tab pages are nested inside this fragment.
			viewPager.Adapter = new VoucherTabsAdapter(this.ChildFragmentManager, fragments, titles);
			viewPager.Adapter.NotifyDataSetChanged();
			tabLayout.SetupWithViewPager(viewPager);
		}

		private void TabLayout_TabSelected(object sender, TabLayout.TabSelectedEventArgs e)
		{
			if(tabLayout.SelectedTabPosition == 0)
			{
				_VouchersViewModel.CurrentVoucherType = VoucherType.Active;
			}
			else if (tabLayout.SelectedTabPosition == 0)
			{
				_VouchersViewModel.CurrentVoucherType = VoucherType.Past;
			}
		}

		/// <summary>
		/// Each tap creates a fresh dialog and stores it in addVoucherDialog, which
		/// AddVoucherOkClick later hides or updates.
		/// </summary>
		private void AddVoucherButton_Click(object sender, EventArgs e)
		{
			addVoucherDialog = new AddVoucherDialog(
				Activity,_VouchersViewModel.Language.Redeem_voucher_add_to_my_voucher,_VouchersViewModel.Language.Redeem_enter_voucher_code, this);
			// The pop-up is 80% of the screen width, e.g. 1080 px gives 864 px.
			var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
			addVoucherDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
			addVoucherDialog.ShowDialog();
		}

		/// <summary>
		/// Called by the active list with the tapped voucher and its position. If GetVoucherInfo
		/// returns null, the detail screen opens with the list's own copy of the voucher.
		/// </summary>
		public async void MoveToDetailFragment(DALVIREN.Core.Models.VoucherModal voucherModal,int index)
		{
			Activity.RunOnUiThread(() => {

				DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity,true);
			});
			var data = await _VouchersViewModel.GetVoucherInfo(voucherModal);
			Activity.RunOnUiThread(() => {

				DalvirenProgressIndicator.Instance.StopLoader();
			});
			if (data != null)
			{
				voucherModal = data;
			}
			var transaction = Activity.SupportFragmentManager.BeginTransaction();
			// Add, not Replace, keeps this fragment alive beneath the detail screen.
			// AddToBackStack(null) lets Back remove the detail again.
			transaction.Add(Resource.Id.FragmentContainer6, new VoucherDetailFragment(voucherModal,_VouchersViewModel,index));
			transaction.SetTransition(Android.Support.V4.App.FragmentTransaction.TransitFragmentOpen).AddToBackStack(null).Commit();
		}

		/// <summary>
		/// Shows the generic error popup at 80% of the screen width. Its OK button hides it through
		/// BtnFailureOkClick.
		/// </summary>
		void ShowFailureDialog()
		{
			ResponseDialog = new DalvirenSuccessDialog(Activity, _VouchersViewModel.Language.Unexpected_error_popup_title, 
				_VouchersViewModel.Language.Unexpected_error_popup_message, BtnFailureOkClick);
			var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
			ResponseDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
			ResponseDialog.ShowDialog();
		}

		private void BtnFailureOkClick(object sender, EventArgs e)
		{
			if (ResponseDialog != null)
			{
				ResponseDialog.HideDialog();
			}
		}

		public void MoveToViewTermsFragment(DALVIREN.Core.Models.VoucherModal voucherModal)
		{
		}

		/// <summary>
		/// Called by AddVoucherDialog with the entered code. The keyboard is hidden first, and the
		/// null-conditional passes null to HideKeybaord when no dialog exists.
		/// </summary>
		public async void AddVoucherOkClick(string searchText)
		{
			HideKeybaord(addVoucherDialog?.SearchCouponCode);

			Activity.RunOnUiThread(() => {

				DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
			});
			var addOperationSuccessful = await _VouchersViewModel.LinkRedeemableVoucherAsync(searchText);
			Activity.RunOnUiThread(() => {

				DalvirenProgressIndicator.Instance.StopLoader();
			});
			// On success the dialog closes and the added popup appears, and the lists reload only
			// when its OK is pressed. On failure the dialog stays open with an error line and the
			// lists reload at once.
			if (addOperationSuccessful)
			{
				addVoucherDialog.HideDialog();
				GoBack();
			}
			else
			{
				addVoucherDialog.UpdateErrorText(_VouchersViewModel.Language.Add_voucher_this_voucher_is_not_valid);
				ReloadLists();
			}
		}

		private void GoBack()
		{
			ShowVoucherAddedPopup();
		}

		 /// <summary>
		 /// Fetches vouchers again and refreshes both tabs. ReloadListData reads CurrentVoucherType
		 /// from the shared view model, so the type is set right before each call: Active, then
		 /// Past.
		 /// </summary>
		 async void ReloadLists()
		{
			Activity.RunOnUiThread(() => {

				DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
			});
			await _VouchersViewModel.GetVouchersAsync();
			Activity.RunOnUiThread(() => {

				DalvirenProgressIndicator.Instance.StopLoader();
			});
			_VouchersViewModel.CurrentVoucherType = VoucherType.Active;
			// The list fragments are null until InitializeData has finished, hence the
			// null-conditional calls.
			_activeVouchersFragment?.ReloadListData();
			_VouchersViewModel.CurrentVoucherType = VoucherType.Past;
			_pastVouchersFragment?.ReloadListData();
		}

		/// <summary>
		/// Shows the voucher-added confirmation at 80% width. Its OK handler closes it and triggers
		/// ReloadLists.
		/// </summary>
		public void ShowVoucherAddedPopup()
		{
			failureDialog = new DalvirenSuccessDialog(Activity, _VouchersViewModel.Language.Redeem_voucher_voucher_added,
			   _VouchersViewModel.Language.Buy_vouchers_successfully_added_your_voucher, OnFailureOkClik);
			var width = (int)(Resources.DisplayMetrics.WidthPixels * 0.8);
			failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
			failureDialog.ShowDialog();
		}

		/// <summary>
		/// ReloadLists runs only when the popup was created by ShowVoucherAddedPopup.
		/// </summary>
		private void OnFailureOkClik(object sender, EventArgs e)
		{
			if (failureDialog != null)
			{
				failureDialog.HideDialog();
				ReloadLists();
			}
		}

		/// <summary>
		/// With a null view, focus is not cleared and HideSoftInputFromWindow receives a null
		/// token. Any exception is logged and swallowed so the add flow continues.
		/// </summary>
		private void HideKeybaord(View v)
		{
			try
			{
				if (v != null)
				{
					v.ClearFocus();

				}

				InputMethodManager inputMethodManager = (InputMethodManager)this.Context.GetSystemService(Context.InputMethodService); 
				inputMethodManager.HideSoftInputFromWindow(v?.WindowToken, HideSoftInputFlags.None);
			}
			catch (Exception)
			{
				DALVIREN.Core.Helpers.DALVIRENLoger.WriteLine("HideKeybaord Exception", false);
			}
		}


	}
}
