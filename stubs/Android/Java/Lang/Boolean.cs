// Stand-in for java.lang.Boolean: a boxed bool.
namespace Java.Lang
{
    public sealed class Boolean : Object
    {
        readonly bool value;

        public Boolean(bool value)
        {
            this.value = value;
        }

        internal override object BoxedValue
        {
            get { return value; }
        }

        public override string ToString()
        {
            return System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).ToLowerInvariant();
        }

        public override bool Equals(object obj)
        {
            return obj is Boolean other && other.value.Equals(value);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
