/*
 * Two attribute classes, each carrying only a settable Name string.
 */
using System;
namespace Sitemaster.Utility
{
    public class IgnoreCompare : System.Attribute
    {
        public string Name { get; set; }
    }

    public class MultiEditMediaIgnore : System.Attribute
    {
        public string Name { get; set; }
    }
}
