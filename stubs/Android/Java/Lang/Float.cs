// Stand-in for java.lang.Float: a boxed float.
namespace Java.Lang
{
    public sealed class Float : Object
    {
        readonly float value;

        public Float(float value)
        {
            this.value = value;
        }

        internal override object BoxedValue
        {
            get { return value; }
        }

        public static float ParseFloat(string s)
        {
            return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            return obj is Float other && other.value.Equals(value);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
