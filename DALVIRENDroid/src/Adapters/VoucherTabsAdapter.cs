using Android.Support.V4.App;
using ICharSequence = Java.Lang.ICharSequence;

namespace DALVIREN.Droid.Adapters
{
    /// <summary>
    /// Two or more tab pages of a screen (vouchers, social wall, services, defects) with their
    /// titles, in the same order.
    /// </summary>
    public class VoucherTabsAdapter : FragmentPagerAdapter
    {
        private readonly Fragment[] fragments;
        private readonly ICharSequence[] titles;

        public VoucherTabsAdapter(FragmentManager fm, Fragment[] fragments, ICharSequence[] titles) : base(fm)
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
