/*
 * Holds per-project product batch data, with component count and colour, and a separate product,
 * colour and component number record.
 */
namespace Sitemaster.Models.BusinessModel
{
    public class BatchTable
    {
        public long ProjectId { get; set; }
        public long ProductId { get; set; }

        /// <summary>
        /// NoOfComponents is a string here, while CompNoBSR below is a long.
        /// </summary>
        public string NoOfComponents { get; set; }

        public string Colour { get; set; }
    }

    public class BSRData
    {
        public long ProductIdBSR { get; set; }
        public string ColourBSR { get; set; }
        public long CompNoBSR { get; set; }
    }
}
