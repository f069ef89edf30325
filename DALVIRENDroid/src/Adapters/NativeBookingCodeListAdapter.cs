/*
 * Lists code types, such as promotion, voucher and corporate, and lets the user type a code under
 * the selected one. The selected row is bolded and expands to show an entry field, a clear button
 * and optional error text; every other row is greyed and collapsed. The owner and the rows share
 * state through fields and rebinding: ReloadAdapter changes the selection, CrossButtonclick clears
 * the field and ReloadAdapterForErrorMessage queues an error, and each of them triggers a rebind
 * of the affected rows. Typed text flows back through the INativeBookingBottomSheetCodeEditText
 * listener, and row taps go out through ItemClick.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Support.V7.Widget;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.CopyWrite.LanguageBundel;
using DALVIREN.Droid.Activities.Fragments.NativeBooking;
using DALVIREN.Droid.CustomRenderers;
using Java.Lang;

namespace DALVIREN.Droid.Adapters
{
    public class NativeBookingCodeListAdapter : RecyclerView.Adapter
    {
        Context context;
        List<NativeBookingCodeType> CodeTypeList;
        INativeBookingBottomSheetCodeEditText Listener;
        /// <summary>
        /// The code type whose row is expanded; NativeBookingCodeType.Null means no row is
        /// expanded.
        /// </summary>
        NativeBookingCodeType SelectedCode;
        /// <summary>
        /// Set once at construction and never changed here, so it marks the only row that can get
        /// PreviousEnteredCode restored.
        /// </summary>
        NativeBookingCodeType PreviousAppliedCode;
        public string enteredCode;
        public string errormessage;
        /// <summary>
        /// Set by ReloadAdapterForErrorMessage and cleared as soon as the error is shown, so one
        /// request shows the message on one bind.
        /// </summary>
        bool iserror;
        public string PreviousEnteredCode;
        /// <summary>
        /// Set by the clear button and reset at the end of the selected row's bind, so the field is
        /// emptied on that one bind only.
        /// </summary>
        bool IsEditTextCrossBtnClicked;
        LangNativeBooking langNativeBooking;
        public event EventHandler<int> ItemClick;

        public NativeBookingCodeListAdapter(Context context, List<NativeBookingCodeType> CodeType1, NativeBookingCodeType SelectedCodeType1, string EnteredcodeValue1, INativeBookingBottomSheetCodeEditText Listener1, LangNativeBooking langNativeBooking1)
        {
            this.context = context;
            this.CodeTypeList = CodeType1;
            this.SelectedCode = SelectedCodeType1;
            // Both "previous" fields start equal to the values passed in, letting the originally
            // selected row refill the code that came with it.
            this.PreviousAppliedCode = SelectedCode;
            this.enteredCode = EnteredcodeValue1;
            this.PreviousEnteredCode = EnteredcodeValue1;
            this.Listener = Listener1;
            this.langNativeBooking = langNativeBooking1;
        }

        public override int ItemCount
        {
            get { return CodeTypeList.Count; }
        }

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            NativeBookingCodeListAdapterViewHolder viewHolder = holder as NativeBookingCodeListAdapterViewHolder;
            viewHolder.CodeTitleTV.Text = GetCodeTitle(CodeTypeList[position]);
            // Marks the holder as not recyclable, so RecyclerView does not move it into its pool
            // for reuse at another position.
            viewHolder.IsRecyclable = false;
            viewHolder.EnterCodeET.Hint = langNativeBooking.NB_Search_Confirmation_DoYouHaveACode_enter_code;

                // Only the selected row takes this branch; a Null selection matches no row.
                if (SelectedCode != NativeBookingCodeType.Null && SelectedCode == CodeTypeList[position])
                {
                    viewHolder.CodeTitleTV.SetTextColor(Color.ParseColor("#4C6866"));
                SpannableStringBuilder ssb = new SpannableStringBuilder();
                SpannableString boldTitle = new SpannableString(viewHolder.CodeTitleTV.Text);
                // Applies bold to the whole title, from index 0 to its length.
                boldTitle.SetSpan(new StyleSpan(Android.Graphics.TypefaceStyle.Bold), 0, boldTitle.Length(), SpanTypes.ExclusiveExclusive);
                ssb.Append(boldTitle);
                viewHolder.CodeTitleTV.SetText(ssb, TextView.BufferType.Spannable);
                viewHolder.EnterCodeRelativeLayout.Visibility = Android.Views.ViewStates.Visible;
                    viewHolder.EnterCodeCrossBtn.Clickable = true;
                    // After the clear button, the field is emptied first, and the same flag blocks
                    // the restore step below.
                    if (IsEditTextCrossBtnClicked)
                    {
                        viewHolder.EnterCodeET.Text = string.Empty;
                    }
                    // Refills PreviousEnteredCode only when the original selection is showing, the
                    // user did not clear it, and the field is empty, so typed text is never
                    // overwritten. For example, reselecting the initial Voucher row with an empty
                    // field brings back its old code and puts the cursor at the end.
                    if (PreviousAppliedCode != NativeBookingCodeType.Null && PreviousAppliedCode == SelectedCode && !IsEditTextCrossBtnClicked)
                    {
                    if (string.IsNullOrEmpty(viewHolder.EnterCodeET.Text))
                    {
                        viewHolder.EnterCodeET.Text = PreviousEnteredCode;
                        viewHolder.EnterCodeET.SetSelection(viewHolder.EnterCodeET.Text.Length);
                        // The last argument tells the listener whether the error text is visible
                        // at this moment.
                        Listener.UpdateEnteredCodeString(viewHolder.EnterCodeET.Text, position, viewHolder.InvalidCodeErrorTV.Visibility == Android.Views.ViewStates.Visible);
                    }
                    }
                    if (!string.IsNullOrEmpty(viewHolder.EnterCodeET.Text))
                    {
                        viewHolder.EnterCodeCrossBtn.Visibility = Android.Views.ViewStates.Visible;
                    }
                    else
                    {
                        viewHolder.EnterCodeCrossBtn.Visibility = Android.Views.ViewStates.Gone;
                    }
                    // Shows a queued error only when a message exists. Clearing iserror here stops
                    // later rebinds from setting the text again; the visible text stays until the
                    // user edits the field or the row collapses.
                    if (iserror && !string.IsNullOrEmpty(errormessage))
                    {
                        iserror = false;
                        viewHolder.InvalidCodeErrorTV.Visibility = Android.Views.ViewStates.Visible;
                        viewHolder.InvalidCodeErrorTV.Text = errormessage;
                    }

                    // On each edit the error is hidden first, so the flag passed to the listener
                    // is always false here. The clear button shows while any text remains.
                    viewHolder.EnterCodeET.AfterTextChanged += delegate
                    {
                        if (viewHolder.InvalidCodeErrorTV.Visibility == Android.Views.ViewStates.Visible)
                        {
                            viewHolder.InvalidCodeErrorTV.Visibility = Android.Views.ViewStates.Gone;
                        }
                        if (!string.IsNullOrEmpty(viewHolder.EnterCodeET.Text))
                        {
                            viewHolder.EnterCodeCrossBtn.Visibility = Android.Views.ViewStates.Visible;
                        }
                        else
                        {
                            viewHolder.EnterCodeCrossBtn.Visibility = Android.Views.ViewStates.Gone;
                        }
                        Listener.UpdateEnteredCodeString(viewHolder.EnterCodeET.Text, position, viewHolder.InvalidCodeErrorTV.Visibility == Android.Views.ViewStates.Visible);
                    };
                    // Reports the field's text after binding, including a restored or cleared
                    // value.
                    Listener.UpdateUserEnteredCodeValue(viewHolder.EnterCodeET.Text);
                    IsEditTextCrossBtnClicked = false;                  
                }
                else
                {
                    // A collapsed row hides its error and entry field and makes the clear button
                    // non-clickable.
                    viewHolder.InvalidCodeErrorTV.Visibility = Android.Views.ViewStates.Gone;
                    viewHolder.CodeTitleTV.SetTextColor(Color.ParseColor("#9D9D9D"));
                    viewHolder.EnterCodeRelativeLayout.Visibility = Android.Views.ViewStates.Gone;
                    viewHolder.EnterCodeCrossBtn.Clickable = false;
                }
                // Hides the divider under the last row only; with 3 code types, only position 2
                // hides it.
                if (position == CodeTypeList.Count-1)
                {
                    viewHolder.BottomDividerLine.Visibility = Android.Views.ViewStates.Gone;
                }
                else
                {
                    viewHolder.BottomDividerLine.Visibility = Android.Views.ViewStates.Visible;
                }            
        }

        /// <summary>
        /// Falls back to the promotion label for any type not listed, including Null.
        /// </summary>
        string GetCodeTitle(NativeBookingCodeType codeType)
        {
            if (codeType == NativeBookingCodeType.Promo)
                return langNativeBooking.NB_Search_Confirmation_DoYouHaveACode_promotion;
            else if (codeType == NativeBookingCodeType.Voucher)
                return langNativeBooking.NB_Search_Confirmation_DoYouHaveACode_voucher;
            else if (codeType == NativeBookingCodeType.Corporate)
                return langNativeBooking.NB_Search_Confirmation_DoYouHaveACode_corporate;
            else
                return langNativeBooking.NB_Search_Confirmation_DoYouHaveACode_promotion;
        }

        /// <summary>
        /// Stores the error and the user's code, then rebinds only the selected row, where
        /// OnBindViewHolder shows the message once.
        /// </summary>
        public void ReloadAdapterForErrorMessage(int selectedcodepos, string errormsg, string userenteredcode)
        {
            iserror = true;
            errormessage = errormsg;
            enteredCode = userenteredcode;
            NotifyItemChanged(selectedcodepos);
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            View itemview = Android.Views.LayoutInflater.From(parent.Context).Inflate(Resource.Layout.nativebooking_code_list_item_layout, parent, false);
            return new NativeBookingCodeListAdapterViewHolder(itemview, OnClick, CrossButtonclick);
        }

        /// <summary>
        /// Sets the clear flag and rebinds the tapped row; that bind empties the field and resets
        /// the flag.
        /// </summary>
        void CrossButtonclick(int obj)
        {
            IsEditTextCrossBtnClicked = true;
            enteredCode = string.Empty;
            NotifyItemChanged(obj);
        }

        void OnClick(int obj)
        {
            if (ItemClick != null)
                ItemClick(this, obj);
        }

        /// <summary>
        /// Changes which row is expanded and rebinds all rows, so the old row collapses and the new
        /// one opens.
        /// </summary>
        public void ReloadAdapter(NativeBookingCodeType SelectedCode1)
        {
            this.SelectedCode = SelectedCode1;
            NotifyDataSetChanged();
        }
        public class NativeBookingCodeListAdapterViewHolder : RecyclerView.ViewHolder
        {
            public DalvirenCustomTextView CodeTitleTV;
            public DalvirenCustomTextView InvalidCodeErrorTV;
            public ImageView TickImageview;
            public ImageView EnterCodeCrossBtn;
            public DalvirenCustomEditText EnterCodeET;
            public RelativeLayout EnterCodeRelativeLayout;
            public Android.Views.View BottomDividerLine;
            public NativeBookingCodeListAdapterViewHolder(Android.Views.View itemview, Action<int> listener, Action<int> EditTextCrossButtonListener) : base(itemview)
            {
                CodeTitleTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.CodeTitleTV);
                InvalidCodeErrorTV = itemview.FindViewById<DalvirenCustomTextView>(Resource.Id.InvalidCodeErrorTV);
                TickImageview = itemview.FindViewById<ImageView>(Resource.Id.TickImageview);
                EnterCodeCrossBtn = itemview.FindViewById<ImageView>(Resource.Id.EnterCodeCrossBtn);
                EnterCodeRelativeLayout = itemview.FindViewById<RelativeLayout>(Resource.Id.EnterCodeRelLayout);
                EnterCodeET = itemview.FindViewById<DalvirenCustomEditText>(Resource.Id.EnterCodeET);
                BottomDividerLine = itemview.FindViewById<Android.Views.View>(Resource.Id.BottomDividerLine);
                EnterCodeET.SetHintTextColor(Color.ParseColor("#B2B2B2"));
                EnterCodeCrossBtn.Clickable = true;
                // The clear button reports Position and a row tap reports LayoutPosition; both are
                // read at tap time.
                EnterCodeCrossBtn.Click += delegate
                {
                    EditTextCrossButtonListener(this.Position);
                };
                itemview.Click += delegate
                {
                    listener(base.LayoutPosition);
                };

                // Keeps spaces out of the code field.
                EnterCodeET.SetFilters(new IInputFilter[] { new NoSpaceInputFilter() });
            }
        }
        public class NoSpaceInputFilter : Java.Lang.Object, Android.Text.IInputFilter
        {
            public ICharSequence FilterFormatted(ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
            {
                // Checks every character being inserted, and a single space rejects the whole
                // insertion: pasting "AB C" adds nothing, while "ABC" passes unchanged.
                for (int i = start; i < end; i++)
                {
                    if (source.CharAt(i) == ' ')
                    {
                        return new Java.Lang.String(""); // Empty string to filter out the character
                    }
                }
                return null; // The character is allowed
            }
        }
    }
}
