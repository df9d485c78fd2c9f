// Stand-in for java.lang.Class: the class of an object (on the stand-in, its .NET type).
namespace Java.Lang
{
    public sealed class Class : Object
    {
        readonly System.Type type;

        internal Class(System.Type type)
        {
            this.type = type;
        }

        public string SimpleName
        {
            get { return type.Name; }
        }
    }
}
