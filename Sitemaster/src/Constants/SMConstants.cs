namespace Sitemaster.Constants
{
    /// <summary>
    /// Reference codes of the contractor actions of a surface preparation record.
    /// </summary>
    public static class SMConstants
    {
        public const string SCA07 = "SCA07";
        public const string SCA08 = "SCA08";
        public const string SCA09 = "SCA09";
        public const string SCA10 = "SCA10";
        public const string SCA11 = "SCA11";
        public const string SCA13 = "SCA13";
        public const string SCA14 = "SCA14";
    }
}
