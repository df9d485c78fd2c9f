// The device stand-in's commands: show, tap ID [N] [end], longtap ID [N], type ID[:N] TEXT, check ID, pick ID N, tab ID N,
// swipe ID N, back, wait [MS], photo FILE..., network on|off. An ID is a view's id name (or, for a button, its text); N counts
// from 0. Each command returns the screen as ScreenPrinter writes it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.Views;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.Tabs;
using StandIn;

namespace AndroidHost
{
    public sealed class DeviceShell
    {
        const int SettleMillis = 400;
        readonly Assembly app;

        public DeviceShell(Assembly app)
        {
            this.app = app;
        }

        /// <summary>Boots the app and starts its launcher activity; returns the first screen.</summary>
        public string Start()
        {
            var errors = new StringBuilder();
            try
            {
                Device.Boot(app);
                DeviceAccounts.PutSignInInPlace();
                Device.LaunchApp();
            }
            catch (Exception e)
            {
                errors.Append(Describe(e));
            }
            UiLoop.Main.RunFor(SettleMillis, 50);
            return errors + ScreenPrinter.Print();
        }

        public string Run(string line)
        {
            var words = Split(line);
            string error = null;
            try
            {
                UiLoop.Main.RunHere(() => Execute(words));
            }
            catch (Exception e)
            {
                error = Describe(e);
            }
            if (words[0] != "wait")
            {
                UiLoop.Main.RunFor(SettleMillis, 50);
            }
            return (error ?? "") + ScreenPrinter.Print();
        }

        void Execute(List<string> w)
        {
            string Arg(int i)
            {
                return i < w.Count ? w[i] : throw new ArgumentException("usage: " + Usage(w[0]));
            }
            int Number(int i)
            {
                return i < w.Count ? int.Parse(w[i]) : -1;
            }
            switch (w[0])
            {
                case "show":
                    break;
                case "tap":
                    Tap(Arg(1), Number(2), false, w.Count > 3 && w[3] == "end");
                    break;
                case "longtap":
                    Tap(Arg(1), Number(2), true);
                    break;
                case "check":
                    Tap(Arg(1), -1, false);
                    break;
                case "type":
                    // ID:N names the N-th view with that id (a field repeated in list rows).
                    int colon = Arg(1).LastIndexOf(':');
                    if (colon > 0 && int.TryParse(w[1].Substring(colon + 1), out int which))
                    {
                        TypeText(Find(w[1].Substring(0, colon), which), string.Join(" ", w.Skip(2)));
                    }
                    else
                    {
                        TypeText(Find(w[1], -1), string.Join(" ", w.Skip(2)));
                    }
                    break;
                case "pick":
                    Pick(Find(Arg(1), -1), int.Parse(Arg(2)));
                    break;
                case "swipe":
                    var swiped = Find(Arg(1), -1) as RecyclerView ?? throw new ArgumentException(w[1] + " is not a list whose items swipe");
                    if (!swiped.SwipeItem(int.Parse(Arg(2)), ItemTouchHelper.Left))
                    {
                        throw new ArgumentException("item " + w[2] + " does not swipe");
                    }
                    break;
                case "tab":
                    var tabs = Find(Arg(1), -1) as TabLayout ?? throw new ArgumentException(w[1] + " is not a TabLayout");
                    (tabs.GetTabAt(int.Parse(Arg(2))) ?? throw new ArgumentException("no tab " + w[2])).Select();
                    break;
                case "back":
                    Device.Back();
                    break;
                case "wait":
                    UiLoop.Main.RunFor(w.Count > 1 ? int.Parse(w[1]) : 60000);
                    break;
                case "photo":
                    Device.AnswerPhotos(w.Skip(1).ToArray());
                    break;
                case "network":
                    Plugin.Connectivity.CrossConnectivity.Current.IsConnected = Arg(1) == "on";
                    break;
                default:
                    throw new ArgumentException("unknown command; commands: show, tap ID [N] [end], longtap ID [N], type ID[:N] TEXT, check ID, pick ID N, tab ID N, swipe ID N, back, wait [MS], photo FILE..., network on|off, quit");
            }
        }

        static string Usage(string command)
        {
            switch (command)
            {
                case "type":
                    return "type ID[:N] TEXT";
                case "pick":
                case "tab":
                case "swipe":
                    return command + " ID N";
                default:
                    return command + " ID [N]";
            }
        }

        /// <summary>Words, with "quoted text" kept as one word.</summary>
        static List<string> Split(string line)
        {
            var words = new List<string>();
            var sb = new StringBuilder();
            bool quoted = false;
            foreach (char c in line)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (c == ' ' && !quoted)
                {
                    if (sb.Length > 0)
                    {
                        words.Add(sb.ToString());
                        sb.Clear();
                    }
                }
                else
                {
                    sb.Append(c);
                }
            }
            if (sb.Length > 0)
            {
                words.Add(sb.ToString());
            }
            return words;
        }

        /// <summary>The shown view with that id name (the N-th one), else a shown view with that text, in the top window.</summary>
        static View Find(string id, int n)
        {
            var root = ScreenPrinter.TopRoot() ?? throw new InvalidOperationException("no window is shown");
            var shown = ScreenPrinter.Shown(root).ToList();
            var byId = shown.Where(v => v.Id != View.NoId && AppResources.Current.NameOf(v.Id) == id).ToList();
            if (byId.Count > 0)
            {
                if (IsList(byId[0]) || n < 0)
                {
                    return byId[0];
                }
                return n < byId.Count ? byId[n] : throw new ArgumentException("there are " + byId.Count + " views " + id);
            }
            var byText = shown.OfType<TextView>().Where(v => string.Equals(v.Text, id, StringComparison.OrdinalIgnoreCase)).ToList();
            if (byText.Count > 0)
            {
                return byText[Math.Max(0, Math.Min(n, byText.Count - 1))];
            }
            throw new ArgumentException("no shown view " + id);
        }

        static bool IsList(View v)
        {
            return v is AdapterView || v is RecyclerView;
        }

        void Tap(string id, int n, bool longTap, bool atEnd = false)
        {
            var view = Find(id, n);
            if (IsList(view) && n >= 0)
            {
                TapItem(view, n, longTap, atEnd);
                return;
            }
            Touch(view, longTap);
        }

        static void Touch(View view, bool longTap)
        {
            if (longTap && (!view.Enabled || view.PerformLongClick()))
            {
                return;
            }
            // As on a phone, a view that does not take the touch leaves it to its parents: the
            // first one that takes the press gets the release too. A long tap on a view without a
            // long-click handler holds the press 600 ms (a gesture detector's long press).
            long now = UiLoop.Main.Now;
            var target = view;
            while (target != null && !target.DispatchTouchEvent(MotionEvent.Obtain(now, now, MotionEventActions.Down, 0, 0, 0)))
            {
                target = target.Parent as View;
            }
            if (longTap)
            {
                UiLoop.Main.RunFor(600, 600);
                now = UiLoop.Main.Now;
            }
            (target ?? view).DispatchTouchEvent(MotionEvent.Obtain(now, now, MotionEventActions.Up, 0, 0, 0));
        }

        /// <summary>Item N of a list: its own click handling, else the list's item click.</summary>
        static void TapItem(View list, int n, bool longTap, bool atEnd = false)
        {
            var group = (ViewGroup)list;
            var item = group.GetChildAt(n) ?? throw new ArgumentException("no item " + n);
            if (list is ExpandableListView expandable && !longTap)
            {
                expandable.TapRow(item);
                return;
            }
            if (list is RecyclerView && item.TranslationX < 0 && !longTap)
            {
                // A swiped row: the tap lands on what the swipe uncovered at the row's end (in its
                // middle, or at the very end where several buttons were uncovered side by side).
                float x = atEnd ? item.Width - 1 : item.Width + item.TranslationX / 2, y = item.Top + item.Height / 2f;
                long now = UiLoop.Main.Now;
                list.DispatchTouchEvent(MotionEvent.Obtain(now, now, MotionEventActions.Down, x, y, 0));
                list.DispatchTouchEvent(MotionEvent.Obtain(now, now, MotionEventActions.Up, x, y, 0));
                return;
            }
            if (list is AdapterView adapterView && !(item.Clickable || item.HasClickHandler))
            {
                if (longTap)
                {
                    adapterView.PerformItemLongClick(item, n);
                }
                else
                {
                    adapterView.PerformItemClick(item, n, adapterView.RawAdapter.GetItemId(n));
                }
                return;
            }
            Touch(item, longTap);
        }

        static void TypeText(View view, string text)
        {
            if (view is DatePicker picker)
            {
                var date = DateTime.Parse(text, System.Globalization.CultureInfo.InvariantCulture);
                picker.UpdateDate(date.Year, date.Month - 1, date.Day);
                return;
            }
            var field = view as TextView ?? throw new ArgumentException("not a text field");
            if (!field.Enabled)
            {
                throw new InvalidOperationException("the field is disabled");
            }
            field.RequestFocus();
            field.Text = text;
        }

        static void Pick(View view, int n)
        {
            switch (view)
            {
                case Spinner spinner:
                    if (n < 0 || n >= spinner.Count)
                    {
                        throw new ArgumentException("the spinner has " + spinner.Count + " items");
                    }
                    // A finger opens the spinner before it picks an item.
                    Touch(spinner, false);
                    spinner.SetSelection(n);
                    break;
                case AutoCompleteTextView auto:
                    if (auto.Adapter == null || n < 0 || n >= auto.Adapter.Count)
                    {
                        throw new ArgumentException("no drop-down item " + n);
                    }
                    auto.PickItem(n);
                    break;
                default:
                    if (!IsList(view))
                    {
                        throw new ArgumentException("not a spinner or a list");
                    }
                    TapItem(view, n, false);
                    break;
            }
        }

        /// <summary>An exception as the device shows it: type, message and where in the app it was thrown.</summary>
        internal static string Describe(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            string where = e.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => !l.Contains(" StandIn.") && !l.Contains(" Android") && !l.Contains(" System.")) ?? "";
            return "!! " + e.GetType().Name + ": " + e.Message + (where.Length > 0 ? " (" + where + ")" : "") + "\n";
        }
    }
}
