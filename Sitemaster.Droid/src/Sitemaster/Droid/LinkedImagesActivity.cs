using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Sitemaster.Utility;
using Sitemaster.Models;
using System.Linq;
using Sitemaster.Controllers;

namespace Sitemaster.Droid
{
    [Activity(Label = "LinkedImageActivity",ScreenOrientation = ScreenOrientation.Portrait)]
    public class LinkedImagesActivity : Activity
    {
        /// <summary>
        /// One photo of the open inspection record, full size: ImageRes is its slot on the record's
        /// photos tab. A final inspection shows its normal and its rework photos apart (IsRework).
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_linked_images);

            var mappings = DataContainer.baseController.sM_IR_InspectionRecords.TaskMediaMapping.ToList();
            if (DataContainer.baseController is FinalInspectionController)
            {
                bool isRework = Intent.GetBooleanExtra("IsRework", false);
                mappings = mappings.Where(x => (x.Rework == true) == isRework).ToList();
            }
            var image = mappings[Intent.GetIntExtra("ImageRes", 0)].MediaLibrary.ShipPartImage;
            FindViewById<ImageView>(Resource.Id.imgLinkedImage).SetImageURI(Android.Net.Uri.Parse(image.ImageLocalPath));
            FindViewById<TextView>(Resource.Id.txtLinkedImageName).Text = image.EditableLabel;
        }
    }
    
}
