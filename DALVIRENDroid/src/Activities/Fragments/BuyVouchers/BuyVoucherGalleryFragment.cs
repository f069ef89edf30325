/*
 * Shows a voucher's gallery: one large image with an "n/total" counter above a horizontal strip of
 * images, and tapping a strip item loads that image into the large view. The image list is read
 * from the view model given to the constructor, both at set-up and on every tap. OnCreateView
 * finds the views, binds the data and turns the status bar black. OnStop sets the status bar to
 * transparent again.
 */
using DALVIREN.Droid.Adapters;
using System;
using FFImageLoading;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using DALVIREN.Core.Models.Output;
using DALVIREN.Core.ViewModels.BuyModule;
using Android.Support.V7.Widget;
using DALVIREN.Droid.CustomRenderers;
namespace DALVIREN.Droid.Activities.Fragments.BuyVouchers
{
    public class BuyVoucherGalleryFragment : DalvirenBaseFragment
    {
        private ImageView SelectedImageView;
        private DalvirenCustomTextView imageviewcount;
        private RecyclerView SelectedImagesRecyclerView;
        private LinearLayoutManager HorizontalLayoutManager;
        private ImageView BackButton;

        private BuyVoucherViewModel buyVoucherViewModel;
        /// <summary>
        /// InitializeData follows VoucherDetail.Content.VoucherDetails without null checks, so the
        /// view model must hold a loaded voucher before the view is created.
        /// </summary>
        public BuyVoucherGalleryFragment(BuyVoucherViewModel buyVoucherViewModel)
        {
            this.buyVoucherViewModel = buyVoucherViewModel;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            // Inflating with attachToRoot false leaves it to the fragment manager to add the
            // returned view to the container.
            var view = inflater.Inflate(Resource.Layout.BuyVoucherGalleryFragment, container, false);
            // Must run before InitializeData, which uses the views looked up here.
            InitializeView(view);
            InitializeData();
            ChangeStatusBarColor();
            return view;
        }

        private void InitializeView(View view)
        {
            BackButton = view.FindViewById<ImageView>(Resource.Id.buyVouchersBack);
            SelectedImageView = view.FindViewById<ImageView>(Resource.Id.selectedVoucherImage);
            imageviewcount = view.FindViewById<DalvirenCustomTextView>(Resource.Id.BuyVoucherURLTextBox);
            SelectedImagesRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.BuyVouchersGalleryImagesLists);
        }
        private void InitializeData()
        {
            // Horizontal and not reversed, so the first gallery image sits at the left of the
            // strip.
            HorizontalLayoutManager = new LinearLayoutManager(Activity, LinearLayoutManager.Horizontal, false);
            SelectedImagesRecyclerView.SetLayoutManager(HorizontalLayoutManager);
            var imagelistadapter = new BuyVouchersImagesListAdapter(buyVoucherViewModel.VoucherDetail.Content.VoucherDetails.LstGalleryImages, null);
            SelectedImagesRecyclerView.SetAdapter(imagelistadapter);
            // The handler gets the zero-based adapter position of the tapped item.
            imagelistadapter.ItemClick += Itemlistadpter_ItemClick;
            // The null-conditionals stop before the indexer, so an empty gallery list throws here
            // rather than yielding null; the adapter set-up above already dereferences the chain
            // without them.
            var Selectedimage = buyVoucherViewModel.VoucherDetail?.Content?.VoucherDetails?.LstGalleryImages[0];
            // The counter is one-based, so the first of five images reads "1/5".
            int Selected_index = 1;
            // If the first entry is null, the counter keeps its layout text and no image is
            // loaded.
            if (Selectedimage != null)
            {
                imageviewcount.Text = Selected_index.ToString() + "/" + buyVoucherViewModel.VoucherDetail.Content.VoucherDetails.LstGalleryImages.Count.ToString();
                // If the URL fails to load, the named placeholder resource is shown instead.
                ImageService.Instance.LoadUrl(Selectedimage.Source)
                    .ErrorPlaceholder("voucher_default_image")
                    .Into(SelectedImageView);
            }
            // The back arrow leaves the gallery through the activity's normal back handling.
            BackButton.Click += BackButton_Click;
            BackButton.Clickable = true;
        }

        private void BackButton_Click(object sender, EventArgs e)
        {
            Activity.OnBackPressed();
        }
        private void Itemlistadpter_ItemClick(object sender, int position)
        {
            // Position 2 in a list of 5 shows "3/5".
            int Selected_index = position + 1;
            imageviewcount.Text = Selected_index.ToString() + "/" + buyVoucherViewModel.VoucherDetail.Content.VoucherDetails.LstGalleryImages.Count.ToString();
            // Indexing the view-model list by the adapter position works because the adapter was
            // built from this same list.
            var Selectedimage = buyVoucherViewModel.VoucherDetail.Content.VoucherDetails.LstGalleryImages[position];
            ImageService.Instance.LoadUrl(Selectedimage.Source)
                    .ErrorPlaceholder("voucher_default_image")
                    .Into(SelectedImageView);
        }

        public override void SetCopyRightLanguage()
        {

        }

        private void ChangeStatusBarColor()
        {
            // SetStatusBarColor exists only from Lollipop, so older devices keep their status bar
            // as it is.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
            {
                return;
            }
            // LayoutFullscreen lets the content draw beneath the status bar. The cast converts the
            // flag to the property's enum type.
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Android.Resource.Color.Black)));
        }

        /// <summary>
        /// Uses the same version guard and layout flag as ChangeStatusBarColor but sets the status
        /// bar colour to transparent.
        /// </summary>
        private void ReInitializeStatusBar()
        {
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.Lollipop)
            {
                return;
            }
            Activity.Window.DecorView.SystemUiVisibility = (StatusBarVisibility)SystemUiFlags.LayoutFullscreen;
            Activity.Window.SetStatusBarColor(new Color(Activity.GetColor(Android.Resource.Color.Transparent)));
        }

        public override void OnStop()
        {
            // Runs before base.OnStop, while Activity is still available to give the window.
            ReInitializeStatusBar();
            base.OnStop();
        }
    }
}
