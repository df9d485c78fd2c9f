namespace Sitemaster.Constants
{
    /// <summary>
    /// Kinds of media library entries, stored by name in SM_ML_MediaLibrary.MediaType.
    /// </summary>
    public enum MediaType
    {
        Documents
    }
}
