using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid.Utils
{
    /// <summary>
    /// Lays out the zones of a tank map (LLV) on a grid, rows by ZoneRowSequence and columns by
    /// ZoneColumnSequence, one cell per zone. The overview (isHLV) shows the zone names; the
    /// zoomed map shows a checkbox per zone and reports its changes and long presses to the
    /// screen. Per-zone lists are indexed by the zone's place in build order, which is the same
    /// for the overview and the zoomed map.
    /// </summary>
    public class TankArrangement
    {
        Activity context;
        TankEvents handler;
        LinearLayout contentView;
        int maxRow, maxCol;
        bool _isAddphoto;
        public List<BELRANIXTankLLVBO> tank { get; set; }
        public bool isHLV { get; set; }
        public float scaleFactor { get; set; }
        public string pictoColor;
        List<CheckBox> checkBoxes = new List<CheckBox>();
        List<BELRANIXTankLLVBO> checkBoxTanks = new List<BELRANIXTankLLVBO>();
        List<bool> chkBoxEnableList = new List<bool>();
        List<ImageView> obligatoryImages = new List<ImageView>();
        List<ImageView> thumbnailObligatoryImages = new List<ImageView>();
        List<ImageView> indicatorImages = new List<ImageView>();

        public TankArrangement(Activity context, List<BELRANIXTankLLVBO> tank, TankEvents handler, bool isAddPhoto)
        {
            this.context = context;
            this.tank = tank;
            this.handler = handler;
            _isAddphoto = isAddPhoto;
            ParseTankResponse();
        }

        /// <summary>
        /// Must run after scaleFactor and isHLV are set, because the cells read them.
        /// </summary>
        public void SetupHull(LinearLayout contentView, string colorCode)
        {
            this.contentView = contentView;
            pictoColor = colorCode;
            CreateTankMap();
        }

        void ParseTankResponse()
        {
            foreach (var obj in tank)
            {
                maxRow = Math.Max(maxRow, obj.ZoneRowSequence);
                maxCol = Math.Max(maxCol, obj.ZoneColumnSequence);
            }
        }

        void CreateTankMap()
        {
            // Each row gets an equal share of the screen height below the status and action bars.
            float cellHeight = (context.Resources.DisplayMetrics.HeightPixels - getStatusBarHeight()) / (maxRow + 1);
            var verticalLayout = new LinearLayout(context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent),
                Orientation = Orientation.Vertical
            };
            contentView.AddView(verticalLayout);
            for (int row = 0; row <= maxRow; row++)
            {
                var rowLayout = new LinearLayout(context)
                {
                    LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent),
                    Orientation = Orientation.Horizontal
                };
                verticalLayout.AddView(rowLayout);
                for (int col = 0; col <= maxCol; col++)
                {
                    var tankObj = tank.FirstOrDefault(x => x.ZoneRowSequence == row && x.ZoneColumnSequence == col);
                    if (tankObj != null)
                    {
                        rowLayout.AddView(CreateZoneCell(tankObj, cellHeight));
                    }
                }
            }
        }

        View CreateZoneCell(BELRANIXTankLLVBO tankObj, float cellHeight)
        {
            var container = (RelativeLayout)context.LayoutInflater.Inflate(Resource.Layout.layout_hull_textview, null);
            var cellParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            cellParams.SetMargins(10, 0, 10, 0);
            container.LayoutParameters = cellParams;
            var imageView = container.FindViewById<ImageView>(Resource.Id.imgMage);
            var checkBox = container.FindViewById<CheckBox>(Resource.Id.chkBox);
            var txtZone = container.FindViewById<TextView>(Resource.Id.txtZone);
            var txtExclamation = container.FindViewById<TextView>(Resource.Id.txtExclamatory);
            var imgObligatory = container.FindViewById<ImageView>(Resource.Id.imgObligatory);
            var imgCameraIcon = container.FindViewById<ImageView>(Resource.Id.imgCameraIcon);
            container.FindViewById<Button>(Resource.Id.btnTransparent).Visibility = ViewStates.Gone;
            container.FindViewById<TextView>(Resource.Id.txtPrevPercentage).Visibility = ViewStates.Gone;
            var txtPercentage = container.FindViewById<TextView>(Resource.Id.txtPercentage);
            imgCameraIcon.Visibility = ViewStates.Gone;

            Bitmap bitmap = ResizeImage(tankObj, cellHeight);
            if (bitmap != null)
            {
                imageView.SetImageBitmap(bitmap);
            }
            if (tankObj.ExclamationStatus)
            {
                txtExclamation.Text = "!";
                txtExclamation.SetTextColor(Color.Yellow);
            }
            if (tankObj.PhotoObligatoryStatus)
            {
                imgObligatory.SetBackgroundResource(Resource.Drawable.Red_Dot);
            }
            // Only progress strictly between 0 and 100 is written on the zone.
            if (tankObj.InspectionProgress > 0 && tankObj.InspectionProgress < 100)
            {
                txtPercentage.Text = tankObj.InspectionProgress + "%";
            }
            else
            {
                txtPercentage.Visibility = ViewStates.Gone;
            }

            if (isHLV)
            {
                checkBox.Visibility = ViewStates.Gone;
                txtZone.Text = tankObj.ZoneName ?? "";
                thumbnailObligatoryImages.Add(imgObligatory);
                return container;
            }

            txtZone.Visibility = ViewStates.Gone;
            checkBox.Text = tankObj.ZoneName ?? "";
            // A zone can be ticked only when it is enabled and has no warning and no outstanding
            // obligatory photo.
            checkBox.Enabled = !(tankObj.ExclamationStatus || tankObj.PhotoObligatoryStatus) && tankObj.IsEnabled;
            checkBox.Tag = checkBoxes.Count;
            checkBoxes.Add(checkBox);
            checkBoxTanks.Add(tankObj);
            chkBoxEnableList.Add(checkBox.Enabled);
            obligatoryImages.Add(imgObligatory);
            indicatorImages.Add(imgCameraIcon);
            // Handlers are attached after the first state is set, so building reports nothing.
            checkBox.CheckedChange += (sender, e) => handler.OnCheckBoxTap(tankObj, e.IsChecked);
            checkBox.LongClick += (sender, e) => Zone_LongPress((View)sender, tankObj);
            imageView.LongClick += (sender, e) => Zone_LongPress(checkBox, tankObj);
            return container;
        }

        /// <summary>
        /// A long press on a live zone of the zoomed map marks it with the camera icon, unticks
        /// and locks every checkbox until ResetLongPress, and asks the screen for the photo popup.
        /// Cancelled or deleted zones and locked work steps show the zone error instead.
        /// </summary>
        void Zone_LongPress(View holder, BELRANIXTankLLVBO obj)
        {
            if (_isAddphoto)
            {
                return;
            }
            if (obj.IsCancelledStatus || obj.IsDeletedStatus || (obj.CssClassCode != null && obj.CssClassCode.ToUpper() == "C3C3C3"))
            {
                string title = context.GetString(Resource.String.IR_Select_Zone_Title_AOW);
                string message = context.GetString(Resource.String.IR_Select_Zone_Message);
                new UI.Views.DialogViews(context).ShowLongPressError(Utility.GetLocalizedString(context, title), message);
                return;
            }
            int index = (int)holder.Tag;
            for (int i = 0; i < indicatorImages.Count; i++)
            {
                indicatorImages[i].Visibility = i == index ? ViewStates.Visible : ViewStates.Gone;
            }
            foreach (var item in checkBoxes)
            {
                item.Checked = false;
                item.Enabled = false;
            }
            handler.OnTankTapped(obj, holder);
        }

        public void ChangeCheckBoxStatus(bool isAllSelected)
        {
            foreach (var item in checkBoxes)
            {
                if (item.Enabled)
                {
                    item.Checked = isAllSelected;
                }
            }
        }

        /// <summary>
        /// True when every enabled checkbox is ticked; disabled ones are ignored.
        /// </summary>
        public bool checkCheckBoxStatus()
        {
            return checkBoxes.All(item => !item.Enabled || item.Checked);
        }

        /// <summary>
        /// Re-derives each checkbox's enabled state from the given list, matched by zone.
        /// </summary>
        public void EnableDisableCheckboxes(List<BELRANIXTankLLVBO> tankBOs)
        {
            for (int i = 0; i < checkBoxes.Count; i++)
            {
                var tankBO = tankBOs.FirstOrDefault(x => x.ZoneId == checkBoxTanks[i].ZoneId);
                if (tankBO != null)
                {
                    checkBoxes[i].Enabled = !(tankBO.ExclamationStatus || tankBO.PhotoObligatoryStatus) && tankBO.IsEnabled;
                }
            }
        }

        public void UncheckCheckBox(List<BELRANIXTankLLVBO> tankBOs, long hullMapId)
        {
            for (int i = 0; i < checkBoxes.Count; i++)
            {
                if (checkBoxTanks[i].HullMapId == hullMapId)
                {
                    checkBoxes[i].Checked = false;
                }
            }
        }

        /// <summary>
        /// Hides the camera icons and gives each checkbox back the state it had before the long
        /// press.
        /// </summary>
        public void ResetLongPress()
        {
            foreach (var item in indicatorImages)
            {
                item.Visibility = ViewStates.Gone;
            }
            for (int i = 0; i < checkBoxes.Count; i++)
            {
                checkBoxes[i].Enabled = chkBoxEnableList[i];
            }
        }

        /// <summary>
        /// After photos were added, a zone whose photo is no longer obligatory loses its red dot
        /// on both maps and, without a warning, becomes selectable again after ResetLongPress.
        /// </summary>
        public void ReloadRedDot()
        {
            for (int i = 0; i < checkBoxTanks.Count; i++)
            {
                var tankBO = tank.FirstOrDefault(x => x.ZoneId == checkBoxTanks[i].ZoneId);
                if (tankBO != null && !tankBO.PhotoObligatoryStatus)
                {
                    obligatoryImages[i].SetBackgroundResource(0);
                    if (i < thumbnailObligatoryImages.Count)
                    {
                        thumbnailObligatoryImages[i].SetBackgroundResource(0);
                    }
                    if (!tankBO.ExclamationStatus)
                    {
                        chkBoxEnableList[i] = true;
                    }
                }
            }
        }

        /// <summary>
        /// Fits the longer side of the zone image to the cell height, then applies scaleFactor.
        /// </summary>
        Bitmap ResizeImage(BELRANIXTankLLVBO tankBO, float cellHeight)
        {
            using (var bitmap = BitmapFactory.DecodeByteArray(tankBO.ImageInBytes, 0, tankBO.ImageInBytes.Length))
            {
                if (bitmap == null)
                {
                    return null;
                }
                float ratio = cellHeight / Math.Max(bitmap.Width, bitmap.Height);
                var matrix = new Matrix();
                matrix.PreScale(ratio * scaleFactor, ratio * scaleFactor);
                return BitmapHelpers.CreateScaledCopy(bitmap, matrix);
            }
        }

        /// <summary>
        /// The status bar height plus the action bar height.
        /// </summary>
        float getStatusBarHeight()
        {
            float result = 0;
            int resourceId = context.Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                result = context.Resources.GetDimensionPixelSize(resourceId);
            }
            TypedArray styledAttributes = context.Theme.ObtainStyledAttributes(new int[] { Android.Resource.Attribute.ActionBarSize });
            int actionBarHeight = (int)styledAttributes.GetDimension(0, 0);
            styledAttributes.Recycle();
            return result + actionBarHeight;
        }
    }
}
