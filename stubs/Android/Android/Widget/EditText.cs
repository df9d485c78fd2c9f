// Stand-in for android.widget.EditText: an editable, focusable TextView with a cursor.
using Android.Content;
using Android.Text;
using Android.Util;

namespace Android.Widget
{
    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
            Focusable = true;
            FocusableInTouchMode = true;
            Clickable = true;
        }

        /// <summary>
        /// attrs is ignored, unlike Android, which applies the XML attributes.
        /// </summary>
        public EditText(Context context, IAttributeSet attrs) : this(context)
        {
        }

        public int SelectionStart { get; private set; }

        public int SelectionEnd { get; private set; }

        public void SetSelection(int index)
        {
            SetSelection(index, index);
        }

        public void SetSelection(int start, int stop)
        {
            if (start < 0 || stop > Length())
            {
                throw new Java.Lang.IndexOutOfBoundsException("setSpan (" + start + " ... " + stop + ") ends beyond length " + Length());
            }
            SelectionStart = start;
            SelectionEnd = stop;
        }

        internal override void OnTextSet()
        {
            SelectionStart = SelectionEnd = 0;
        }
    }
}
