using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace Sitemaster.Droid.UI.Fragments
{
    /// <summary>
    /// The folders inside an opened folder: one FolderRowView per name, indented under the parent
    /// row. Its children are only these rows (and their own opened folders), in order, because the
    /// tree inserts an opened folder right after its row by index.
    /// </summary>
    public class ChildTreeView : LinearLayout
    {
        private const int Indent = 40;
        private bool isParentLastRow;

        public ChildTreeView(Context context, string[] folders, string parentPath, FolderSelectionDelegate handler, bool isParentLastRow, bool[] hasSubFolders) : base(context)
        {
            this.isParentLastRow = isParentLastRow;
            Orientation = Orientation.Vertical;
            SetPadding(Indent, 0, 0, 0);
            SetWillNotDraw(false);

            for (int i = 0; i < folders.Length; i++)
            {
                FolderRowView row = new FolderRowView(context, parentPath + "=" + folders[i], handler, true, i == folders.Length - 1, hasSubFolders[i]);
                AddView(row);
            }
        }

        /// <summary>
        /// Below a parent that is not the last of its level, the parent's branch line runs on past
        /// these rows.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            if (!isParentLastRow)
            {
                Paint paint = new Paint();
                paint.Color = Color.Gray;
                paint.StrokeWidth = 2;
                canvas.DrawLine(Indent / 2, 0, Indent / 2, Height, paint);
            }
        }
    }
}
