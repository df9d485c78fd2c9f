// Stand-in for android.view.LayoutInflater: builds view trees from the app's Resources/layout/*.xml. Tags name
// framework views (TextView), AndroidX and Material views (androidx.recyclerview.widget.RecyclerView,
// com.google.android.material.tabs.TabLayout) and the app's own views by full name; these are created through
// their (Context, IAttributeSet) constructor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Util;
using Android.Widget;
using StandIn;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static Dictionary<string, Type> types;

        LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context)
        {
            return new LayoutInflater(context);
        }

        public static LayoutInflater FromContext(Context context)
        {
            return From(context);
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var table = AppResources.Current;
            XElement element;
            if (IsFrameworkItem(resource))
            {
                // Each of these framework layouts becomes a bare TextView with id text1 and no
                // styling here, whereas Android inflates the framework's own layout file with its
                // padding and text appearance.
                element = new XElement("TextView", new XAttribute(AndroidNs + "id", "@android:id/text1"));
            }
            else
            {
                string file = table.FileOf(resource) ?? throw new Android.Content.Res.Resources.NotFoundException("Resource ID #0x" + resource.ToString("x"));
                element = XDocument.Load(file).Root;
            }
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                {
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                }
                InflateChildren(element, root);
                return root;
            }
            var view = CreateView(element);
            var lp = root == null ? null : Params(element, root);
            if (lp != null && !attachToRoot)
            {
                view.LayoutParameters = lp;
            }
            if (view is ViewGroup group)
            {
                InflateChildren(element, group);
            }
            if (root != null && attachToRoot)
            {
                root.AddView(view, lp);
                return root;
            }
            return view;
        }

        static bool IsFrameworkItem(int resource)
        {
            return resource == Android.Resource.Layout.SimpleListItem1 || resource == Android.Resource.Layout.SimpleSpinnerItem
                || resource == Android.Resource.Layout.SimpleSpinnerDropDownItem || resource == Android.Resource.Layout.SimpleDropDownItem1Line;
        }

        void InflateChildren(XElement element, ViewGroup parent)
        {
            var table = AppResources.Current;
            foreach (var child in element.Elements())
            {
                string tag = child.Name.LocalName;
                // A requestFocus element is skipped here, so nothing gains focus from it; Android
                // has the enclosing view request focus.
                if (tag == "requestFocus")
                {
                    continue;
                }
                if (tag == "include")
                {
                    int layout = table.Find((string)child.Attribute("layout") ?? "");
                    int before = parent.ChildCount;
                    Inflate(layout, parent, true);
                    if (parent.ChildCount == before + 1 && !IsMerge(layout))
                    {
                        var included = parent.GetChildAt(before);
                        if (child.Attribute(AndroidNs + "layout_width") != null)
                        {
                            included.LayoutParameters = Params(child, parent);
                        }
                        foreach (var a in child.Attributes().Where(a => a.Name.Namespace == AndroidNs && (a.Name.LocalName == "id" || a.Name.LocalName == "visibility")))
                        {
                            Apply(included, a.Name.LocalName, a.Value);
                        }
                    }
                    continue;
                }
                var view = CreateView(child);
                var lp = Params(child, parent);
                if (view is ViewGroup group)
                {
                    InflateChildren(child, group);
                }
                parent.AddView(view, lp);
            }
        }

        static bool IsMerge(int layout)
        {
            string file = AppResources.Current.FileOf(layout);
            return file != null && XDocument.Load(file).Root.Name.LocalName == "merge";
        }

        View CreateView(XElement element)
        {
            string tag = element.Name.LocalName;
            if (tag == "view")
            {
                tag = (string)element.Attribute("class");
            }
            var type = Find(tag) ?? throw new InflateException("Binary XML file: Error inflating class " + tag);
            var attrs = new XmlAttributes(element);
            View view;
            // A view class without a (Context, IAttributeSet) constructor is built from its
            // (Context) one here, whereas Android's inflater needs the two-argument constructor
            // and throws InflateException without it.
            var withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (withAttrs != null)
            {
                view = (View)withAttrs.Invoke(new object[] { Context, attrs });
            }
            else
            {
                view = (View)Activator.CreateInstance(type, Context);
            }
            // Only the names handled in Apply take effect here; others such as paddingLeft or
            // textSize change nothing unless the view's constructor reads them from the attribute
            // set, whereas Android's views read all their attributes.
            foreach (var a in element.Attributes().Where(a => a.Name.Namespace == AndroidNs))
            {
                Apply(view, a.Name.LocalName, a.Value);
            }
            return view;
        }

        static void Apply(View view, string name, string value)
        {
            var table = AppResources.Current;
            switch (name)
            {
                case "id":
                    view.Id = table.Find(value);
                    break;
                case "text":
                    (view as TextView)?.SetText(table.Resolve(value), TextView.BufferType.Normal);
                    break;
                case "hint":
                    if (view is TextView hinted)
                    {
                        hinted.Hint = table.Resolve(value);
                    }
                    break;
                case "visibility":
                    view.Visibility = value == "gone" ? ViewStates.Gone : value == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
                    break;
                case "checked":
                    if (view is CompoundButton compound)
                    {
                        compound.Checked = value == "true";
                    }
                    break;
                case "enabled":
                    view.Enabled = value != "false";
                    break;
                case "clickable":
                    view.Clickable = value == "true";
                    break;
                case "focusable":
                    view.Focusable = value == "true";
                    break;
                case "orientation":
                    if (view is LinearLayout linear)
                    {
                        linear.Orientation = value == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
                    }
                    break;
                case "background":
                    if (value.StartsWith("#"))
                    {
                        view.SetBackgroundColor(Android.Graphics.Color.ParseColor(value));
                    }
                    else
                    {
                        view.SetBackgroundResource(table.Find(value));
                    }
                    break;
                case "src":
                    (view as ImageView)?.SetImageResource(table.Find(value));
                    break;
                case "tag":
                    view.Tag = table.Resolve(value);
                    break;
                case "padding":
                    int p = (int)AppResources.Dimension(table.Resolve(value));
                    view.SetPadding(p, p, p, p);
                    break;
            }
        }

        /// <summary>The layout params of a child element, of the kind its parent uses.</summary>
        static ViewGroup.LayoutParams Params(XElement element, ViewGroup parent)
        {
            var table = AppResources.Current;
            int Size(string attr)
            {
                string v = (string)element.Attribute(AndroidNs + attr);
                switch (v)
                {
                    // A missing layout_width or layout_height counts as wrap_content here; Android
                    // throws when either is absent.
                    case null:
                    case "wrap_content":
                        return ViewGroup.LayoutParams.WrapContent;
                    case "match_parent":
                    case "fill_parent":
                        return ViewGroup.LayoutParams.MatchParent;
                    default:
                        return (int)AppResources.Dimension(table.Resolve(v));
                }
            }
            int Margin(string attr, int all)
            {
                string v = (string)element.Attribute(AndroidNs + attr);
                return v == null ? all : (int)AppResources.Dimension(table.Resolve(v));
            }
            var lp = new ViewGroup.MarginLayoutParams(Size("layout_width"), Size("layout_height"));
            string gravity = (string)element.Attribute(AndroidNs + "layout_gravity");
            // Only start, end, left and right are read, left giving the same value as start and
            // right the same as end; center, top, bottom and the rest give 0 here, whereas Android
            // parses every gravity flag.
            lp.XmlGravity = gravity == null ? 0 : gravity.Contains("end") || gravity.Contains("right") ? 0x800005 : gravity.Contains("start") || gravity.Contains("left") ? 0x800003 : 0;
            int margin = Margin("layout_margin", 0);
            // A per-side margin overrides layout_margin here, and left or right wins over start or
            // end; in Android a set layout_margin overrides every per-side margin.
            lp.SetMargins(Margin("layout_marginLeft", Margin("layout_marginStart", margin)), Margin("layout_marginTop", margin),
                Margin("layout_marginRight", Margin("layout_marginEnd", margin)), Margin("layout_marginBottom", margin));
            var converted = parent.ConvertParams(lp);
            string weight = (string)element.Attribute(AndroidNs + "layout_weight");
            if (weight != null && converted is LinearLayout.LayoutParams linear)
            {
                linear.Weight = float.Parse(weight, System.Globalization.CultureInfo.InvariantCulture);
            }
            return converted;
        }

        /// <summary>The class a tag names: a short framework name, an AndroidX or Material name, or an app class.</summary>
        static Type Find(string tag)
        {
            if (types == null)
            {
                // Class names match ignoring case here, unlike Android, where a tag must match the
                // class name exactly.
                var found = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
                foreach (var assembly in new[] { typeof(View).Assembly, Device.AppAssembly }.Where(a => a != null))
                {
                    foreach (var t in assembly.GetTypes().Where(t => typeof(View).IsAssignableFrom(t) && !t.IsAbstract && t.FullName != null))
                    {
                        found[t.FullName.Replace('+', '.')] = t;
                    }
                }
                types = found;
            }
            if (!tag.Contains('.'))
            {
                foreach (var ns in new[] { "Android.Widget.", "Android.Views.", "Android.Webkit." })
                {
                    if (types.TryGetValue(ns + tag, out var t))
                    {
                        return t;
                    }
                }
                return null;
            }
            if (types.TryGetValue(tag, out var type))
            {
                return type;
            }
            if (tag.StartsWith("com.") && types.TryGetValue(tag.Substring(4), out type))
            {
                return type;
            }
            return null;
        }
    }

    public class InflateException : Java.Lang.RuntimeException
    {
        public InflateException(string message) : base(message)
        {
        }
    }

    /// <summary>The attributes of one element of a layout file.</summary>
    internal sealed class XmlAttributes : Java.Lang.Object, IAttributeSet
    {
        readonly List<XAttribute> attributes;

        public XmlAttributes(XElement element)
        {
            attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
        }

        public string GetAttributeValue(string namespaceUri, string name)
        {
            return attributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceUri == null || a.Name.NamespaceName == namespaceUri))?.Value;
        }
    }
}
