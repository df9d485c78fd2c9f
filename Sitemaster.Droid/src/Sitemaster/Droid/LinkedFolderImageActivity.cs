using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.RecyclerView.Widget;
using Sitemaster.Controllers;
using Sitemaster.Droid.UI.Adaptors;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// The photos of one work step folder of the media tree (extras FolderId and FolderPath, the
    /// tree path "=A=B=C"), in a grid. A tap opens the photo.
    /// </summary>
    [Activity(Label = "LinkedFolderImageActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LinkedFolderImageActivity : BaseActivity, LinkedImagesHolder.OnItemLinkedClickListener
    {
        RecyclerView linkedFolderImages;
        MediaLibraryController mediaLibraryController;
        long folderId;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_linked_folder_image);
            folderId = Intent.GetLongExtra("FolderId", 0);
            string[] folders = (Intent.GetStringExtra("FolderPath") ?? string.Empty).TrimStart('=').Split('=');
            mediaLibraryController = new MediaLibraryController(this);

            linkedFolderImages = FindViewById<RecyclerView>(Resource.Id.linkedFolderImages);
            linkedFolderImages.SetLayoutManager(new GridLayoutManager(this, 3));
            linkedFolderImages.AddItemDecoration(new GridSpacingItemDecoration(3, 20, true));

            // The work step names the screen; the folders above it are the subheader.
            string workStep = folders[folders.Length - 1];
            string position = string.Join(" / ", folders, 0, folders.Length - 1);
            InitializeToolBar(workStep, position.Length > 0 ? position : null);
        }

        protected override void OnResume()
        {
            base.OnResume();
            LoadData();
        }

        void LoadData()
        {
            List<MediaPhotosBO> photos = mediaLibraryController.GetMediaPhotos(DataFlowClass.ProjectId, folderId) ?? new List<MediaPhotosBO>();
            LinkedImagesAdaptor adapter = new LinkedImagesAdaptor(this, photos);
            adapter.SetOnItemClickListener(this);
            linkedFolderImages.SetAdapter(adapter);
        }

        /// <summary>
        /// The viewer lists the same folder in the same order, so the position is enough.
        /// </summary>
        public void OnItemClick(int position, LinkedImagesAdaptor linkedImagesAdapter)
        {
            Intent intent = new Intent(this, typeof(MediaDocumentActivity));
            intent.PutExtra("FragmentId", "Linked Photos");
            intent.PutExtra("FolderId", folderId);
            intent.PutExtra("ImageRes", position);
            StartActivity(intent);
        }
    }
}
