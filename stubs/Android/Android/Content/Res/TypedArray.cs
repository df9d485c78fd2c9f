// Stand-in for android.content.res.TypedArray: theme attribute values (the action bar is 56dp high).
using System;

namespace Android.Content.Res
{
    public class TypedArray : Java.Lang.Object
    {
        readonly int[] attrs;

        internal TypedArray(int[] attrs)
        {
            this.attrs = attrs;
        }

        public float GetDimension(int index, float defValue)
        {
            return attrs[index] == Android.Resource.Attribute.ActionBarSize ? StandIn.AppResources.Dimension("56dp") : defValue;
        }

        public void Recycle()
        {
        }
    }
}
