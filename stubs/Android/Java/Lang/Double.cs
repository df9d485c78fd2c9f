// Stand-in for java.lang.Double: a boxed double.
namespace Java.Lang
{
    public sealed class Double : Object
    {
        readonly double value;

        public Double(double value)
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
            return obj is Double other && other.value.Equals(value);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
