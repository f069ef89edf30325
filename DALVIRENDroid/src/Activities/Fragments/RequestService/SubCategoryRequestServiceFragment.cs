/*
 * Shows a list of subcategories for a chosen service request and lets the user set a quantity for
 * each one. The fragment gives its view model and request input to the list adapter and to any
 * overlay fragment it opens, and quantity changes come back through OnItemCountChanges, which
 * updates the Next button. Tapping Next either opens a charges confirmation overlay or submits
 * right away. After the submit call returns, the fragment logs an analytics event and notifies the
 * listener, or it shows a failure dialog. Closing the screen detaches this fragment, and a
 * language change rebuilds the list and labels through InitializeData.
 */
using Android.OS;
using Android.Runtime;
using DALVIREN.Core.Helpers;
using DALVIREN.Core.Models.CopyWrite;
using DALVIREN.Core.Models.CopyWriteModels;
using DALVIREN.Core.Models.Inpute;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.RequestServiceModule;
using DALVIREN.Droid.Adapters;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.PlatformHelper.DALVIRENAnalytics;
using System;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Views.Accessibility;
using Android.Widget;
using DALVIREN.Core.Models;
using View = Android.Views.View;
using DALVIREN.Droid.Activities.Fragments.RequestService;

namespace DALVIREN.Droid.Activities.Fragments.RequestService
{

    public class SubCategoryRequestServiceFragment : DalvirenBaseFragment, ISubCategoryRequestServiceFragment, ISuccessFragment
    {
        RecyclerView.LayoutManager layoutManager;
        RecyclerView recyclerView;
        RequestServiceViewModel serviceViewModel;
        /// <summary>
        /// Set while a submit call is in flight so that repeated taps on Next do not send a second
        /// request.
        /// </summary>
        private bool isSubmitting;
        RequestServiceSubcategoryListAdapter adapter;
        ServiceRequest SelectedServiceRequest;
        DalvirenCustomTextView TopBarTitleView;
        ImageView BackButton;
        PlatformRequestInput platformRequestInput;
        DalvirenCustomButton NextButton;
        private CurrentReservation SelectedCurrentReservation;
        private IUpdateRequestService UpdateRequestServiceListener;
        private LangRequestService langRequestService;
        /// <summary>
        /// Only stores references, so the view model and input are shared with the caller. The
        /// language bundle is a snapshot that SetCopyRightLanguage refreshes later.
        /// </summary>
        public SubCategoryRequestServiceFragment(ServiceRequest serviceRequest, RequestServiceViewModel serviceViewModel1, PlatformRequestInput platformRequestInput1, CurrentReservation selectedCurrentReservation, IUpdateRequestService listener)
        {
            SelectedServiceRequest = serviceRequest;
            serviceViewModel = serviceViewModel1;
            platformRequestInput = platformRequestInput1;
            SelectedCurrentReservation = selectedCurrentReservation;
            UpdateRequestServiceListener = listener;
            langRequestService = serviceViewModel.Language;

        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Inflated with a null parent, so layout parameters from the container are not applied
            // to the root view.
            var view = inflater.Inflate(Resource.Layout.SubCategory_RequestServiceLayout, null);
            // Posted with a 100 ms delay so that focus and the accessibility event happen after
            // the view is attached and laid out.
            var runnable = new Java.Lang.Runnable(() =>
            {
                view.Focusable = true;
                view.RequestFocus();
                view.SendAccessibilityEvent(EventTypes.ViewAccessibilityFocused);
            });
            view.PostDelayed(runnable, 100);
            // A subscription is added each time the view is created, and each language change
            // re-reads the bundle and rebuilds the screen.
            serviceViewModel.LanguageBundleChanged += (LangRequestService obj) =>
            {
                SetCopyRightLanguage();
            };
            // InitializeViews must run first because InitializeData uses the views it looks up.
            InitializeViews(view);
            InitializeData();
            return view;
        }

        void InitializeViews(View view)
        {
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.request_service_subcategroy_list_recycler);
            TopBarTitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.txtv_sub_header_title);
            BackButton = view.FindViewById<ImageView>(Resource.Id.img_bar_return);
            NextButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.btn_primary_large);
        }

        private void NextButton_Click(object sender, EventArgs e)
        {
            // Charges are calculated before the flag is read, so the branch follows whatever state
            // the calculation leaves on the input.
            serviceViewModel.CalculateCharges(platformRequestInput);
            if (platformRequestInput.CanShowChargesSummary)
            {

               var fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction();
                // The overlay receives this fragment so it can call back into it once its own
                // submission completes.
                var fragment = new RequestSrrviceConfirmationFragment(platformRequestInput, serviceViewModel, this);
                fragmentTransaction.Add(Resource.Id.request_service_overlay, fragment);
                fragmentTransaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
                // The transaction is added to the back stack so that Back removes the overlay and
                // returns to this list.
                fragmentTransaction.AddToBackStack(null);
                fragmentTransaction.CommitAllowingStateLoss();
            }
            else
            {
                 SubmitButtonOnClick();
            }

        }


        /// <summary>
        /// This is async void, so an exception from the submit call is not seen by
        /// NextButton_Click. The loader is stopped before the response is inspected. Further taps
        /// are ignored until the request returns.
        /// </summary>
        private async void SubmitButtonOnClick()
        {
            if (isSubmitting)
            {
                return;
            }
            isSubmitting = true;
            DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            SubmitRequestOutput response = null;
            response = await serviceViewModel.SubmitMemberServiceRequests(platformRequestInput);
            DalvirenProgressIndicator.Instance.StopLoader();
            isSubmitting = false;
            // Builds a summary such as "A x 1,C x 3" for quantities "1", "0", "3" with
            // descriptions A, B and C, because items with a quantity of zero are left out.
            string subCategoriesString = "";
            if (response != null)
            {
                if (!string.IsNullOrEmpty(response.RegisteredRequestId))
                {
                    for (int i = 0; i < platformRequestInput.SubCategories.Count; i++)
                    {

                        if (short.Parse(platformRequestInput.SubCategories[i].Quantity) > 0)
                        {
                            if (i == 0)
                            {
                                subCategoriesString += platformRequestInput.SubCategories[i].SubCategoryDescription+" x "+ platformRequestInput.SubCategories[i].Quantity;
                            }
                            else
                            {
                                subCategoriesString +=","+ platformRequestInput.SubCategories[i].SubCategoryDescription+" x "+ platformRequestInput.SubCategories[i].Quantity;
                            }
                        }
                        
                    }
                    // Sent only when the response carries a registered request id.
                    GuestAnalytics.GetAnalyticsInstance().TrackInAppServices("Request Service", -1
                                                                     , serviceViewModel.ReservationDetail
                                                                     , platformRequestInput.RequestName, subCategoriesString,
                                                                     "");
                    ShowSuccessDialog();
                }
                else
                {
                    // A response with no request id is a failure, and its duplicate flag chooses
                    // the duplicate message over the generic error.
                    if (response.ShowDuplicateError)
                    {
                        ShowFailureDialog(true);
                    }
                    else
                    {
                        ShowFailureDialog();
                    }
                }
            }
            else
            {
                // A null response is treated the same as a generic failure.
                ShowFailureDialog();
            }
        }


        /// <summary>
        /// The listener is optional here. Whether or not it is set, the screen then closes through
        /// OnBackClicked.
        /// </summary>
        private void ShowSuccessDialog()
        {
            if (UpdateRequestServiceListener != null)
            {
                UpdateRequestServiceListener.UpdateRequestServiceStatus();
            }
            OnBackClicked();
        }

        /// <summary>
        /// Kept as a field so that OnFailureOkClik can hide the dialog that is currently shown.
        /// </summary>
        private DalvirenSuccessDialog failureDialog;
        private void ShowFailureDialog(bool duplicateerrorFlag = false)
        {
            if (duplicateerrorFlag)
            {
                failureDialog = new DalvirenSuccessDialog(
                                       Activity,
                                       langRequestService.Request_service_status_empty_request,
                                       serviceViewModel.GetLanguageValueFrom("RequestDuplicateError"), OnFailureOkClik);
            }
            else
            {
                failureDialog = new DalvirenSuccessDialog(
                                                    Activity,
                                                    langRequestService.Unexpected_error_popup_title,
                                                    langRequestService.Unexpected_error_popup_message, OnFailureOkClik);
            }

            // The dialog is 80% of the screen width, so a display 1080 px wide gives 864 px.
            var width = (Int32)(Resources.DisplayMetrics.WidthPixels * 0.8);
            failureDialog.GetPopupDialog().Window.SetLayout(width, ViewGroup.LayoutParams.WrapContent);
            failureDialog.ShowDialog();
        }
        /// <summary>
        /// Closes the dialog and then the screen, so both failure cases leave the list after OK is
        /// tapped.
        /// </summary>
        private void OnFailureOkClik(object sender, EventArgs e)
        {
            if (failureDialog != null)
            {
                failureDialog.HideDialog();
            }
            OnBackClicked();
        }



        /// <summary>
        /// Only the ADDCLEAN category reacts to a tapped row. It resets every quantity on the view
        /// model's request input to "0", then opens a detail overlay for the subcategory at tapped
        /// index e.
        /// </summary>
        void Adapter_ItemClick(object sender, int e)
        {
            if (SelectedServiceRequest.CategoryId.Equals("ADDCLEAN"))
            {
                foreach (var item in serviceViewModel?.PlatformRequestInput?.SubCategories)
                {
                    item.Quantity = "0";
                }

                var subCategory = SelectedServiceRequest.SubCategories[e];
                var fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction();
                var fragment = new NoSubCategoryRequestServiceFragment(SelectedServiceRequest, serviceViewModel, platformRequestInput, SelectedCurrentReservation, UpdateRequestServiceListener, subCategory,this);
                fragmentTransaction.Add(Resource.Id.request_service_overlay, fragment);
                fragmentTransaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
                fragmentTransaction.AddToBackStack(null);
                fragmentTransaction.CommitAllowingStateLoss();

            }
        }

        /// <summary>
        /// Called back from an overlay after it has submitted. It closes this screen first and then
        /// notifies the listener.
        /// </summary>
        public void onSuccessSubmission()
        {
            OnBackClicked();
            UpdateRequestServiceListener.UpdateRequestServiceStatus();
        }

        /// <summary>
        /// Runs on first creation and again on each language change. Each run creates a new
        /// adapter, adds a divider decoration and attaches the button handlers.
        /// </summary>
        private void InitializeData()
        {
            layoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);
            adapter = new RequestServiceSubcategoryListAdapter(serviceViewModel, Activity, serviceViewModel.Language, platformRequestInput, this);
            recyclerView.SetAdapter(adapter);
            adapter.ItemClick += Adapter_ItemClick;
            var dividerItemDecoration = new DividerItemDecoration(recyclerView.Context, DividerItemDecoration.Vertical);
            var dividerDrawable = ContextCompat.GetDrawable(Activity, Resource.Drawable.ScheduleList_CheckBoxItemdivider);
            dividerItemDecoration.SetDrawable(dividerDrawable);
            recyclerView.AddItemDecoration(dividerItemDecoration);

            // The title is a language lookup keyed by the category id.
            TopBarTitleView.Text = serviceViewModel.GetLanguageValueFrom(SelectedServiceRequest.CategoryId);
            BackButton.Clickable = true;
            BackButton.Click += delegate
            {
                OnBackClicked();
            };

            // Starts disabled, and OnItemCountChanges enables it once any quantity is not "0".
            NextButton.Enabled = false;
            NextButton.Clickable = true;
            NextButton.Click += NextButton_Click;

            // Hidden for ADDCLEAN because tapping a row opens the detail overlay, so there is no
            // Next step.
            if (SelectedServiceRequest.CategoryId.Equals("ADDCLEAN"))
            {
                NextButton.Visibility = ViewStates.Gone;
            }
            // The label follows the same flag that NextButton_Click branches on: next when a
            // charges summary will be shown, otherwise submit.
            if (platformRequestInput.CanShowChargesSummary)
            {
                NextButton.Text = langRequestService.Request_service_baby_items_next;

            }
            else
            {
                NextButton.Text = langRequestService.Request_service_submit;
            }
        }

        /// <summary>
        /// Detaching removes the view but keeps the fragment in the manager.
        /// CommitAllowingStateLoss lets the commit go through even after the activity has saved its
        /// state.
        /// </summary>
        private void OnBackClicked()
        {
            FragmentTransaction fragmentTransaction = Activity.SupportFragmentManager.BeginTransaction();
            fragmentTransaction.Detach(this);
            fragmentTransaction.CommitAllowingStateLoss();
        }

        /// <summary>
        /// The view model processes the change first, and then the button state is worked out from
        /// the updated input. For example, quantities "0","0" disable Next, while "0","2" enable
        /// it. The label is also refreshed, because the change can flip CanShowChargesSummary.
        /// </summary>
        public void OnItemCountChanges()
        {
            serviceViewModel.HandleQuantityChange(platformRequestInput);
            if (platformRequestInput.SubCategories.Any(n => n.Quantity != "0"))
            {
                NextButton.Enabled = true;
            }
            else
            {
                NextButton.Enabled = false;
            }
            if (platformRequestInput.CanShowChargesSummary)
            {
                NextButton.Text = langRequestService.Request_service_baby_items_next;

            }
            else
            {
                NextButton.Text = langRequestService.Request_service_submit;
            }
        }


        /// <summary>
        /// Re-reads the language bundle and rebuilds the screen. Any exception is logged with its
        /// stack trace and is not rethrown.
        /// </summary>
        public override void SetCopyRightLanguage()
        {
            try
            {
                langRequestService = serviceViewModel.Language;
                InitializeData();
            }
            catch (Exception e)
            {
                DALVIRENLoger.Write(e.StackTrace, false);
            }
        }
    }
}
