/*
 * Supplies the Book tab's vertical pager with one OfferPageFragment per offer, created by GetItem
 * when the pager needs that page. Each page fragment holds the shared view model, its offer and
 * its position, fills in the title, subtitle and dates, and handles its own tap. A null offer list
 * is replaced by an empty one, so the pager then has no pages.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using DALVIREN.Core.Configurations;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BookModule;
using DALVIREN.Droid.Activities.Fragments.LearnMore;
using DALVIREN.Droid.CustomRenderers;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The offers of the Book tab, one page each in the vertical pager. Tapping a page opens the
    /// offer's learn-more screen over the dashboard.
    /// </summary>
    public class MemeberVerticalPagerAdapter : FragmentStatePagerAdapter
    {
        private readonly List<DalvirenOffer> offers;
        private readonly OffersViewModel offersViewModel;

        public MemeberVerticalPagerAdapter(FragmentManager fm, List<DalvirenOffer> offers, OffersViewModel offersViewModel) : base(fm)
        {
            this.offers = offers ?? new List<DalvirenOffer>();
            this.offersViewModel = offersViewModel;
        }

        public override int Count => offers.Count;

        public override Fragment GetItem(int position)
        {
            // The state pager adapter calls this whenever it needs a page it does not hold, so
            // each call builds a new fragment from the offer at that index.
            return new OfferPageFragment(offersViewModel, offers[position], position);
        }

        class OfferPageFragment : Fragment
        {
            readonly OffersViewModel offersViewModel;
            readonly DalvirenOffer offer;
            readonly int position;

            public OfferPageFragment(OffersViewModel offersViewModel, DalvirenOffer offer, int position)
            {
                this.offersViewModel = offersViewModel;
                this.offer = offer;
                this.position = position;
            }

            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                var view = inflater.Inflate(Resource.Layout.member_offer_page, container, false);
                view.FindViewById<DalvirenCustomTextView>(Resource.Id.offerTitleTextView).Text = offer.Title;
                view.FindViewById<DalvirenCustomTextView>(Resource.Id.offerSubTitleTextView).Text = offer.SubTitle;
                // The guest's join-now card (OffersViewModel.GetJoinNowOffer) has no dates, and opens create account.
                var joinNow = offer.UserType == LoginType.GuestLogin;
                // Non-guest offers show "start - end" built from the offer's two date strings; the
                // guest card gets empty text.
                view.FindViewById<DalvirenCustomTextView>(Resource.Id.offerDatesTextView).Text = joinNow ? "" : offer.OfferStartDate + " - " + offer.OfferEndDate;
                view.Clickable = true;
                view.Click += (s, e) =>
                {
                    if (joinNow)
                    {
                        // The guest card leaves the pager for the create account screen and
                        // returns before any fragment transaction starts.
                        StartActivity(new Android.Content.Intent(Activity, typeof(Activities.CreateAccountScreen)));
                        return;
                    }
                    var transaction = Activity.SupportFragmentManager.BeginTransaction();
                    // Add, not Replace: the learn-more fragment is placed over the dashboard's
                    // frame, which stays underneath, and gets the same view model, offer and page
                    // position.
                    transaction.Add(Resource.Id.DASHBOARD_FrameLayout, new LearnMoreFragment(offersViewModel, offer, position));
                    transaction.SetTransition(FragmentTransaction.TransitFragmentOpen);
                    // Putting the transaction on the back stack lets Back remove the learn-more
                    // screen and show the dashboard again.
                    transaction.AddToBackStack(null);
                    transaction.Commit();
                };
                return view;
            }
        }
    }
}
