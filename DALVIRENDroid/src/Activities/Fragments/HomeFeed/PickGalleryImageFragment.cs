/*
 * Shows the device's images in a three-column grid, lets the user toggle a set of them and hands
 * that set back to a listener. The caller supplies the title, the listener and the selection cap
 * through the constructor. OnCreateView finds and wires the views. OnViewCreated then loads the
 * images on a background task and attaches the adapter on the UI thread. The adapter calls back
 * into IsEnImagePostSelected and ActionOnSelectedImages, which read and change SelectedImageList,
 * and the Add button passes that list to the listener before leaving the screen.
 */
using Android.OS;
using Android.Provider;
using Android.Support.V7.Widget;
using Android.Views;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DALVIREN.Core.Models;
using DALVIREN.Droid.Adapters;
using Android.Content;
using DALVIREN.Droid.CustomRenderers;
using static Android.Views.ViewGroup;
using Android.Widget;
using Com.Adobe.Marketing.Mobile;

using static Android.Support.V7.Widget.RecyclerView;
using Java.Lang;
using DALVIREN.Core.Models.CopyWriteModels;
using Android.Database;
using Android.Graphics;

namespace DALVIREN.Droid.Activities.Fragments.HomeFeed
{
    public class PickGalleryImageFragment : DalvirenBaseFragment, IGalleryImageSelection
    {
        RecyclerView PhotosRecyclerView;
        DalvirenCustomTextView TopBarTitle;
        DalvirenCustomButton AddPhotosButton;
        /// <summary>
        /// Every image found by the media query, with the most recently modified first once loaded;
        /// it is the adapter's data.
        /// </summary>
        List<EnImagePost> listImage;
        /// <summary>
        /// The current selection, matched by ImagePath. It is created only when the adapter is
        /// attached, so it stays null until the images have loaded.
        /// </summary>
        List<EnImagePost> SelectedImageList;
        IPickGalleryImageFragment mListener;
        /// <summary>
        /// Passed to the adapter and shown as the denominator in the Add button label.
        /// </summary>
        private int maxAllowedSelection;
        ImageView BackButton;
        string ScreeTitle;
        public PickGalleryImageFragment(string screentitle1, IPickGalleryImageFragment listern, int maxAllowedSelection1)
        {
            this.ScreeTitle = screentitle1;
            this.mListener = listern;
            this.maxAllowedSelection = maxAllowedSelection1;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.pick_gallery_image_fragment, container, false);
            this.InitializeView(view);
            return view;
        }
        private void InitializeView(View view)
        {
            TopBarTitle = view.FindViewById<DalvirenCustomTextView>(Resource.Id.activity_top_bar_container_title);
            PhotosRecyclerView = view.FindViewById<RecyclerView>(Resource.Id.CommonRecyclerView);
            AddPhotosButton = view.FindViewById<DalvirenCustomButton>(Resource.Id.activity_dashboard_common_bottom_save_button);
            AddPhotosButton.Click += AddPhotosButton_Click;
            PhotosRecyclerView.HasFixedSize = true;
            var layoutManager = new GridLayoutManager(this.Context, 3);
            PhotosRecyclerView.SetLayoutManager(layoutManager);
            BackButton = view.FindViewById<ImageView>(Resource.Id.activity_dashboard_top_bar_back_button);
            BackButton.Clickable = true;
            BackButton.Click += (s, e) =>
            {
                Activity.OnBackPressed();
            };
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            this.InitializeData();
        }
        private void AddPhotosButton_Click(object sender, EventArgs e)
        {
            // The listener is optional; with none set, the selection is dropped and the screen
            // still closes.
            this.mListener?.ProcessSelectedImagesList(SelectedImageList);
            Activity.OnBackPressed();
        }
        private void InitializeData()
        {
            TopBarTitle.Text = ScreeTitle;
            // The media query runs off the UI thread, and every view change is posted back through
            // RunOnUiThread below.
            Task.Run(() =>
            {
                listImage = new List<EnImagePost>();

                Android.Net.Uri uri = MediaStore.Images.Media.ExternalContentUri;
                string[] projection = {
                MediaStore.Images.Media.InterfaceConsts.Data,
                MediaStore.Images.Media.InterfaceConsts.Id };
                string orderBy = MediaStore.Images.Media.InterfaceConsts.DateModified;
                // With no selection filter, every row under the external images URI is returned,
                // sorted by modification date in ascending order.
                ICursor cursor = Context.ContentResolver.Query(uri, projection, null, null, orderBy);
                if (cursor != null && cursor.Count > 0)
                {
                    while (cursor.MoveToNext())
                    {
                        string path = cursor.GetString(cursor.GetColumnIndex(MediaStore.Images.Media.InterfaceConsts.Data));
                        int id = cursor.GetColumnIndex(MediaStore.Images.Media.InterfaceConsts.Id);
                        // Only the file path is kept, and each path becomes one grid cell.
                        listImage.Add(new EnImagePost() { ImagePath = path });
                    }
                    cursor.Close();
                    cursor.Dispose();
                }
                // Reversing the ascending sort puts the most recently modified image first.
                listImage.Reverse();
                this.Activity.RunOnUiThread(() =>
                {
                    SelectedImageList = new List<EnImagePost>();
                    PhotosRecyclerView.SetAdapter(new GalleryPickerImageAdapter(listImage, this, this.Activity, maxAllowedSelection));
                    // Starts disabled because the new selection is empty; ActionOnSelectedImages
                    // enables it again once an image is picked.
                    AddPhotosButton.Enabled = false;
                });


            });



        }
        public override void SetCopyRightLanguage()
        {

        }

        /// <summary>
        /// Toggle called from the adapter for a tapped image: a selected path is removed and an
        /// unselected one is appended. Afterwards the label shows the count and the cap, so two
        /// picks with a cap of 5 give "Add Photos (2/5)". The button is enabled only while at least
        /// one image is chosen.
        /// </summary>
        public void ActionOnSelectedImages(EnImagePost enImagePost)
        {
            if (IsEnImagePostSelected(enImagePost))
            {
                // Matching is by path, not by reference, so a different EnImagePost object for the
                // same file still counts as that image.
                var findLastIndex = SelectedImageList.FindLastIndex(i => i.ImagePath == enImagePost.ImagePath);
                if (findLastIndex != -1)
                {
                    SelectedImageList.RemoveAt(findLastIndex);
                }
            }
            else
            {
                SelectedImageList.Add(enImagePost);
            }
            AddPhotosButton.Text = "Add Photos (" + SelectedImageList.Count + "/" + maxAllowedSelection + ")";

            if (SelectedImageList.Count > 0)
            {
                AddPhotosButton.Enabled = true;
            }
            else
            {
                AddPhotosButton.Enabled = false;
            }
        }
        /// <summary>
        /// True when any selected entry shares this path; the adapter can use it to draw the
        /// checked state.
        /// </summary>
        public bool IsEnImagePostSelected(EnImagePost enImagePost)
        {
            if (SelectedImageList.Any(i => i.ImagePath == enImagePost.ImagePath))
            {
                return true;
            }

            return false;
        }


    }
}
