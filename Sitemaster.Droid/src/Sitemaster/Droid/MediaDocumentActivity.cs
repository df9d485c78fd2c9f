using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Sitemaster.Controllers;
using Sitemaster.Utility;

namespace Sitemaster.Droid
{
    /// <summary>
    /// One photo of the media screen, full size with its label. FragmentId names the list it was
    /// tapped in ("Unlinked Photos", or "Linked Photos" of the folder FolderId) and ImageRes its
    /// position there; the list is read again in the same order.
    /// </summary>
    [Activity(Label = "MediaDocumentActivity", Theme = "@style/AppThemeStyle", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MediaDocumentActivity : BaseActivity
    {
        ImageView imgMediaDocument;
        TextView txtMediaDocumentName;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_media_document);
            imgMediaDocument = FindViewById<ImageView>(Resource.Id.imgMediaDocument);
            txtMediaDocumentName = FindViewById<TextView>(Resource.Id.txtMediaDocumentName);

            string fragmentId = Intent.GetStringExtra("FragmentId");
            int position = Intent.GetIntExtra("ImageRes", 0);
            string imagePath;
            if (fragmentId == "Unlinked Photos")
            {
                var image = new CameraMediaController(this).GetUnlinkedImages(null)[position];
                imagePath = image.ImageLocalPath;
                txtMediaDocumentName.Text = image.EditableLabel;
            }
            else
            {
                var photo = new MediaLibraryController(this).GetMediaPhotos(DataFlowClass.ProjectId, Intent.GetLongExtra("FolderId", 0))[position];
                imagePath = photo.ImageLocalPath;
                txtMediaDocumentName.Text = photo.LinkLabel;
            }
            imgMediaDocument.SetImageURI(Android.Net.Uri.Parse(imagePath));
            InitializeToolBar(fragmentId);
        }
    }
}
