// Stand-in for android.content.Intent: the class or action to start, with its extras, data and flags.
using System;
using System.Collections.Generic;
using Android.OS;

namespace Android.Content
{
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraCc = "android.intent.extra.CC";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";

        readonly List<string> categories = new List<string>();
        Bundle extras;

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(Context packageContext, Type type)
        {
            Component = new ComponentName(packageContext, type);
        }

        public Intent(Intent o)
        {
            Action = o.Action;
            Data = o.Data;
            Type = o.Type;
            Flags = o.Flags;
            Component = o.Component;
            ClipData = o.ClipData;
            categories.AddRange(o.categories);
            if (o.extras != null)
            {
                extras = new Bundle(o.extras);
            }
        }

        public string Action { get; set; }

        public Android.Net.Uri Data { get; set; }

        public string Type { get; set; }

        public ActivityFlags Flags { get; set; }

        public ComponentName Component { get; set; }

        public ClipData ClipData { get; set; }

        public Bundle Extras
        {
            get { return extras == null ? null : new Bundle(extras); }
        }

        Bundle Put()
        {
            return extras ?? (extras = new Bundle());
        }

        public Intent PutExtra(string name, string value)
        {
            Put().PutString(name, value);
            return this;
        }

        public Intent PutExtra(string name, bool value)
        {
            Put().PutBoolean(name, value);
            return this;
        }

        public Intent PutExtra(string name, int value)
        {
            Put().PutInt(name, value);
            return this;
        }

        public Intent PutExtra(string name, long value)
        {
            Put().PutLong(name, value);
            return this;
        }

        public Intent PutExtra(string name, string[] value)
        {
            Put().PutStringArray(name, value);
            return this;
        }

        public Intent PutExtra(string name, IParcelable value)
        {
            Put().PutParcelable(name, value);
            return this;
        }

        public Intent PutExtras(Bundle values)
        {
            Put().PutAll(values);
            return this;
        }

        public string GetStringExtra(string name)
        {
            return extras?.GetString(name);
        }

        public bool GetBooleanExtra(string name, bool defaultValue)
        {
            return extras == null ? defaultValue : extras.GetBoolean(name, defaultValue);
        }

        public int GetIntExtra(string name, int defaultValue)
        {
            return extras == null ? defaultValue : extras.GetInt(name, defaultValue);
        }

        public long GetLongExtra(string name, long defaultValue)
        {
            return extras == null ? defaultValue : extras.GetLong(name, defaultValue);
        }

        public Java.Lang.Object GetParcelableExtra(string name)
        {
            return extras?.GetParcelable(name) as Java.Lang.Object;
        }

        public System.Collections.IList GetParcelableArrayListExtra(string name)
        {
            return extras?.GetParcelableArrayList(name);
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            Type = null;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            Data = null;
            return this;
        }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data;
            Type = type;
            return this;
        }

        public Intent AddCategory(string category)
        {
            categories.Add(category);
            return this;
        }

        public bool HasCategory(string category)
        {
            return categories.Contains(category);
        }

        public Intent SetComponent(ComponentName component)
        {
            Component = component;
            return this;
        }

        public override string ToString()
        {
            return "Intent { " + (Action != null ? "act=" + Action + " " : "") + (Data != null ? "dat=" + Data + " " : "")
                + (Type != null ? "typ=" + Type + " " : "") + (Component != null ? "cmp=" + Component.ClassName + " " : "") + "}";
        }

        public int DescribeContents()
        {
            return 0;
        }

        /// <summary>
        /// Writes nothing here; Android writes the action, data, type, flags, component, categories
        /// and extras into the parcel.
        /// </summary>
        public void WriteToParcel(Android.OS.Parcel dest, Android.OS.ParcelableWriteFlags flags)
        {
        }
    }
}
