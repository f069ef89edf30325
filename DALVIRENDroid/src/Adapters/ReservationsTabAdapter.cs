using Android.Support.V4.App;
using ICharSequence = Java.Lang.ICharSequence;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// The reservation tabs (current, upcoming, past, cancelled) as pager pages, with the titles
    /// in the same order as the fragments.
    /// </summary>
    public class ReservationsTabAdapter : FragmentPagerAdapter
    {
        private readonly Fragment[] fragments;
        private readonly ICharSequence[] titles;

        public ReservationsTabAdapter(FragmentManager fm, Fragment[] fragments, ICharSequence[] titles) : base(fm)
        {
            this.fragments = fragments;
            this.titles = titles;
        }

        public override int Count => fragments.Length;

        public override Fragment GetItem(int position)
        {
            return fragments[position];
        }

        public override ICharSequence GetPageTitleFormatted(int position)
        {
            return titles[position];
        }
    }
}
