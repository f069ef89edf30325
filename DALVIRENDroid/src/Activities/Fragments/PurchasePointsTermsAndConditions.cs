/*
 * Shows the purchased-points terms as an HTML page under a localized title, both taken from the
 * view model given to the constructor. The cross button runs the hosting activity's back handling.
 */
using Android.OS;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using DALVIREN.Core.ViewModels.AccountModule;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Activities.Fragments
{
    /// <summary>
    /// The terms and conditions of purchased points, as loaded by the purchased-points view model
    /// (an HTML page); the cross closes it.
    /// </summary>
    public class PurchasePointsTermsAndConditions : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Supplies both the title and the HTML. It must already hold the terms when the view is
        /// created, because nothing here loads them.
        /// </summary>
        PurchasedDalvirenPointViewModel purchasedDalvirenPointViewModel;

        public PurchasePointsTermsAndConditions(PurchasedDalvirenPointViewModel viewModel)
        {
            purchasedDalvirenPointViewModel = viewModel;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.Activity_Fragment_learnmore_view_terms_condition, null);
            view.FindViewById<DalvirenCustomTextView>(Resource.Id.side_action_display_participating_property_popupTitle_Label).Text = purchasedDalvirenPointViewModel.Language.Jp_Tnc_galrerel_tnc_title;
            // Passes a null base URL and a null history URL, so the terms string is rendered as an
            // HTML page decoded as UTF-8.
            view.FindViewById<WebView>(Resource.Id.TermsContentLabel).LoadDataWithBaseURL(null, purchasedDalvirenPointViewModel.TermsAndConditions, "text/html", "UTF-8", null);
            var crossButton = view.FindViewById<ImageView>(Resource.Id.CrossSideActionButton);
            crossButton.Clickable = true;
            // Closing goes through the activity's OnBackPressed, so the cross behaves exactly like
            // the device back key.
            crossButton.Click += (s, e) => Activity.OnBackPressed();
            return view;
        }
    }
}
