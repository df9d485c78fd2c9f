/*
 * A property bag for one surface preparation step of a main coating system within a site spec,
 * with an optional IR surface prep link, a cascading value, a system position id and a list of
 * notes.
 */
using System;
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class SSSurfacePrepStepsBO
    {
        public long Id { get; set; }
        public long SiteSpecId { get; set; }
        /// <summary>
        /// IRSurfacePrepId is nullable while IRSysPosId is a plain long, so the IR link is optional
        /// but a position id reads as 0 when unset.
        /// </summary>
        public Nullable<long> IRSurfacePrepId { get; set; }
        public long MainCoatingSystemId { get; set; }
        public int MainSeqNo { get; set; }
        public Nullable<long> ExtentFreeText { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<long> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        public Nullable<long> FixedReqSurfacePrepStepCascading { get; set; }
        public long IRSysPosId { get; set; }
        /// <summary>
        /// Notes is not initialised, so it stays null until a caller assigns a list of
        /// SSSurfacePrepStepsNotesBO.
        /// </summary>
        public List<SSSurfacePrepStepsNotesBO> Notes { get; set; }

    }
}
