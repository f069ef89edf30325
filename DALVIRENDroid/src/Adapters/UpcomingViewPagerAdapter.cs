/*
 * Serves a fixed set of fragments and their titles to a ViewPager, where page i uses fragments[i]
 * and titles[i]. The titles array therefore needs at least as many entries as fragments.
 */
using Android.Support.V4.App;
using Java.Lang;
using ICharSequence = Java.Lang.ICharSequence;

namespace DALVIREN.Droid.Adapters
{
    public class UpcomingViewPagerAdapter : FragmentStatePagerAdapter
    {
        private readonly Fragment[] fragments;
        private readonly ICharSequence[] titles;

        public UpcomingViewPagerAdapter(FragmentManager fm, Fragment[] fragments, ICharSequence[] titles) : base(fm)
        {
            this.fragments = fragments;
            this.titles = titles;
        }

        /// <summary>
        /// The page count comes from the fragments array alone.
        /// </summary>
        public override int Count => fragments.Length;

        public override Fragment GetItem(int position)
        {
            return fragments[position];
        }

        /// <summary>
        /// Returning PositionNone makes the pager treat every page as removed on each data-set
        /// change, so all pages are rebuilt.
        /// </summary>
        public override int GetItemPosition(Object @object)
        {
            return PositionNone;
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return titles[position];
        }

    }

}
