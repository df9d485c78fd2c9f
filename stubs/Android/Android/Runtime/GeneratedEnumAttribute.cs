// Stand-in for Android.Runtime.GeneratedEnumAttribute: marks a Java int the binding turned into an enum.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue, AllowMultiple = false)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }
}
