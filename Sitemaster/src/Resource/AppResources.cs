/*
 * String constants only, with no behaviour or state. Because they are const, C# compiles their
 * values into every caller, so changing a value means rebuilding the code that uses it.
 */
namespace Sitemaster.Resource
{
    /// <summary>
    /// Tab labels of the inspection record screens, used as the tab key of validation errors,
    /// and the folder name prefixes of the media library.
    /// </summary>
    public static class AppResources
    {
        public const string Additional_Comments = "Additional Comments";
        public const string Additional_Operation_Carried_Out = "Additional Operation Carried Out";
        public const string Ambient = "Ambient";
        public const string Assessment = "Assessment";
        public const string Batches = "Batches";
        public const string Brief = "Brief";
        public const string CoatingSystem = "Coating System";
        public const string Defect_Detail = "Defect Detail";
        public const string Defects = "Defects";
        public const string Fouling = "Fouling";
        public const string Immersion = "Immersion";
        /// <summary>
        /// Contains a slash, which a file or blob path reads as a separator if this text is put
        /// into one.
        /// </summary>
        public const string Measurements_Tests = "Measurements/Tests";
        public const string Method = "Method";
        public const string Notes = "Notes";
        public const string Product = "Product";
        public const string Rework = "Rework";
        public const string ReworkME = "Rework Method and Extent";
        public const string ReworkSystem = "Rework System";
        /// <summary>
        /// Same text as Method, so as tab keys or folder prefixes the two cannot be told apart.
        /// </summary>
        public const string SSMethod = "Method";
        public const string Timing = "Timing";
        /// <summary>
        /// Both prefixes end with a space, so "(Deleted) " + "Hull" gives "(Deleted) Hull" with one
        /// space between.
        /// </summary>
        public const string StrCancelled = "(Cancelled) ";
        public const string StrDeleted = "(Deleted) ";
    }
}
