using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    /// <summary>
    /// The batches of one colour and component of a product in the batch summary report.
    /// </summary>
    public class BSRItemGroup
    {
        public string ColorHeader { get; set; }
        public string ComponentHeader { get; set; }
        public List<BSRTableItem> Items { get; set; } = new List<BSRTableItem>();
    }
}
