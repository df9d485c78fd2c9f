using Android.Content;
using Android.Views;
using Android.Widget;

namespace Sitemaster.Droid.UI.Fragments
{
    /// <summary>
    /// One folder of the media folder tree. The path holds the folder names from the root, each
    /// after a '=', so "=A=B" is folder B inside A; the row shows the last name. A tap goes to the
    /// handler.
    /// </summary>
    public class FolderRowView : LinearLayout
    {
        public string path;
        public bool isLastRow;
        private bool expanded;
        private ImageView imgFolderArrow;

        public FolderRowView(Context context, string path, FolderSelectionDelegate handler, bool isChild, bool isLastRow, bool hasSubFolders) : base(context)
        {
            this.path = path;
            this.isLastRow = isLastRow;
            Orientation = Orientation.Horizontal;
            LayoutInflater.From(context).Inflate(Resource.Layout.folder_row_view, this, true);

            string[] names = path.Split('=');
            TextView txtFolderName = FindViewById<TextView>(Resource.Id.txtFolderName);
            txtFolderName.Text = names[names.Length - 1];

            // Rows inside a folder hang from it by a branch; the last one closes the branch.
            TextView txtTreeLine = FindViewById<TextView>(Resource.Id.txtTreeLine);
            txtTreeLine.Text = isLastRow ? "└─" : "├─";
            txtTreeLine.Visibility = isChild ? ViewStates.Visible : ViewStates.Gone;

            // Only a folder with something below it shows the arrow.
            imgFolderArrow = FindViewById<ImageView>(Resource.Id.imgFolderArrow);
            imgFolderArrow.SetBackgroundResource(Resource.Drawable.product_bottom_arrow);
            imgFolderArrow.Visibility = hasSubFolders ? ViewStates.Visible : ViewStates.Invisible;

            txtFolderName.Click += (sender, e) => handler.FolderSelected(this);
            Click += (sender, e) => handler.FolderSelected(this);
        }

        /// <summary>
        /// True while the row's folders are shown below it; the arrow points up then.
        /// </summary>
        public bool isExpanded
        {
            get
            {
                return expanded;
            }
            set
            {
                expanded = value;
                imgFolderArrow.SetBackgroundResource(expanded ? Resource.Drawable.product_top_arrow : Resource.Drawable.product_bottom_arrow);
            }
        }
    }
}
