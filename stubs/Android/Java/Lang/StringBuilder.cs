// Stand-in for java.lang.StringBuilder (the members the app calls).
namespace Java.Lang
{
    public sealed class StringBuilder : Object
    {
        readonly System.Text.StringBuilder text = new System.Text.StringBuilder();

        public StringBuilder Append(string s)
        {
            text.Append(s);
            return this;
        }

        public StringBuilder Delete(int start, int end)
        {
            end = System.Math.Min(end, text.Length);
            // Bad start values throw ArgumentOutOfRangeException here, not
            // StringIndexOutOfBoundsException as in Java.
            text.Remove(start, end - start);
            return this;
        }

        public int Length()
        {
            return text.Length;
        }

        public override string ToString()
        {
            return text.ToString();
        }
    }
}
