/*
 * Adds nothing to SM_IR_AC_Component and inherits its members unchanged.
 */
using Sitemaster.Models.DBModels;

namespace Sitemaster.Models.BusinessModel
{
    public class BELRANIXComponentBO : SM_IR_AC_Component
    {
    }
}
