/*
 * PDPDataBO carries one PDP record with its raw byte content and a list of position detail rows,
 * each of which also holds a PDPMasterId.
 */
using System;
using System.Collections.Generic;
namespace Sitemaster.Models.BusinessModel
{
    public class PDPDataBO
    {
        public Nullable<Int64> PDPMasterId { get; set; }
        public Nullable<Int64> ProjectId { get; set; }
        public String DockId { get; set; }
        public String PDPNumber { get; set; }
        /// <summary>
        /// IsComplete is a nullable Int64, not a bool.
        /// </summary>
        public Nullable<Int64> IsComplete { get; set; }
        public byte[] ByteContent { get; set; }
        /// <summary>
        /// Null until assigned, so a fresh instance has no list to iterate.
        /// </summary>
        public List<PDPPositionDetailsBO> PositionDetails { get; set; }
    }

    public class PDPPositionDetailsBO
    {
        public Nullable<Int64> PDPPositionDetailsId { get; set; }
        public Nullable<Int64> PDPMasterId { get; set; }
        public Nullable<Int64> MainSysytemCoatsId { get; set; }
        public String PositionName { get; set; }
        public String Dimension { get; set; }
        public Nullable<Int64> CoatId { get; set; }
        public String CoatType { get; set; }
        public String ProductName { get; set; }
    }
}
