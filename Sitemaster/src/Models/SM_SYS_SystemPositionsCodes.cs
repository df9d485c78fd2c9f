/*
 * Public row of per-code settings for system positions: an abbreviation and several optional
 * flags, tied to a reference code through ReferenceCodeId.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_SYS_SystemPositionsCodes
    {
        public Int64 Id { get; set; }
        /// <summary>
        /// ReferenceCodeId has no foreign-key attribute, so SQLiteNetExtensions does not follow it.
        /// </summary>
        public Int64 ReferenceCodeId { get; set; }        
        /// <summary>
        /// The Boolean? flags have three states, so readers must treat null apart from false.
        /// </summary>
        public Boolean? MainOrOther { get; set; }
        public string Abbreviation { get; set; }
        public Boolean? ConditionImmersed { get; set; }
        public Boolean? IsSailingApplicable { get; set; }
        public Boolean? IsMinImmersionTimeReq { get; set; }
        public Boolean? IsSubPosDisabled { get; set; }
        public Boolean? PropertyMapEnabled { get; set; }

        public Int64 CreatedBy { get; set; }
        public DateTime CreateDate { get; set; }
        public Int64? UpdatedBy { get; set; }
        public DateTime? UpdateDate { get; set; }        
        public Boolean IsDeleted { get; set; }
        public Boolean? AFPSurveyFlag { get; set; }        
    }
}
