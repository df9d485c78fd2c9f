// Stand-in for java.lang.Float: parses a float.
namespace Java.Lang
{
    public sealed class Float : Object
    {
        public static float ParseFloat(string s)
        {
            return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
