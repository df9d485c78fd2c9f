/*
 * Controller derived from BaseController that keeps the IUpdateScreen given to its constructor in
 * a read-only field.
 */
using Sitemaster.Interfaces;

namespace Sitemaster.Controllers
{
    public class FoulingController : BaseController
    {
        private readonly IUpdateScreen AFPUpdateScreen;
        
        public FoulingController(IUpdateScreen _AFPUpdateScreen)
        {
            AFPUpdateScreen = _AFPUpdateScreen;
        }

    }
}
