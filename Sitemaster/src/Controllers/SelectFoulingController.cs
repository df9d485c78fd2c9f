/*
 * Controller derived from BaseController that keeps the IUpdateScreen given to its constructor in
 * a read-only field.
 */
using Sitemaster.Interfaces;

namespace Sitemaster.Controllers
{
    public class SelectFoulingController : BaseController
    {
        private readonly IUpdateScreen AFPUpdateScreen;
        public SelectFoulingController(IUpdateScreen _AFPUpdateScreen)
        {
            AFPUpdateScreen = _AFPUpdateScreen;
        }
    }
}
