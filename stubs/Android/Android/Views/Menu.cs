// Stand-in for android.view Menu, MenuItem and MenuInflater (menus read from Resources/menu/*.xml).
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Android.Content;
using Java.Lang;

namespace Android.Views
{
    public interface IMenu : IDisposable
    {
        IMenuItem Add(int groupId, int itemId, int order, ICharSequence title);

        IMenuItem GetItem(int index);

        int Size();
    }

    public interface IMenuItem : IDisposable
    {
        int ItemId { get; }

        IMenuItem SetTitle(ICharSequence title);

        IMenuItem SetVisible(bool visible);
    }

    internal sealed class Menu : Java.Lang.Object, IMenu
    {
        internal readonly List<MenuItem> Items = new List<MenuItem>();

        /// <summary>
        /// groupId and order are ignored and items keep insertion order; Android sorts items by
        /// order and keeps their group.
        /// </summary>
        public IMenuItem Add(int groupId, int itemId, int order, ICharSequence title)
        {
            var item = new MenuItem(itemId, title);
            Items.Add(item);
            return item;
        }

        public IMenuItem GetItem(int index)
        {
            return Items[index];
        }

        public int Size()
        {
            return Items.Count;
        }
    }

    internal sealed class MenuItem : Java.Lang.Object, IMenuItem
    {
        public MenuItem(int id, ICharSequence title)
        {
            ItemId = id;
            TitleFormatted = title;
        }

        public int ItemId { get; }

        public ICharSequence TitleFormatted { get; private set; }

        public bool IsVisible { get; private set; } = true;

        public IMenuItem SetTitle(ICharSequence title)
        {
            TitleFormatted = title;
            return this;
        }

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        public override string ToString()
        {
            return TitleFormatted?.ToString();
        }
    }

    public class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context)
        {
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            var table = StandIn.AppResources.Current;
            string file = table.FileOf(menuRes) ?? throw new Android.Content.Res.Resources.NotFoundException("Menu resource ID #0x" + menuRes.ToString("x"));
            XNamespace android = "http://schemas.android.com/apk/res/android";
            // Items of submenus are added flat to this menu, and attributes other than id, title
            // and visible are ignored; Android builds the submenus and reads the rest.
            foreach (var item in XDocument.Load(file).Descendants("item"))
            {
                int id = table.Find((string)item.Attribute(android + "id") ?? "");
                string title = table.Resolve((string)item.Attribute(android + "title") ?? "");
                var added = menu.Add(0, id, 0, new Java.Lang.String(title));
                if ((string)item.Attribute(android + "visible") == "false")
                {
                    added.SetVisible(false);
                }
            }
        }
    }
}
