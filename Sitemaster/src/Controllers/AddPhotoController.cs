namespace Sitemaster.Controllers
{
    /// <summary>
    /// The photo part of MediaLibraryController (GetAddPhotosDetails, SaveAddPhotosDetails) for
    /// screens that have no IUpdateScreen to hand.
    /// </summary>
    public partial class AddPhotoController : MediaLibraryController
    {
        public AddPhotoController() : base(null)
        {
        }
    }
}
