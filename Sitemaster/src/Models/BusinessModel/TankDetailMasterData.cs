/*
 * Holds tank layout data. It has one row per position, with serial and row numbers and flags for
 * deleted, other-position and minor-system. It also has a tank's APT and FPT flags with their
 * position ids.
 */
using Sitemaster.Models.DBModels;

namespace Sitemaster.Models.BusinessModel
{
    public class PositionsLLVBO
    {
        public int SlNo { get; set; }

        public int RowNo { get; set; }

        public long SystemPosId { get; set; }

        /// <summary>
        /// Nullable, unlike SystemPosId, so a row may have no position.
        /// </summary>
        public long? PositionId { get; set; }

        public string PositionName { get; set; }

        public long SiteSpecId { get; set; }

        public long TankId { get; set; }
        public bool IsDeletedCancelled { get; set; }
        public bool IsOtherPosFlag { get; set; }
        public bool IsMinorSysFlag { get; set; }
    }

    public class TankPositionBO
    {
        public string TankName { get; set; }
        public bool IsAPT { get; set; }
        public bool IsFPT { get; set; }
        public long APTPositionId { get; set; }
        public long FPTPositionId { get; set; }
    }
}
