// Part of the Android stand-in: the app's compiled resources (resources.arsc on a phone). Ids come from the generated
// Resource class of the app and from Android.Resource; values and layouts are read from the Resources folder copied
// beside the app.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml.Linq;

namespace StandIn
{
    public sealed class AppResources
    {
        static readonly Dictionary<string, string> KindOfClass = new Dictionary<string, string>
        {
            { "Layout", "layout" }, { "Id", "id" }, { "String", "string" }, { "Drawable", "drawable" },
            { "Color", "color" }, { "Menu", "menu" }, { "Mipmap", "mipmap" }, { "Attribute", "attr" },
            { "Array", "array" }, { "Style", "style" }, { "Xml", "xml" }, { "Dimension", "dimen" },
            { "Boolean", "bool" }, { "Integer", "integer" }, { "Raw", "raw" }, { "Font", "font" },
            { "Animation", "anim" }
        };

        static AppResources current;

        readonly Dictionary<int, KeyValuePair<string, string>> names = new Dictionary<int, KeyValuePair<string, string>>();
        readonly Dictionary<string, int> ids = new Dictionary<string, int>(new KeyComparer());
        readonly Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string[]> arrays = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The app's resources; without an app, only the framework's.</summary>
        public static AppResources Current
        {
            get { return current ?? (current = new AppResources(null, null)); }
            set { current = value; }
        }

        /// <summary>The Resources folder (layout, values, drawable ...), or null.</summary>
        public string Root { get; }

        public AppResources(Assembly app, string root)
        {
            Root = root != null && Directory.Exists(root) ? root : null;
            AddIds(typeof(Android.Resource), "android:");
            var resource = app?.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedTypes().Length > 0);
            if (resource != null)
            {
                AddIds(resource, "");
            }
            // Only these framework values exist here; on a device they come from the system's own
            // resources, and the bar heights there differ between devices.
            values["android:color/transparent"] = "#00000000";
            values["android:color/white"] = "#ffffffff";
            values["android:color/black"] = "#ff000000";
            values["android:dimen/status_bar_height"] = "24dp";
            values["android:dimen/navigation_bar_height"] = "48dp";
            ids["android:dimen/status_bar_height"] = 0x01050000 + 1;
            ids["android:dimen/navigation_bar_height"] = 0x01050000 + 2;
            names[0x01050001] = new KeyValuePair<string, string>("android:dimen", "status_bar_height");
            names[0x01050002] = new KeyValuePair<string, string>("android:dimen", "navigation_bar_height");
            if (Root != null)
            {
                foreach (var dir in Directory.GetDirectories(Root, "values*"))
                {
                    foreach (var file in Directory.GetFiles(dir, "*.xml"))
                    {
                        ReadValues(file);
                    }
                }
            }
        }

        void AddIds(Type resource, string prefix)
        {
            foreach (var nested in resource.GetNestedTypes())
            {
                if (!KindOfClass.TryGetValue(nested.Name, out var kind))
                {
                    continue;
                }
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (field.FieldType != typeof(int))
                    {
                        continue;
                    }
                    int id = (int)field.GetValue(null);
                    string name = field.Name;
                    if (prefix.Length > 0)
                    {
                        name = FrameworkName(name);
                    }
                    ids[prefix + kind + "/" + name] = id;
                    if (!names.ContainsKey(id))
                    {
                        names[id] = new KeyValuePair<string, string>(prefix + kind, name);
                    }
                }
            }
        }

        /// <summary>Android.Resource names are Pascal case in C# (SimpleListItem1); Android writes simple_list_item_1.</summary>
        static string FrameworkName(string name)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                bool boundary = i > 0 && char.IsUpper(c);
                if (boundary)
                {
                    sb.Append('_');
                }
                sb.Append(char.ToLowerInvariant(c));
            }
            return sb.ToString();
        }

        void ReadValues(string file)
        {
            var doc = XDocument.Load(file);
            foreach (var e in doc.Root.Elements())
            {
                string name = (string)e.Attribute("name");
                if (name == null)
                {
                    continue;
                }
                string tag = e.Name.LocalName;
                if (tag == "item" && e.Attribute("type") != null)
                {
                    tag = (string)e.Attribute("type");
                }
                switch (tag)
                {
                    case "string-array":
                    case "integer-array":
                    case "array":
                        arrays["array/" + name] = e.Elements("item").Select(i => Unescape(InnerText(i))).ToArray();
                        break;
                    case "style":
                        // Styles are skipped, so no style resource has a value here, unlike on
                        // Android.
                        break;
                    default:
                        values[tag + "/" + name] = tag == "string" ? Unescape(InnerText(e)) : e.Value.Trim();
                        break;
                }
            }
        }

        static string InnerText(XElement e)
        {
            return string.Concat(e.Nodes().Select(n => n is XElement x ? InnerText(x) : n is XText t ? t.Value : ""));
        }

        static string Unescape(string s)
        {
            s = s.Trim();
            if (s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"')
            {
                s = s.Substring(1, s.Length - 2);
            }
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char n = s[++i];
                    sb.Append(n == 'n' ? '\n' : n == 't' ? '\t' : n);
                }
                else
                {
                    sb.Append(s[i]);
                }
            }
            return sb.ToString();
        }

        static string Key(string reference)
        {
            // "@string/x", "@android:color/y", "@+id/z" -> "string/x", "android:color/y", "id/z"
            string r = reference.TrimStart('@', '?').Replace("+", "");
            return r;
        }

        /// <summary>The id of "@kind/name" (or "kind/name"), 0 if there is none.</summary>
        public int Find(string reference)
        {
            return ids.TryGetValue(Key(reference), out var id) ? id : 0;
        }

        public int Find(string kind, string name, string package)
        {
            string prefix = package == "android" ? "android:" : "";
            return ids.TryGetValue(prefix + kind + "/" + name, out var id) ? id : 0;
        }

        public string NameOf(int id)
        {
            return names.TryGetValue(id, out var n) ? n.Value : null;
        }

        /// <summary>A value resource ("string/x") by id, null if it is not defined.</summary>
        public string Value(int id)
        {
            return names.TryGetValue(id, out var n) && values.TryGetValue(n.Key + "/" + n.Value, out var v) ? Resolve(v) : null;
        }

        public string[] Array(int id)
        {
            return names.TryGetValue(id, out var n) && arrays.TryGetValue("array/" + n.Value, out var a) ? a.Select(Resolve).ToArray() : null;
        }

        /// <summary>Resolves "@string/x" and the like to its value; other text is returned as it is.</summary>
        public string Resolve(string text)
        {
            for (int depth = 0; text != null && text.StartsWith("@") && depth < 8; depth++)
            {
                if (!values.TryGetValue(Key(text), out var v))
                {
                    return text;
                }
                text = v;
            }
            return text;
        }

        /// <summary>The file of a file resource (layout, menu, drawable ...), looked up in every qualified folder.</summary>
        public string FileOf(int id)
        {
            if (Root == null || !names.TryGetValue(id, out var n) || n.Key.StartsWith("android:"))
            {
                return null;
            }
            // The shortest matching folder wins, so an unqualified folder such as layout comes
            // before layout-land; Android instead picks the folder that best matches the device's
            // configuration.
            foreach (var dir in Directory.GetDirectories(Root).OrderBy(d => d.Length))
            {
                string folder = Path.GetFileName(dir);
                if (folder != n.Key && !folder.StartsWith(n.Key + "-"))
                {
                    continue;
                }
                foreach (var file in Directory.GetFiles(dir))
                {
                    string stem = Path.GetFileName(file).Split('.')[0];
                    if (string.Equals(stem, n.Value, StringComparison.OrdinalIgnoreCase))
                    {
                        return file;
                    }
                }
            }
            return null;
        }

        /// <summary>Size in pixels of "16dp", "12sp", "3px" on the device's screen.</summary>
        public static float Dimension(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return 0;
            }
            string unit = new string(value.Where(char.IsLetter).ToArray());
            float.TryParse(value.Substring(0, value.Length - unit.Length), System.Globalization.NumberStyles.Float,
                System.Globalization.CultureInfo.InvariantCulture, out float number);
            var metrics = Screen.Metrics;
            switch (unit)
            {
                case "dp":
                case "dip":
                    return number * metrics.Density;
                case "sp":
                    return number * metrics.ScaledDensity;
                // Any other unit, including pt, in and mm, counts as plain pixels, where Android
                // converts those by the screen's dpi; "16dp" at density 2 gives 32.
                default:
                    return number;
            }
        }

        public string DimensionValue(int id)
        {
            return names.TryGetValue(id, out var n) && values.TryGetValue(n.Key + "/" + n.Value, out var v) ? Resolve(v) : null;
        }
    
        /// <summary>File-based names ignore case (the build lowercases file names); ids keep it, as aapt does.</summary>
        sealed class KeyComparer : IEqualityComparer<string>
        {
            static bool IsId(string key)
            {
                return key.StartsWith("id/", StringComparison.OrdinalIgnoreCase) || key.StartsWith("android:id/", StringComparison.OrdinalIgnoreCase);
            }

            public bool Equals(string a, string b)
            {
                return string.Equals(a, b, IsId(a) ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
            }

            public int GetHashCode(string key)
            {
                return StringComparer.OrdinalIgnoreCase.GetHashCode(key);
            }
        }
}
}
