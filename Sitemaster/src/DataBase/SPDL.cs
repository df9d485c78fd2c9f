using AutoMapper;
using Newtonsoft.Json;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Site spec data of a position for its surface preparation record: the specified steps and
    /// the quality tests.
    /// </summary>
    public class SPDL : DBHelper
    {
        /// <summary>
        /// The surface preparation steps of the position's coating system (the FWC step when
        /// isFWC), in step order. With a record id, each step also carries what that record
        /// stored for it.
        /// </summary>
        public List<StepExtentBO> GetSiteSpecDataForSurfacePrep(long projectId, long IRSysPosId, long inspectionRecordId, bool isFWC)
        {
            var position = GetPosition(projectId, IRSysPosId);
            if (position == null)
                return new List<StepExtentBO>();

            var steps = _connection.Table<SM_SS_SurfacePrepSteps>().Where(x => x.SiteSpecId == position.SiteSpecId && x.MainCoatingSystemId == position.MainCoatingSystemId && x.IsDeleted == false && x.IsFWC == isFWC)
                .OrderBy(x => x.MainSeqNo).ToList();
            var stored = _connection.Table<SM_IR_Steps>().Where(x => x.InspectionRecordId == inspectionRecordId && x.IsDeleted == false).ToList();

            List<StepExtentBO> stepExtents = new List<StepExtentBO>();
            foreach (var step in steps)
            {
                var extent = step.ExtentFreeText == null ? null : _connection.Table<SM_SYS_FreeTextCntrl>().Where(x => x.ReferenceCodeId == step.ExtentFreeText).FirstOrDefault();
                var notes = _connection.Table<SM_SS_SurfacePrepStepsNotes>().Where(x => x.SurfaceStepId == step.Id && x.IsDeleted == false).ToList();
                var storedStep = stored.FirstOrDefault(x => x.SurfacePrepStepId == step.Id);
                // A step not yet recorded has no standard picked: reference code 0, the list's
                // "Select" entry; a recorded step keeps the code it was saved with.
                StepExtentBO stepExtent = storedStep == null ? new StepExtentBO { ReferenceCode = 0 } : Mapper.Map<SM_IR_Steps, StepExtentBO>(storedStep);
                stepExtent.SurfacePrepStepId = step.Id;
                stepExtent.SysPosId = IRSysPosId;
                stepExtent.InspectionRecordId = inspectionRecordId;
                stepExtent.MainSeqNo = step.MainSeqNo;
                stepExtent.Method = step.IRSurfacePrepId == null ? null : GetDBHelper().GetReferenceCodesId(step.IRSurfacePrepId)?.Value;
                stepExtent.Extent = extent == null ? null : extent.Value;
                stepExtent.SpecifiedExtent = stepExtent.Extent;
                stepExtent.Notes = string.Join("; ", notes.Select(x => x.NotesRecommendationFreetext).Where(x => !string.IsNullOrEmpty(x)));
                stepExtent.RefStdValues = GetSchemeReferenceCodes(step.FixedReqSurfacePrepStepCascading);
                stepExtents.Add(stepExtent);
            }
            return stepExtents;
        }

        /// <summary>
        /// The quality tests the site spec sets for the position's coating system.
        /// </summary>
        public List<SSQualityVerificationBO> GetTestRequirement(long projectId, long IRSysPosId, long siteSpecId)
        {
            var position = GetPosition(projectId, IRSysPosId);
            if (position == null)
                return new List<SSQualityVerificationBO>();
            var tests = _connection.Table<SM_SS_QualityVerification>().Where(x => x.SiteSpecId == siteSpecId && x.MainCoatingSystemId == position.MainCoatingSystemId && x.Isdeleted == false)
                .OrderBy(x => x.MainSeqNo).ToList();
            return Mapper.Map<List<SSQualityVerificationBO>>(tests);
        }

        public bool IsQualityVerificationExists(long projectId, long IRSysPosId, long siteSpecId)
        {
            return GetTestRequirement(projectId, IRSysPosId, siteSpecId).Count > 0;
        }

        /// <summary>
        /// The live main-system row of the position, newest first.
        /// </summary>
        private static SM_SS_SystemPositions GetPosition(long projectId, long IRSysPosId)
        {
            return _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId && x.IrSysPosId == IRSysPosId && x.MainCoatingSystemId != null).ToList()
                .OrderBy(x => x.IsDeleted).ThenByDescending(x => x.Id).FirstOrDefault();
        }

        /// <summary>
        /// The reference codes picked in a step's scheme (SchemeData holds the picked code of
        /// each column), after a "Select" entry with code 0 at the spinner's first position.
        /// </summary>
        private static List<RefStdBO> GetSchemeReferenceCodes(long? schemeId)
        {
            var scheme = _connection.Table<SM_SYS_SDMScheme>().Where(x => x.SchemeId == schemeId && x.IsDeleted != true).FirstOrDefault();
            if (scheme == null || string.IsNullOrEmpty(scheme.SchemeData))
                return new List<RefStdBO>();
            var pickedIds = JsonConvert.DeserializeObject<List<SchemeColumn>>(scheme.SchemeData).Select(x => x.columnSelectedIds).ToList();
            var codes = _connection.Table<SM_SYS_ReferenceCodes>().Where(x => pickedIds.Contains(x.ReferenceCodeId) && x.IsDeleted == false).ToList()
                .OrderBy(x => x.ReferenceSortOrder)
                .Select(x => new RefStdBO { ReferenceCodeID = x.ReferenceCodeId, ReferenceCode = x.ReferenceCode, RefValue = x.Value }).ToList();
            codes.Insert(0, new RefStdBO { RefValue = "Select" });
            return codes;
        }

        private class SchemeColumn
        {
            public long columnId { get; set; }
            public long columnSelectedIds { get; set; }
        }
    }
}
