// Stand-in for android.widget.AutoCompleteTextView: an EditText with a drop-down of adapter items; typing (with
// the view focused) runs the adapter's filter, and picking an item puts its text in and raises ItemClick.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class AutoCompleteTextView : EditText
    {
        IListAdapter adapter;
        bool filtering = true;

        public AutoCompleteTextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public IListAdapter Adapter
        {
            get { return adapter; }
            set { adapter = value; }
        }

        public int Threshold { get; set; } = 2;

        public bool IsPopupShowing { get; private set; }

        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;

        public void SetText(string text, bool filter)
        {
            filtering = filter;
            try
            {
                SetText(text, BufferType.Normal);
            }
            finally
            {
                filtering = true;
            }
        }

        internal override void OnTextSet()
        {
            base.OnTextSet();
            if (filtering && IsFocused && adapter is IFilterable f && Text.Length >= Threshold)
            {
                f.Filter?.InvokeFilter(Text);
                IsPopupShowing = true;
            }
        }

        public void ShowDropDown()
        {
            IsPopupShowing = true;
        }

        public void SetDropDownBackgroundResource(int id)
        {
        }

        /// <summary>Picks drop-down item N: its text replaces the typed text, then ItemClick is raised.</summary>
        internal void PickItem(int position)
        {
            var item = adapter.GetItem(position);
            var filter = (adapter as IFilterable)?.Filter;
            string text = filter != null ? filter.ConvertResultToStringFormatted(item)?.ToString() : item?.ToString();
            SetText(text ?? "", false);
            if (Length() > 0)
            {
                SetSelection(Length());
            }
            IsPopupShowing = false;
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, null, position, adapter.GetItemId(position)));
        }
    }
}
