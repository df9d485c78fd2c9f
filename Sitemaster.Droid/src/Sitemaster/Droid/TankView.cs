/*
 * Draws one tank zone as a RelativeLayout inflated from the hull text-view layout, with the
 * hull-only button and percentage texts hidden. The constructor stores the zone data, scale, zoom
 * state, handler and photo-LLV flag, then InitializeViews sets up the whole view. It decodes,
 * scales and rotates the image, then sets the name, dots, checkbox enablement and zoom-dependent
 * visibility. Only after that does it attach the event handlers. The public methods let the map
 * change the checkbox, indicator and dots later, and each change reads or updates the same fields.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Sitemaster.Droid.Utils;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Droid
{
    /// <summary>
    /// One zone of a tank map drawn by TankDesigner: the zone image turned on its side, with the
    /// zone's checkbox, camera indicator, photo-obligation dot and warning mark. Checkbox changes,
    /// long presses and double taps are reported to the TankEvents handler.
    /// </summary>
    public class TankView : RelativeLayout
    {
        /// <summary>
        /// obj is the zone shown here and is passed back with every checkbox and tap report.
        /// obligation is public, so callers can reach the red-dot view directly.
        /// </summary>
        public BELRANIXTankLLVBO obj;
        public ImageView obligation;
        private ImageView tankImageView;
        private CheckBox checkBox;
        private TextView exclamation;
        private TextView zoneName;
        private ImageView indicator;
        private TankEvents handler;
        /// <summary>
        /// scale applies to both image axes. isZoomedOut is updated by ShowHideTankExtras and read
        /// by the long-press and double-tap handlers when they fire.
        /// </summary>
        private float scale;
        private bool isZoomedOut;
        private bool isPhotoLLV;

        public TankView(Context context, BELRANIXTankLLVBO data, float scale, bool isZoomedOut, TankEvents handler, bool isPhotoLLV) : base(context)
        {
            // These are LinearLayout parameters, which take effect when the parent is a
            // LinearLayout.
            LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            Inflate(context, Resource.Layout.layout_hull_textview, this);
            tankImageView = FindViewById<ImageView>(Resource.Id.imgMage);
            checkBox = FindViewById<CheckBox>(Resource.Id.chkBox);
            exclamation = FindViewById<TextView>(Resource.Id.txtExclamatory);
            obligation = FindViewById<ImageView>(Resource.Id.imgObligatory);
            indicator = FindViewById<ImageView>(Resource.Id.imgCameraIcon);
            zoneName = FindViewById<TextView>(Resource.Id.txtZone);
            // The shared layout also carries a button and two percentage texts. Gone hides them
            // without leaving space.
            FindViewById<Button>(Resource.Id.btnTransparent).Visibility = ViewStates.Gone;
            FindViewById<TextView>(Resource.Id.txtPercentage).Visibility = ViewStates.Gone;
            FindViewById<TextView>(Resource.Id.txtPrevPercentage).Visibility = ViewStates.Gone;
            obj = data;
            this.scale = scale;
            this.isZoomedOut = isZoomedOut;
            this.handler = handler;
            this.isPhotoLLV = isPhotoLLV;
            InitializeViews();
        }

        private void InitializeViews()
        {
            // A null result means the bytes did not decode, and the image view keeps whatever the
            // layout gave it.
            Bitmap bitmap = ResizeAndRotate(obj);
            if (bitmap != null)
            {
                tankImageView.SetImageBitmap(bitmap);
            }
            // A null zone name shows as empty text in both the checkbox and the zoomed-out label.
            checkBox.Text = obj.ZoneName ?? "";
            zoneName.Text = obj.ZoneName ?? "";
            // The camera indicator starts hidden and only DisplayIndicator shows it.
            indicator.Visibility = ViewStates.Gone;
            DisplayRedDot(obj.PhotoObligatoryStatus, obj.ExclamationStatus);
            EnableCheckboxIfApply();
            ShowHideTankExtras(isZoomedOut);
            // The handlers are attached after the first state is set, so building the view
            // reports no checkbox change.
            checkBox.CheckedChange += (sender, e) => handler.OnCheckBoxTap(obj, e.IsChecked);
            checkBox.LongClick += (sender, e) => OnTankLongPress();
            LongClick += (sender, e) => OnTankLongPress();
            // The detector sees only touches on the zone image, fed in by the Touch handler. A
            // double tap reports this view's on-screen top-left, the current zoom state and the
            // event.
            var gestureDetector = new GestureDetector(Context, new GestureListener());
            gestureDetector.DoubleTap += (sender, e) =>
            {
                int[] location = new int[2];
                GetLocationOnScreen(location);
                handler.OnTankDoubleTapped(location, isZoomedOut, e);
            };
            tankImageView.Touch += (sender, e) => gestureDetector.OnTouchEvent(e.Event);
        }

        /// <summary>
        /// A long press asks for the photo popup of the zone. On the photo LLV every tap is a
        /// photo tap, so the long press is not needed there.
        /// </summary>
        private void OnTankLongPress()
        {
            if (!isZoomedOut && !isPhotoLLV)
            {
                handler.OnTankTapped(obj, this);
            }
        }

        private Bitmap ResizeAndRotate(BELRANIXTankLLVBO data)
        {
            // ImageInBytes must not be null, since its Length is read. The decoded bitmap is
            // disposed when the block ends; CreateBitmap returns a separate bitmap.
            using (var bmp = BitmapFactory.DecodeByteArray(data.ImageInBytes, 0, data.ImageInBytes.Length))
            {
                if (bmp == null)
                {
                    return null;
                }
                var matrix = new Matrix();
                // PreScale makes the scale apply before the 270-degree turn. For example, a
                // 200x100 image at scale 0.5 becomes 100x50, then 50x100 after the turn.
                matrix.PostRotate(270);
                matrix.PreScale(scale, scale);
                // The last argument turns on filtering, so the scaled pixels are smoothed.
                return Bitmap.CreateBitmap(bmp, 0, 0, bmp.Width, bmp.Height, matrix, true);
            }
        }

        /// <summary>
        /// The thumbnail shows the zone name only; the zoomed map shows the checkbox.
        /// </summary>
        public void ShowHideTankExtras(bool isZoomedOut)
        {
            // The field is stored so later long presses and double taps see the current zoom
            // state.
            this.isZoomedOut = isZoomedOut;
            checkBox.Visibility = isZoomedOut ? ViewStates.Gone : ViewStates.Visible;
            zoneName.Visibility = isZoomedOut ? ViewStates.Visible : ViewStates.Gone;
            if (isZoomedOut)
            {
                // Zooming in does not bring the indicator back; only DisplayIndicator does.
                indicator.Visibility = ViewStates.Gone;
            }
        }

        public void SelectOrDeselectCheckBox(bool isChecked)
        {
            // A disabled checkbox (warning, photo obligation or disabled zone) keeps its state.
            // Changing Checked on an enabled one raises CheckedChange, which reports to the
            // handler.
            if (checkBox.Enabled)
            {
                checkBox.Checked = isChecked;
            }
        }

        public void EnableCheckboxIfApply()
        {
            // A warning or a photo obligation blocks checking even for an enabled zone. For
            // example, IsEnabled true with PhotoObligatoryStatus true gives a disabled checkbox.
            checkBox.Enabled = !(obj.ExclamationStatus || obj.PhotoObligatoryStatus) && obj.IsEnabled;
        }

        public void DisplayIndicator(bool isVisible)
        {
            indicator.Visibility = isVisible ? ViewStates.Visible : ViewStates.Gone;
        }

        /// <summary>
        /// This overrides the EnableCheckboxIfApply rule until that method runs again.
        /// </summary>
        public void EnableDisableCheckboxes(bool isEnabled)
        {
            checkBox.Enabled = isEnabled;
        }

        public CheckBox GetCurrentCheckBox()
        {
            return checkBox;
        }

        public void DisplayRedDot(bool isPhotoObligatory, bool isExclamation)
        {
            // Resource id 0 clears the background, so the dot disappears when the obligation is
            // cleared.
            obligation.SetBackgroundResource(isPhotoObligatory ? Resource.Drawable.Red_Dot : 0);
            exclamation.Text = isExclamation ? "!" : "";
            if (isExclamation)
            {
                // The colour is set only when the mark is shown; clearing it just empties the
                // text.
                exclamation.SetTextColor(Color.Yellow);
            }
        }
    }
}
