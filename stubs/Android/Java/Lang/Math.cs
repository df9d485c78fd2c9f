// Stand-in for java.lang.Math (the members the app calls).
namespace Java.Lang
{
    public sealed class Math : Object
    {
        public static double Ceil(double a)
        {
            return System.Math.Ceiling(a);
        }
    }
}
