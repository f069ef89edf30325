/*
 * Pages through a list of EnAsset items. For each page it creates a ScreenSlideImageFragment for
 * the asset at that position, and it uses the asset's AssetId as the page title. The page count
 * follows the list's Count.
 */
using Android.Support.V4.App;
using Android.Support.V4.View;
using DALVIREN.Core.Models;
using DALVIREN.Droid.Activities.Fragments.HomeFeed;
using Java.Lang;
using System;
using System.Collections.Generic;

namespace DALVIREN.Droid.Adapters
{
    public class SocialWallSlideImagesAdapter : FragmentPagerAdapter
    {
        private List<EnAsset> SelectedEnAssetList;

        public SocialWallSlideImagesAdapter(FragmentManager fm, List<EnAsset> enassetlist) : base(fm)
        {
            SelectedEnAssetList = enassetlist;
        }

        public override int Count => SelectedEnAssetList.Count;

        public override Fragment GetItem(int position)
        {
            return new ScreenSlideImageFragment(SelectedEnAssetList[position]);
        }

        /// <summary>
        /// The title is the AssetId wrapped in a Java string, because the pager expects a character
        /// sequence.
        /// </summary>
        public override ICharSequence GetPageTitleFormatted(int position)
        {
            string AssetId = SelectedEnAssetList[position].AssetId;
            return new Java.Lang.String(AssetId);
        }
    }
}
