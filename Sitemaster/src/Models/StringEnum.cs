using System;

namespace Sitemaster.Models
{
    /// <summary>
    /// The stored text of an enum value.
    /// </summary>
    public static class StringEnum
    {
        public static string GetStringValue(Enum value)
        {
            return value.ToString();
        }
    }
}
