// Stand-in for java.lang.Long: a boxed long.
namespace Java.Lang
{
    public sealed class Long : Object
    {
        readonly long value;

        public Long(long value)
        {
            this.value = value;
        }

        internal override object BoxedValue
        {
            get { return value; }
        }

        public override string ToString()
        {
            return System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        public override bool Equals(object obj)
        {
            return obj is Long other && other.value.Equals(value);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
