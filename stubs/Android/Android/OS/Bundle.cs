// Stand-in for Android.OS.Bundle: a key/value store of extras and saved state.
using System.Collections.Generic;

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
    }
}
