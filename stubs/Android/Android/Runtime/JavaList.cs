// Stand-in for Android.Runtime.JavaList and JavaList<T>: .NET views of a java.util.List. JavaList<T> passes a null list through as
// the real one does; a live one needs a Java VM, which is absent here.
using System;
using System.Collections.Generic;

namespace Android.Runtime
{
    public class JavaList<T> : Java.Lang.Object
    {
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
                return null;
            throw Java.Interop.NoJvm.Error("a java.util.List");
        }

        public static IntPtr ToLocalJniHandle(IList<T> items)
        {
            if (items == null)
                return IntPtr.Zero;
            throw Java.Interop.NoJvm.Error("a java.util.List");
        }
    }

    /// <summary>A java.util.List of objects: here a list kept in memory (the gallery picker answers with one).</summary>
    public class JavaList : Java.Lang.Object, System.Collections.IList
    {
        readonly System.Collections.ArrayList items = new System.Collections.ArrayList();

        public object this[int index]
        {
            get { return items[index]; }
            set { items[index] = value; }
        }

        public int Count
        {
            get { return items.Count; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        public object SyncRoot
        {
            get { return items.SyncRoot; }
        }

        public int Add(object value)
        {
            return items.Add(value);
        }

        public void Clear()
        {
            items.Clear();
        }

        public bool Contains(object value)
        {
            return items.Contains(value);
        }

        public void CopyTo(Array array, int index)
        {
            items.CopyTo(array, index);
        }

        public System.Collections.IEnumerator GetEnumerator()
        {
            return items.GetEnumerator();
        }

        public int IndexOf(object value)
        {
            return items.IndexOf(value);
        }

        public void Insert(int index, object value)
        {
            items.Insert(index, value);
        }

        public void Remove(object value)
        {
            items.Remove(value);
        }

        public void RemoveAt(int index)
        {
            items.RemoveAt(index);
        }
    }
}
