/*
 * Groups one system position with its per-step progress entries, the next inspection steps as
 * reference code rows, and flags for the progress box; WorkSteps holds one step's type, sequence,
 * name, percentage, colour and flags.
 */
using System.Collections.Generic;

namespace Sitemaster.Models.BusinessModel
{
    public class SystemWorkstepProgressBoxesBO
    {
        public SystemPositionsBO System { get; set; }
        public List<WorkSteps> WorkSteps { get; set; }
        /// <summary>
        /// ListComparer in this namespace treats two of these rows as equal when their
        /// ReferenceCodeId values match.
        /// </summary>
        public List<SM_SYS_ReferenceCodes> NextInspectionSteps { get; set; }
        /// <summary>
        /// Set apart from System.IrSysPosId, so the two values can differ unless the caller keeps
        /// them the same.
        /// </summary>
        public long IrSysPosId { get; set; }
        public bool AllowCreate { get; set; }
        /// <summary>
        /// The box-level flags are separate from the IsExclamation and IsRedDot on each WorkSteps
        /// entry; nothing here derives one from the other.
        /// </summary>
        public bool IsExclamation { get; set; }
        public bool IsRedDot { get; set; }
        public bool IsIssued { get; set; }
    }

    public class WorkSteps
    {
        public long TaskTypeCode { get; set; }
        public long TaskTypeSequence { get; set; }
        public string WorkstepName { get; set; }
        /// <summary>
        /// A plain decimal with no range check here, so any value, including one above 100 or below
        /// 0, can be stored.
        /// </summary>
        public decimal ProgressPercentage { get; set; }
        public string StepColor { get; set; }
        public bool IsExclamation { get; set; }
        public bool IsRedDot { get; set; }
        public bool IRCreated { get; set; }
    }
}
