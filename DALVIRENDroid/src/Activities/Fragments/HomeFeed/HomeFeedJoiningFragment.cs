/*
 * Shows the people joining one selected post. On view creation it finds the title, back button and
 * recycler, then asks the shared view model for that post's joiners. If any come back, it fills
 * the recycler with a joining-list adapter. A progress indicator is shown before the fetch and
 * stopped on the UI thread once the await returns. The view model and the selected message come in
 * through the constructor, and the fragment only reads them.
 */
using System;
using Android.Views;
using Android.Support.V7.Widget;
using Android.OS;
using DALVIREN.Droid.CustomRenderers;
using DALVIREN.Droid.Adapters;
using Android.Widget;
using DALVIREN.Core.ViewModels.SocialPost;
using DALVIREN.Core.Models;

namespace DALVIREN.Droid.Activities.Fragments.HomeFeed
{
    public class HomeFeedJoiningFragment : DalvirenBaseFragment
    {
        LinearLayoutManager layoutManager;
        RecyclerView recyclerView;
        private HomeFeedViewModel homeFeedViewModel;
        private EnMessageItem SelectedMessageItem;
        private DalvirenCustomTextView TitleView;
        private ImageView BackButton;

        public HomeFeedJoiningFragment(HomeFeedViewModel homeFeedViewModel1, EnMessageItem enMessageItem)
        {
            this.homeFeedViewModel = homeFeedViewModel1;
            SelectedMessageItem = enMessageItem;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.HomeFeedJoiningFragmentLayout, container, false);
            // InitializeViews must run first, because InitializeData writes TitleView and
            // recyclerView and those are only assigned there.
            InitializeViews(view);
            InitializeData();
            return view;
        }

        private void InitializeViews(View view)
        {           
            recyclerView = view.FindViewById<RecyclerView>(Resource.Id.list_items_view);
            layoutManager = new LinearLayoutManager(Activity);
            recyclerView.SetLayoutManager(layoutManager);
            TitleView = view.FindViewById<DalvirenCustomTextView>(Resource.Id.TitleView);
            BackButton = view.FindViewById<ImageView>(Resource.Id.BackButton);
            BackButton.Clickable = true;
            BackButton.Click += delegate
            {
                Activity.OnBackPressed();
            };
        }

        /// <summary>
        /// OnCreateView returns the view before this finishes, so the list is filled later, when
        /// GetJoinersAsync completes.
        /// </summary>
        private async void InitializeData()
        {
            TitleView.Text = homeFeedViewModel.Language.Social_wall_whos_joining;
            Activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.ShowProgressIndicator(Activity, true);
            });
            // Activity is read before the await because a fragment's Activity can be null once it
            // is detached while the fetch is pending.
            var activity = Activity;
            var joiners = await homeFeedViewModel.GetJoinersAsync(SelectedMessageItem);
            activity.RunOnUiThread(() =>
            {
                DalvirenProgressIndicator.Instance.StopLoader();
            });
            // A null result compares as false here, just like an empty one, so no adapter is set
            // and the list stays blank.
            if (joiners?.Count > 0)
            {
                recyclerView.SetAdapter(new Droid.Adapters.HomeFeedJoiningListAdapter(joiners));
            }
        }

        public override void SetCopyRightLanguage()
        {
        }
    }
}
