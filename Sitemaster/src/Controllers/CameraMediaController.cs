/*
 * Keeps the given screen updater and resolves a media object's id from its name by delegating to
 * MediaDL.
 */
using Sitemaster.DataBase;
using Sitemaster.Interfaces;

namespace Sitemaster.Controllers
{
    public class CameraMediaController : BaseController
    {
        public CameraMediaController(IUpdateScreen updateScreen)
        {
            this.updateScreen = updateScreen;
        }

        public long GetMediaObjectId(string Name)
        {
           return MediaDL.GetMediaObjectId(Name);
        }
    }
}
