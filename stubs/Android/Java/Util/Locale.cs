// Stand-in for java.util.Locale: a language, region and variant.
namespace Java.Util
{
    public sealed class Locale : Java.Lang.Object
    {
        public Locale(string language)
        {
            Language = language.ToLowerInvariant();
        }

        public string Language { get; }

        public override string ToString()
        {
            return Language;
        }
    }
}
