// Stand-in for Mono.Android's Java.Lang.Object: the conversions between .NET values and Java objects
// (an int put in a Tag comes back through (int)tag, as with java.lang.Integer), and its class.
namespace Java.Lang
{
    public partial class Object
    {
        /// <summary>The Java class of the object (its .NET type on the stand-in).</summary>
        public Class Class
        {
            get { return new Class(GetType()); }
        }

        /// <summary>The .NET value a boxed Java value (Integer, String ...) carries; null for other objects.</summary>
        internal virtual object BoxedValue
        {
            get { return null; }
        }

        public static implicit operator Object(int value)
        {
            return new Integer(value);
        }

        public static implicit operator Object(long value)
        {
            return new Long(value);
        }

        public static implicit operator Object(string value)
        {
            return value == null ? null : new String(value);
        }

        public static explicit operator int(Object value)
        {
            return System.Convert.ToInt32(Unbox(value));
        }

        public static explicit operator long(Object value)
        {
            return System.Convert.ToInt64(Unbox(value));
        }

        public static explicit operator string(Object value)
        {
            return value?.ToString();
        }

        static object Unbox(Object value)
        {
            if (value == null)
            {
                throw new System.NullReferenceException();
            }
            return value.BoxedValue ?? throw new System.InvalidCastException("Unable to convert instance of type '" + value.GetType() + "'.");
        }
    }
}
