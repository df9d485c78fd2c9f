// Stand-in for the android.widget adapters: BaseAdapter, BaseExpandableListAdapter, Filter and their interfaces.
// An adapter tells the lists that show it when its data changed, and they ask it again for every item.
using System;
using Android.Views;
using Java.Lang;

namespace Android.Widget
{
    public interface IAdapter : IDisposable
    {
        int Count { get; }

        Java.Lang.Object GetItem(int position);

        long GetItemId(int position);

        View GetView(int position, View convertView, ViewGroup parent);
    }

    public interface IListAdapter : IAdapter
    {
    }

    public interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    public interface IFilterable : IDisposable
    {
        Filter Filter { get; }
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        /// <summary>Raised by NotifyDataSetChanged; the lists showing the adapter listen to it.</summary>
        internal event Action Changed;

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent)
        {
            return GetView(position, convertView, parent);
        }

        public virtual void NotifyDataSetChanged()
        {
            Changed?.Invoke();
        }
    }

    public interface IExpandableListAdapter : IDisposable
    {
        int GroupCount { get; }

        int GetChildrenCount(int groupPosition);

        View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

        View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);
    }

    public abstract class BaseExpandableListAdapter : Java.Lang.Object, IExpandableListAdapter
    {
        internal event Action Changed;

        public abstract int GroupCount { get; }

        public abstract bool HasStableIds { get; }

        public abstract int GetChildrenCount(int groupPosition);

        public abstract Java.Lang.Object GetGroup(int groupPosition);

        public abstract Java.Lang.Object GetChild(int groupPosition, int childPosition);

        public abstract long GetGroupId(int groupPosition);

        public abstract long GetChildId(int groupPosition, int childPosition);

        public abstract View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent);

        public abstract View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent);

        public abstract bool IsChildSelectable(int groupPosition, int childPosition);

        public virtual void NotifyDataSetChanged()
        {
            Changed?.Invoke();
        }
    }

    /// <summary>Filters in two steps as on the phone: PerformFiltering (off the UI thread there), then PublishResults
    /// on the UI loop.</summary>
    public abstract class Filter : Java.Lang.Object
    {
        protected abstract FilterResults PerformFiltering(ICharSequence constraint);

        protected abstract void PublishResults(ICharSequence constraint, FilterResults results);

        public virtual ICharSequence ConvertResultToStringFormatted(Java.Lang.Object resultValue)
        {
            return resultValue == null ? new Java.Lang.String("") : new Java.Lang.String(resultValue.ToString());
        }

        public void InvokeFilter(ICharSequence constraint)
        {
            // PerformFiltering runs here on the calling thread, and InvokeFilter returns only
            // after it finishes. On Android, Filter runs it on a worker thread. Only
            // PublishResults is posted to the UI loop.
            var results = PerformFiltering(constraint);
            StandIn.UiLoop.Main.Post(() => PublishResults(constraint, results));
        }

        public void InvokeFilter(string constraint)
        {
            InvokeFilter(constraint == null ? null : new Java.Lang.String(constraint));
        }

        /// <summary>
        /// This stub's FilterResults carries only Count, where Android's also has a values field
        /// for the filtered data.
        /// </summary>
        public class FilterResults : Java.Lang.Object
        {
            public int Count { get; set; }
        }
    }
}
