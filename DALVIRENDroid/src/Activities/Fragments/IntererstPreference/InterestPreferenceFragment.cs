/*
 * Lets the user pick interest preferences from chips laid out in a wrapping flex grid, then save
 * them through PreferenceViewModel. OnCreateView wires the views, starts loading the options and
 * hides the dashboard tab bar, which OnStop shows again. Taps flow from InterestPreferenceAdapter
 * into Adapter_ItemClick, which flips IsSelected, keeps intererstPreferenceArray in step and asks
 * the view model whether Save may be enabled. Save calls the view model, then either reports the
 * chosen titles to analytics and goes back, or shows an error dialog.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using DALVIREN.Core.Models;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using Com.Google.Android.Flexbox;

namespace DALVIREN.Droid.Activities.Fragments.IntererstPreference
{
	public class InterestPreferenceFragment : Android.Support.V4.App.Fragment, InterestPreferenceListener
	{
		PreferenceViewModel preferenceViewModel;

		RecyclerView interestRecylerView;
		FlexboxLayoutManager flexboxLayoutManager;
		DalvirenCustomButton SaveButton;
		Android.Widget.ImageView BackButton;
		DalvirenCustomTextView Title_textView;
		DalvirenSuccessDialog failureDialog;

		DalvirenCustomTextView InterestHeaderLabel;

		private InterestPreferenceAdapter adapter;
		/// <summary>
		/// Elapsed-realtime stamp of the last accepted chip tap, used to drop taps less than one
		/// second apart. It starts at 0, so the first tap always passes.
		/// </summary>
		private long mLastClickTime;

		public InterestPreferenceFragment(PreferenceViewModel preferenceViewModel1) : base()
		{
			this.preferenceViewModel = preferenceViewModel1;
		}
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var view = inflater.Inflate(Resource.Layout.interest_preference_fragment, container, false);
			this.InitializeViews(view);
			this.InititalizeData();
            // The host is expected to be a DashboardActivity, whose tab bar stays hidden while
            // this screen is up.
            var activity = (DashboardActivity)this.Activity;
			if (activity != null) {
                activity.HideTabBar();
            }
			return view;
		}

		private void InitializeViews(View view)
		{
			this.interestRecylerView = view.FindViewById<RecyclerView>(Resource.Id.CommonRecyclerView);
			SaveButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.activity_dashboard_common_bottom_save_button);
			this.SaveButton.Clickable = true;
			SaveButton.Click += SaveButton_Click;

			Title_textView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.activity_top_bar_container_title);

			BackButton = view.FindViewById<Android.Widget.ImageView>(Resource.Id.activity_dashboard_top_bar_back_button);
			this.BackButton.Clickable = true;
			this.BackButton.Click += (s, e) =>
			{
				this.BackButtonOnClick();
			};

			InterestHeaderLabel = view.FindViewById<DalvirenCustomTextView>(Resource.Id.interest_preference_header_textView);
		}

		private async void SaveButton_Click(object sender, EventArgs e)
		{
			Droid.CustomRenderers.DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
			// The loader covers only the save call; analytics and navigation below run after it
			// finishes.
			var isSaved = await this.preferenceViewModel.SaveInterestPreference();
			Droid.CustomRenderers.DalvirenProgressIndicator.Instance.StopLoader();

			string previousInterestPreferences = "";
			string selectedInterestPreferences = "";
			if (isSaved)
			{
				// Builds the analytics payload from the tapped selections: titles Art and Food
				// give "Art , Food , " with a trailing separator. With no taps, both strings stay
				// empty.
				for (int i = 0; i < intererstPreferenceArray.Count; i++)
				{
					previousInterestPreferences = "Interest Preferences";
					selectedInterestPreferences += intererstPreferenceArray[i].Title + " , ";
				}

				GuestAnalytics.GetAnalyticsInstance().TrackPreferences(previousInterestPreferences, selectedInterestPreferences);
				this.BackButtonOnClick();
			}
			else
			{
				this.ShowFailureDialog();
			}
		}

		private void ShowFailureDialog()
		{
			// Title and message come from the view model's language strings, and the
			// null-conditional chain passes null to the dialog if they are missing.
			this.failureDialog = new DalvirenSuccessDialog(this.Activity, preferenceViewModel?.Language?.Account_prefrence_personal_prefrence, preferenceViewModel?.Language?.Unexpected_error_popup_message, this.OnFailureOkClik);
			this.failureDialog.ShowDialog();
		}

		private void OnFailureOkClik(object sender, EventArgs e)
		{
			if (this.failureDialog != null)
            {
                this.failureDialog.HideDialog();
            }
		}

		private void BackButtonOnClick()
		{
			this.Activity.OnBackPressed();
		}

		/// <summary>
		/// Holds items switched on by taps in this screen. A tap that selects adds the item and one
		/// that deselects removes it, so an item already selected on load and never tapped is not
		/// in this list.
		/// </summary>
		List<InterestPreference> intererstPreferenceArray = new System.Collections.Generic.List<Core.Models.InterestPreference>();
		private async void InititalizeData()
		{
			this.Title_textView.Text = this.preferenceViewModel?.Language.InterestPreferencesText;
			this.SaveButton.Text = this.preferenceViewModel?.Language.Preferences_currency_save;
			this.SetSpanTextForInterestHeader();
            
			// Save stays disabled until a tap makes UpdateSaveButton ask the view model whether
			// the form is valid.
			SaveButton.Enabled = false;
			Droid.CustomRenderers.DalvirenProgressIndicator.Instance.ShowProgressIndicator(this.Activity, true);
			try
			{
				var data = await this.preferenceViewModel.GetInterestPreferences();
				// The adapter is built from the view model's list, which the call above fills; the
				// returned value is not used. With a null or empty list no adapter is attached and
				// the grid stays blank.
				if (preferenceViewModel.LstInterestPreference?.Count > 0)
				{
                
					this.adapter = new InterestPreferenceAdapter(preferenceViewModel.LstInterestPreference, this);
                
					this.flexboxLayoutManager = new FlexboxLayoutManager(this.Activity);
					// Wrap together with Row lets chips of varying width flow left to right onto
					// as many lines as they need.
					this.flexboxLayoutManager.FlexWrap = FlexWrap.Wrap;
					this.flexboxLayoutManager.FlexDirection = FlexDirection.Row;
					this.flexboxLayoutManager.AlignItems = AlignItems.Stretch;
					this.interestRecylerView.SetLayoutManager(flexboxLayoutManager);
					this.interestRecylerView.SetAdapter(adapter);
                
					this.adapter.ItemClick += this.Adapter_ItemClick;
				}
				Droid.CustomRenderers.DalvirenProgressIndicator.Instance.StopLoader();
			}
			catch (System.Exception ex)
			{

                // A load failure only hides the loader; no message is shown and Save stays
                // disabled.
                Droid.CustomRenderers.DalvirenProgressIndicator.Instance.StopLoader();
				
			}
		}


		private void Adapter_ItemClick(object sender, Core.Models.InterestPreference slectedItem)
		{
			// Debounce: if the previous accepted tap was at 5000 ms, a tap at 5600 ms is ignored
			// because 600 is under 1000.
			if(SystemClock.ElapsedRealtime() - this.mLastClickTime < 1000){
				return;
			}

			mLastClickTime = SystemClock.ElapsedRealtime();
			if ( slectedItem != null)
            {
				Core.Helpers.DALVIRENLoger.WriteLine(slectedItem.Title ?? "");
				Core.Helpers.DALVIRENLoger.WriteLine(slectedItem.IsSelected.ToString() ?? "");

				if (slectedItem.IsSelected)
                {
					slectedItem.IsSelected = false;
                    this.intererstPreferenceArray.Remove(slectedItem);
                }
				else
                {
					slectedItem.IsSelected = true;
                    this.intererstPreferenceArray.Add(slectedItem);
				}

				// The whole list is redrawn so the tapped chip shows its new selected state.
				this.adapter?.NotifyDataSetChanged();
				this.UpdateSaveButton();

			}

		}
        
		public void UpdateSaveButton()
		{
			// A missing view model counts as invalid and disables the button.
			SaveButton.Enabled = preferenceViewModel?.IsInterestPreferenceFormValid() ?? false;
		}
        
		private void SetSpanTextForInterestHeader()
		{
			var preferDescriptionText = new SpannableStringBuilder();
                
			SpannableString regularText = new SpannableString(this.preferenceViewModel?.Language?.Preferences_interest_description_regular_text);
			preferDescriptionText.Append(regularText);
                
			SpannableString boldText = new SpannableString(this.preferenceViewModel?.Language?.Preferences_interest_description_bold_text);
			// The bold span covers only the second part, after the regular text.
			// ExclusiveExclusive stops the style from spreading to text inserted at either edge.
			boldText.SetSpan(new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, boldText.Length(), SpanTypes.ExclusiveExclusive);
			preferDescriptionText.Append(boldText);
                
			this.InterestHeaderLabel.SetText(preferDescriptionText, Android.Widget.TextView.BufferType.Spannable);
		}

		/// <summary>
		/// Restores the tab bar hidden in OnCreateView, so the tab bar comes back whenever this
		/// fragment stops.
		/// </summary>
		public override void OnStop()
		{
			DashboardActivity activity = (DashboardActivity)this.Activity;
            if (activity != null)
            {
                activity.ShowTabBar();
            }
			base.OnStop();
		}
	}

}
