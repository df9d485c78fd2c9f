/*
 * A property bag for one note on a surface preparation step, linked by SurfaceStepId, with its
 * recommendation text, a cascading id and string data, two bool flags, a numeric Notes value and
 * audit fields.
 */
using System;

namespace Sitemaster.Models.BusinessModel
{
    public class SSSurfacePrepStepsNotesBO
    {
        public long Id { get; set; }
        public long SurfaceStepId { get; set; }
        /// <summary>
        /// The free text is held as a string here, where other classes in this namespace store free
        /// text as a long.
        /// </summary>
        public string NotesRecommendationFreetext { get; set; }
        /// <summary>
        /// A required long, with OtherSurfacePrepStepCascadingData holding the matching string.
        /// </summary>
        public long OtherSurfacePrepStepCascading { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public Nullable<System.DateTime> CreatedDate { get; set; }
        public Nullable<long> UpdatedBy { get; set; }
        public Nullable<System.DateTime> UpdatedDate { get; set; }
        /// <summary>
        /// ReqRec and FixedOptional are plain bools and default to false.
        /// </summary>
        public bool ReqRec { get; set; }
        public bool FixedOptional { get; set; }
        public long Notes { get; set; }
        public string OtherSurfacePrepStepCascadingData { get; set; }
    }
}
