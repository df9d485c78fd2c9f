using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// The site spec request body: the project and the site specs issued on the device.
    /// </summary>
    public class IntermediateList
    {
        public long ProjectId { get; set; }

        public List<SiteSpecIssuedBO> SiteSpecIssuedBO { get; set; }
    }
}
