// Stand-in for android.content.ClipData: the items a picker returns.
using System.Collections.Generic;

namespace Android.Content
{
    public class ClipData : Java.Lang.Object
    {
        readonly List<Item> items = new List<Item>();

        /// <summary>
        /// Takes only the item here; Android's constructors also need a label or description.
        /// </summary>
        public ClipData(Item item)
        {
            items.Add(item);
        }

        public int ItemCount
        {
            get { return items.Count; }
        }

        public void AddItem(Item item)
        {
            items.Add(item);
        }

        public Item GetItemAt(int index)
        {
            return items[index];
        }

        public class Item : Java.Lang.Object
        {
            public Item(Android.Net.Uri uri)
            {
                Uri = uri;
            }

            public Android.Net.Uri Uri { get; }
        }
    }
}
