/*
 * Shows the view model's travel reasons as radio buttons and lets the user pick one or type a
 * free-text "others" reason. On submit, it records the choice in the view model, passes it to the
 * listener and goes back. InitializeViews looks up the views and wires the submit and back
 * buttons. InitializeData builds the buttons, restores a saved "others" text and only then
 * attaches the checked-change and text-changed handlers, so the setup itself does not fire them.
 * Submit starts disabled; choosing a non-others reason or typing a new "others" text enables it.
 * Labels come from the view model's Language and are re-applied when the language bundle changes.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.ViewModels.SocialPost;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments.HealthDeclaration
{
	public class HealthDeclarationTravelreasonFragment : DalvirenBaseFragment
	{
		private DalvirenCustomTextView QuestionTextView;
		private RadioGroup AnswersRadioGroup;
		private DalvirenCustomButton SubmitButton;
		private HealthDeclarationViewModel healthDeclarationViewModel;
		private IHealthDeclarationTravelreasonSelection mListener;
		private LinearLayout OthersTextBoxLayout;
		private DalvirenCustomEditText OthersEditText;
		private DalvirenCustomTextView TitleTextView;
		private DalvirenCustomTextView OthersTitleTextView;
		private ImageView BackButton;
		private LinearLayout TopBarLinearLayout;
		private bool IsFromSuccessScreen;

		/// <summary>
		/// Keeps the shared view model, the listener that receives the chosen reason, and the
		/// success-screen flag.
		/// </summary>
		public HealthDeclarationTravelreasonFragment(HealthDeclarationViewModel ViewModel1, IHealthDeclarationTravelreasonSelection listener,bool IsFromSuccessScreen1)
		{
			healthDeclarationViewModel = ViewModel1;
			mListener = listener;
			this.IsFromSuccessScreen = IsFromSuccessScreen1;
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View view = inflater.Inflate(Resource.Layout.HealthDeclarationTravelReasonlayout, container, false);
			InitializeViews(view);
			InitializeData();
			SetCopyRightLanguage();
			// Re-applies the localized labels each time the view model raises
			// LanguageBundleChanged.
			healthDeclarationViewModel.LanguageBundleChanged += (obj) =>
			{
				SetCopyRightLanguage();
			};
			return view;
		}

		private void InitializeViews(View view)
		{
			TopBarLinearLayout = view.FindViewById<LinearLayout>(Resource.Id.toolbarlayout);
			QuestionTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.textView1);
			AnswersRadioGroup = view.FindViewById<RadioGroup>(Resource.Id.radioGroup_answer);
			OthersTitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.others_textview_1);
			SubmitButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.fragment_subumit_btn_2);
			// Submit stays disabled until a radio choice or a typed "others" text enables it.
			SubmitButton.Enabled = false;
			SubmitButton.Click += SubmitButton_Click;
			OthersTextBoxLayout = view.FindViewById<LinearLayout>(Resource.Id.llOtherContainer);
			OthersEditText = view.FindViewById<DalvirenCustomEditText>(Resource.Id.edtOthers);
			TitleTextView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.textView);
			BackButton = view.FindViewById<ImageView>(Resource.Id.fragment_back_button);
			BackButton.Clickable = true;
			BackButton.Click += delegate { OnBackClicked(); };
		}
		void OthersEditText_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
		{
			// Empty text, or text equal to the stored OtherTravelReason, keeps Submit disabled.
			// For example, with "Work" stored, typing "Work" disables it and "Work trip" enables
			// it.
			if (string.IsNullOrEmpty(OthersEditText.Text) || OthersEditText.Text.Equals(healthDeclarationViewModel?.OtherTravelReason))
			{
				SubmitButton.Enabled = false;
				return;
			}
			SubmitButton.Enabled = true;
		}
		private void SubmitButton_Click(object sender, EventArgs e)
		{

			// The checked button's Tag holds the reason Id that InitializeData assigned.
			int id = AnswersRadioGroup.CheckedRadioButtonId;
            RadioButton chek = (RadioButton)AnswersRadioGroup.FindViewById(id);
            string SelectedValue = chek?.Text;
            string tagValue = (string)chek?.Tag;
            // Clears Selected on every reason first, so afterwards only the reason whose Id
            // matches the tag is selected. The lifted comparison makes the loop run zero times
            // when the list is null.
            for (int i=0; i< healthDeclarationViewModel?.LstReason?.Count; i++)
			{
				healthDeclarationViewModel.LstReason[i].Selected = false;
			}
			var selectedTravelReson = healthDeclarationViewModel.LstReason?.Find(x => x.Id.Equals(tagValue));
			if (selectedTravelReson != null)
			{
				selectedTravelReson.Selected = true;
            }
            // "Others" is recognized by display text, compared case-insensitively with the
            // localized label rather than by Id. For "others" only the typed text is passed;
            // otherwise only the reason text is passed, and the other argument is null in both
            // cases.
            if (SelectedValue.ToLower().Equals(healthDeclarationViewModel?.Language.Health_Declaration_Select_Reason_others?.ToLower()))
			{
				healthDeclarationViewModel?.SetTravelReason(null, OthersEditText.Text);
				mListener.OnTravelSelectionReason(null, OthersEditText.Text);
			}
			else
            {
                healthDeclarationViewModel?.SetTravelReason(SelectedValue, null);
                mListener.OnTravelSelectionReason(SelectedValue, null);
			}
			// Leaves the screen through the activity's back handling once the view model and
			// listener have the choice.
			OnBackClicked();
		}
		private void OnBackClicked()
		{
			this.Activity.OnBackPressed();
		}

		private void AnswersRadioGroup_CheckedChange(object sender, RadioGroup.CheckedChangeEventArgs e)
		{
            int id = AnswersRadioGroup.CheckedRadioButtonId;
            RadioButton chek = (RadioButton)AnswersRadioGroup.FindViewById(id);
            string SelectedValue = chek?.Text;
			// Choosing "others" shows an emptied text box and keeps Submit disabled until text is
			// typed. Any other choice hides and clears the box and enables Submit.
			if (SelectedValue?.ToLower() == healthDeclarationViewModel?.Language?.Health_Declaration_Select_Reason_others?.ToLower())
			{
				OthersTextBoxLayout.Visibility = ViewStates.Visible;
				OthersEditText.Text = "";
				SubmitButton.Enabled = false;
			}
			else
            {
                OthersTextBoxLayout.Visibility = ViewStates.Gone;
                OthersEditText.Text = "";
                SubmitButton.Enabled = true;
			}
		}
		private void InitializeData()
		{
			List<DALVIREN.Core.Models.Inpute.TravelReason> tempReasonList = healthDeclarationViewModel.GetReasonForTravel();
			if (tempReasonList?.Count > 0)
			{
				for (int i = 0; i < tempReasonList.Count; i++)
				{
					// Adds one radio button per reason, each with a 20-pixel top margin.
					RadioButton radioButton = new RadioButton(this.Activity);
					LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
					layoutParams.TopMargin = 20;
					radioButton.LayoutParameters = layoutParams;


					radioButton.Text = tempReasonList[i].Reason;
					// The Id is kept as the Tag so SubmitButton_Click can find the matching
					// reason.
					radioButton.Tag = tempReasonList[i].Id;
					AnswersRadioGroup.AddView(radioButton);
					// Restores the saved selection; this runs before CheckedChange is attached, so
					// it does not reset the "others" box.
					radioButton.Checked = tempReasonList[i].Selected;
				}
			}

            // A previously stored "others" text reopens the box filled with that text.
            if (!string.IsNullOrWhiteSpace(healthDeclarationViewModel?.OtherTravelReason))
            {
                OthersTextBoxLayout.Visibility = ViewStates.Visible;
                OthersEditText.Text = healthDeclarationViewModel?.OtherTravelReason;
            }
            else
            {
                OthersTextBoxLayout.Visibility = ViewStates.Gone;
                OthersEditText.Text = "";
            }
            // The handlers are attached last so the Checked and Text assignments above do not
            // trigger them.
            AnswersRadioGroup.CheckedChange += AnswersRadioGroup_CheckedChange;
			OthersEditText.TextChanged += OthersEditText_TextChanged;
		}
		public override void SetCopyRightLanguage()
        {
            // Sets every visible label from the view model's current Language and leaves the
            // "others" box with no hint.
            OthersEditText.Hint = "";
            TitleTextView.Text = healthDeclarationViewModel.Language.Health_Declaration_Reason_For_Travel;
            SubmitButton.Text = healthDeclarationViewModel.Language.Health_Declaration_form_Select;
            OthersTitleTextView.Text = healthDeclarationViewModel.Language.Health_Declaration_Select_Reason_others_specifiy;
            QuestionTextView.Text = healthDeclarationViewModel.Language.Health_Declaration_Select_Reason_list;
		}
	}
}
