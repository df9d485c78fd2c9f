/*
 * Plain data holder for one additional coat linked to an inspection record and a master product,
 * with a soft-delete flag and audit fields.
 */
using System;
using Sitemaster.Utility;

namespace Sitemaster.Models.BusinessModel
{
    public class BELRANIXAdditionalCoatsBO
    {

        public Int64 Id { get; set; }
        public Int64 InspectionRecordsID { get; set; }
        public Int64 MasterProductId { get; set; }
        public String ProductOtherColor { get; set; }
        public Boolean IsDeleted { get; set; }
        /******* THIS COLUMNS ARE TO BE IGNORED FROM COMPARE ***********/
        [IgnoreCompare]
        public Int64 CreatedBy { get; set; }
        [IgnoreCompare]
        public DateTime CreatedDate { get; set; }
        [IgnoreCompare]
        public Int64? UpdatedBy { get; set; }
        [IgnoreCompare]
        public DateTime? UpdatedDate { get; set; }

    }
}
