// Stand-in for java.lang.String.
using System.Collections;
using System.Collections.Generic;

namespace Java.Lang
{
    public sealed class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value)
        {
            this.value = value ?? "";
        }

        internal override object BoxedValue
        {
            get { return value; }
        }

        public IEnumerator<char> GetEnumerator()
        {
            return value.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return value.GetEnumerator();
        }

        public override string ToString()
        {
            return value;
        }

        public override bool Equals(object obj)
        {
            return obj is String other && other.value == value;
        }

        public override int GetHashCode()
        {
            // This is .NET's string hash, not Java's String.hashCode value.
            return value.GetHashCode();
        }
    }
}
