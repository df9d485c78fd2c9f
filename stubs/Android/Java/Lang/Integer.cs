// Stand-in for java.lang.Integer: a boxed int.
namespace Java.Lang
{
    public sealed class Integer : Object
    {
        readonly int value;

        public Integer(int value)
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
            return obj is Integer other && other.value.Equals(value);
        }

        public override int GetHashCode()
        {
            return value.GetHashCode();
        }
    }
}
