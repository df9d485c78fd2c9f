// Stand-in for Android.OS.Bundle: a key/value store of extras and saved state.
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object, IParcelable
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public Bundle(Bundle b)
        {
            PutAll(b);
        }

        public ICollection<string> KeySet()
        {
            return values.Keys;
        }

        public void PutAll(Bundle bundle)
        {
            if (bundle != null)
            {
                foreach (var kv in bundle.values)
                {
                    values[kv.Key] = kv.Value;
                }
            }
        }

        public void PutString(string key, string value)
        {
            values[key] = value;
        }

        public void PutBoolean(string key, bool value)
        {
            values[key] = value;
        }

        public void PutInt(string key, int value)
        {
            values[key] = value;
        }

        public void PutLong(string key, long value)
        {
            values[key] = value;
        }

        public void PutStringArray(string key, string[] value)
        {
            values[key] = value;
        }

        public void PutParcelable(string key, IParcelable value)
        {
            values[key] = value;
        }

        T Get<T>(string key, T defaultValue)
        {
            return values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        }

        public string GetString(string key)
        {
            return Get<string>(key, null);
        }

        public string GetString(string key, string defaultValue)
        {
            return Get(key, defaultValue);
        }

        public bool GetBoolean(string key)
        {
            return Get(key, false);
        }

        public bool GetBoolean(string key, bool defaultValue)
        {
            return Get(key, defaultValue);
        }

        public int GetInt(string key, int defaultValue)
        {
            return Get(key, defaultValue);
        }

        public long GetLong(string key)
        {
            return Get(key, 0L);
        }

        public long GetLong(string key, long defaultValue)
        {
            return Get(key, defaultValue);
        }

        public string[] GetStringArray(string key)
        {
            return Get<string[]>(key, null);
        }

        public IParcelable GetParcelable(string key)
        {
            return Get<IParcelable>(key, null);
        }

        /// <summary>
        /// Any stored list is returned here, so a key set with PutStringArray gives that array
        /// back, while Android gives null for a value that is not a list of parcelables.
        /// </summary>
        public System.Collections.IList GetParcelableArrayList(string key)
        {
            return Get<System.Collections.IList>(key, null);
        }

        public int DescribeContents()
        {
            return 0;
        }

        /// <summary>
        /// Writes nothing here, while Android writes every key and value into the parcel.
        /// </summary>
        public void WriteToParcel(Android.OS.Parcel dest, Android.OS.ParcelableWriteFlags flags)
        {
        }
    }
}
