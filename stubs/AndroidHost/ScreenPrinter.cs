// The device stand-in's screen: "== ActivityClass", then one line per shown view, indented by depth:
// "#idname Type "text" [state]"; list items under their list marked [N]; then the open dialogs and popups under
// "-- dialog" / "-- popup", the toasts, and the app's failures ("!!"). Plain layout containers without an id (and
// the window's content frame) are not printed themselves, their children are. Gone and invisible views, closed
// drawers and a spinner's own item view are not printed.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Views;
using Android.Widget;
using AndroidX.DrawerLayout.Widget;
using AndroidX.RecyclerView.Widget;
using AndroidX.ViewPager2.Widget;
using Google.Android.Material.Tabs;
using StandIn;

namespace AndroidHost
{
    public static class ScreenPrinter
    {
        static readonly HashSet<Type> PlainContainers = new HashSet<Type>
        {
            typeof(LinearLayout), typeof(FrameLayout), typeof(RelativeLayout), typeof(ScrollView), typeof(HorizontalScrollView),
            typeof(GridLayout), typeof(AndroidX.Core.Widget.NestedScrollView),
        };

        public static string Print()
        {
            var sb = new StringBuilder();
            foreach (var e in UiLoop.Main.Errors)
            {
                sb.Append(DeviceShell.Describe(e));
            }
            UiLoop.Main.Errors.Clear();
            var outside = Device.Outside;
            var top = Device.Top;
            if (outside != null)
            {
                sb.Append("== (outside the app: " + (outside.WantsPhotos ? "camera/gallery, waiting for: photo FILE..." : outside.Intent + Extras(outside.Intent)) + "; back returns)\n");
            }
            else if (top == null)
            {
                sb.Append("== (home screen: the app shows no activity)\n");
            }
            else
            {
                sb.Append("== " + top.GetType().Name + "\n");
                PrintTree(sb, top.Window.DecorView, 1);
                foreach (var w in Device.Windows.Where(w => w.Activity == top))
                {
                    sb.Append("-- " + w.Kind + "\n");
                    PrintTree(sb, w.Root, 1);
                }
            }
            foreach (var m in Device.Messages)
            {
                sb.Append("-- " + m + "\n");
            }
            Device.Messages.Clear();
            return sb.ToString();
        }

        /// <summary>The root view commands act on: the top dialog or popup, else the top activity's window.</summary>
        public static View TopRoot()
        {
            if (Device.Outside != null || Device.Top == null)
            {
                return null;
            }
            var window = Device.Windows.LastOrDefault(w => w.Activity == Device.Top);
            return window?.Root ?? Device.Top.Window.DecorView;
        }

        /// <summary>The text extras an intent hands another app (mail recipients, subject), as " extras {KEY=value}".</summary>
        static string Extras(Android.Content.Intent intent)
        {
            var extras = intent.Extras;
            var texts = extras?.KeySet().Where(k => extras.GetStringArray(k) != null || extras.GetString(k) != null)
                .Select(k => k + "=" + (extras.GetStringArray(k) != null ? string.Join(",", extras.GetStringArray(k)) : extras.GetString(k))).ToList();
            return texts == null || texts.Count == 0 ? "" : " extras {" + string.Join("; ", texts) + "}";
        }

        /// <summary>Every shown view under the root, in screen order.</summary>
        public static IEnumerable<View> Shown(View root)
        {
            if (root.Visibility != ViewStates.Visible)
            {
                yield break;
            }
            yield return root;
            if (root is ViewGroup g)
            {
                for (int i = 0; i < g.ChildCount; i++)
                {
                    var child = g.GetChildAt(i);
                    if (IsClosedDrawer(g, child))
                    {
                        continue;
                    }
                    foreach (var v in Shown(child))
                    {
                        yield return v;
                    }
                }
            }
        }

        static bool IsClosedDrawer(ViewGroup parent, View child)
        {
            return parent is DrawerLayout drawer && child.LayoutParameters is DrawerLayout.LayoutParams lp && lp.Gravity != 0 && !drawer.IsDrawerOpen(child);
        }

        static void PrintTree(StringBuilder sb, View view, int depth, string mark = "")
        {
            if (view.Visibility != ViewStates.Visible)
            {
                return;
            }
            bool plain = (view.Id == View.NoId || view.Id == Android.Resource.Id.Content) && PlainContainers.Contains(view.GetType()) && mark.Length == 0;
            if (!plain && !(view.Parent is WindowRoot))
            {
                sb.Append(new string(' ', depth * 2)).Append(mark).Append(Describe(view)).Append('\n');
                depth++;
            }
            if (view is ViewGroup g && !(view is Spinner))
            {
                bool list = view is AdapterView || view is RecyclerView;
                for (int i = 0; i < g.ChildCount; i++)
                {
                    var child = g.GetChildAt(i);
                    if (!IsClosedDrawer(g, child))
                    {
                        PrintTree(sb, child, depth, list ? "[" + i + "] " : "");
                    }
                }
            }
        }

        static string Describe(View v)
        {
            var sb = new StringBuilder();
            string name = v.Id == View.NoId ? null : AppResources.Current.NameOf(v.Id);
            if (name != null)
            {
                sb.Append('#').Append(name).Append(' ');
            }
            sb.Append(v.GetType().Name);
            if (v is TextView t)
            {
                sb.Append(" \"").Append(t.Text.Replace("\n", "\\n")).Append('"');
                if (t.Text.Length == 0 && !string.IsNullOrEmpty(t.Hint))
                {
                    sb.Append(" hint \"").Append(t.Hint).Append('"');
                }
            }
            if (!v.Enabled)
            {
                sb.Append(" [disabled]");
            }
            if (v is CompoundButton c && c.Checked)
            {
                sb.Append(" [checked]");
            }
            if (v.IsFocused)
            {
                sb.Append(" [focused]");
            }
            if (v.TranslationX < 0 && v.Parent is RecyclerView)
            {
                sb.Append(" [swiped]");
            }
            switch (v)
            {
                case Spinner s:
                    var selected = s.SelectedView;
                    string text = selected == null ? null : Shown(selected).OfType<TextView>().FirstOrDefault(t => !string.IsNullOrEmpty(t.Text))?.Text ?? s.SelectedItem?.ToString();
                    sb.Append(" [selected: ").Append(text ?? "-").Append("] [").Append(s.Count).Append(" items]");
                    break;
                case AutoCompleteTextView a when a.Adapter != null:
                    sb.Append(" [").Append(a.Adapter.Count).Append(" items]");
                    break;
                case AdapterView l:
                    sb.Append(" [").Append(l.Count).Append(" items]");
                    break;
                case RecyclerView r:
                    sb.Append(" [").Append(r.GetAdapter()?.ItemCount ?? 0).Append(" items]");
                    break;
                case TabLayout tabs:
                    sb.Append(" [selected: ").Append(tabs.GetTabAt(tabs.SelectedTabPosition)?.Text ?? "-").Append("] [").Append(tabs.TabCount).Append(" tabs]");
                    break;
                case ViewPager2 pager:
                    sb.Append(" [page ").Append(pager.CurrentItem).Append(" of ").Append(pager.Adapter?.ItemCount ?? 0).Append(']');
                    break;
                case ImageView image when (image.ImageResource != 0 ? image.ImageResource : image.BackgroundResource) != 0:
                    sb.Append(" [image: ").Append(AppResources.Current.NameOf(image.ImageResource != 0 ? image.ImageResource : image.BackgroundResource)).Append(']');
                    break;
                case DatePicker date:
                    sb.Append(" [").Append(date.Year).Append('-').Append((date.Month + 1).ToString("00")).Append('-').Append(date.DayOfMonth.ToString("00")).Append(']');
                    break;
            }
            return sb.ToString();
        }
    }
}
