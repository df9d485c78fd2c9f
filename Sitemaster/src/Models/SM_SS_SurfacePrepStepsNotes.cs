/*
 * Stores a note on a surface preparation step, linked by SurfaceStepId to SM_SS_SurfacePrepSteps,
 * with a free-text recommendation and a cascading id. The caller supplies Id.
 */
using System;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Sitemaster.Models
{
    public class SM_SS_SurfacePrepStepsNotes
    {
        [PrimaryKey]
        public long Id { get; set; }
        [ForeignKey(typeof(SM_SS_SurfacePrepSteps))]
        public long SurfaceStepId { get; set; }
        public string NotesRecommendationFreetext { get; set; }
        /// <summary>
        /// Non-nullable, so a note with no choice stores 0.
        /// </summary>
        public long OtherSurfacePrepStepCascading { get; set; }
        public bool IsDeleted { get; set; }
        public long CreatedBy { get; set; }
        public DateTime? CreatedDate { get; set; }
        public long? UpdatedBy { get; set; }
        public DateTime? UpdatedDate { get; set; }
    }
}
