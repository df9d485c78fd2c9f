/*
 * Builds tank legend entries for one system position and answers two yes/no questions about FWC
 * work for it, all by querying tables through the static _connection. Each method runs its own
 * LINQ queries, loads the rows with ToList and combines them in memory. No state is shared between
 * calls and no call order is required. Every method catches any exception: the legend returns
 * null, while both checks return true, so callers see a failure as "exists".
 */
using Sitemaster.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {
        /// <summary>
        /// Returns one TankLegendBO for each pair of LLV row and image row that share an image id;
        /// every entry carries the same estimated area.
        /// </summary>
        public static List<TankLegendBO> CalculateTankLegend(long IRSysPosId)
        {
            try
            {
                // Get Estimated IRSys Pos Area
                decimal? estTotalArea_Data;
                {
                    #region "SELECT SM_SS_SystemPositions.SysPosEstArea From SM_SS_SystemPositions WHERE (irsysposid = {IRSysPosId} AND MainCoatingSystemId IS NOT NULL)"
                    // FirstOrDefault over a nullable column gives null when no position with this
                    // id has a main coating system, so EstTotalArea is then null in every entry.
                    estTotalArea_Data = (from a in _connection.Table<SM_SS_SystemPositions>()
                                         where ((a.IrSysPosId == IRSysPosId) && (a.MainCoatingSystemId != null))
                                         select a.SysPosEstArea).FirstOrDefault();
                    #endregion
                }

                // Get LLVImageIdList from database
                List<SM_TankData_LLV> tankLLv_Data;
                {
                    #region "SELECT LLVImageId FROM SM_TankData_LLV WHERE irsysposid = {IRSysPosId}"
                    tankLLv_Data = (from a in _connection.Table<SM_TankData_LLV>()
                                    where a.irsysposid == IRSysPosId
                                    select a).ToList();
                    #endregion
                }

                // If the position has no LLV rows this list is empty, the image query matches
                // nothing, and the method returns an empty list rather than null.
                List<long> llvImageIdList = tankLLv_Data.Select(a => a.LLVImageId).ToList();

                // Obtain TankData_LLV_Images
                List<SM_TankData_LLVImages> tankLLVImages_Data;
                {
                    #region "SELECT SM_TankData_LLVImages.Color, SM_TankData_LLVImages.DummyId, SM_TankData_LLVImages.IntlSpecSpecDesc,SM_TankData_LLVImages.IntlSpecReference, SM_TankData_LLVImages.llv_description,SM_TankData_LLVImages.LLV_NKLabels, SM_TankData_LLVImages.LLVImageId, SM_TankData_LLVImages.LLVName FROM SM_TankData_LLVImages where LLVImageId in @llvImageIdList group by LLVImageId
                    // The Join below is an inner join on LLVImageId. For example, LLV rows for
                    // images 5 and 7 with only image 5 present give one entry, and two image rows
                    // with id 5 would give two entries for that LLV row. UsedSystemQuantity comes
                    // from the LLV row and every other field from the image row.
                    tankLLVImages_Data = (from a in _connection.Table<SM_TankData_LLVImages>()
                                          where llvImageIdList.Contains(a.LLVImageId)
                                          select a).ToList();
                    #endregion
                }

                // Merge list
                return tankLLv_Data.Join(tankLLVImages_Data, tankLLVData => tankLLVData.LLVImageId, tankLLVImages => tankLLVImages.LLVImageId, (tankLLVData, tankLLVImages)
                    => new TankLegendBO
                    {
                        Color = tankLLVImages.Color,
                        DummyId = tankLLVImages.DummyId,
                        IntlSpecSpecDesc = tankLLVImages.IntlSpecSpecDesc,
                        IntlSpecReference = tankLLVImages.IntlSpecReference,
                        llv_description = tankLLVImages.llv_description,
                        UsedSystemQuantity = tankLLVData.QtyBarrels,
                        LLV_NKLabels = tankLLVImages.LLV_NKLabels,
                        LLVImageId = tankLLVImages.LLVImageId,
                        LLVName = tankLLVImages.llv_description,
                        EstTotalArea = estTotalArea_Data
                    }).ToList();
            }
            catch (Exception e)
            {
                // The exception is discarded; null is how a caller tells a failure apart from an
                // empty legend.
                return null;
            }

        }

        /// <summary>
        /// Returns true when the position's row under a latest site spec has an FWC note on one of
        /// its surface prep steps, or a progressed FWC inspection record exists for the position.
        /// </summary>
        public static bool isFWCExists(long IRSysPosId)
        {
            try
            {

                // All rows with this id are loaded so that the one belonging to a latest site spec
                // can be picked below.
                List<SM_SS_SystemPositions> systemPositions;
                {
                    systemPositions = (from systempos in _connection.Table<SM_SS_SystemPositions>()
                                       where systempos.IrSysPosId == IRSysPosId
                                       select systempos).ToList();
                }

                // The project id is taken from the first loaded row.
                List<long> latestSSId = HLVLLVDL.GetLatesttSiteSpecs(systemPositions.FirstOrDefault().ProjectId);

                long fwcTaskSequence;
                {
                    // This is the ReferenceCodeId of the non-deleted FWCSR code. FirstOrDefault
                    // gives 0 when that code is missing, and the inspection query then matches
                    // only records whose TaskTypeCode is 0.
                    fwcTaskSequence = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "FWCSR" && a.IsDeleted == false).Select(a => a.ReferenceCodeId).ToList().FirstOrDefault();
                }

                bool response = true;
                // When several rows belong to latest site specs, LastOrDefault picks the last one
                // in query order; null means none does, and the answer is false.
                SM_SS_SystemPositions model = systemPositions.Where(a => latestSSId.Contains(a.SiteSpecId)).LastOrDefault();
                if (model != null)
                {
                    List<long?> _surfacePrepStepsList;
                    {
                        // The cascading step ids of the model's non-deleted surface prep steps,
                        // which may include nulls, are the keys matched against the notes'
                        // CascadingSchemeId.
                        _surfacePrepStepsList = _connection.Table<SM_SS_SurfacePrepSteps>().Where(a => a.MainCoatingSystemId == model.MainCoatingSystemId && a.IsDeleted == false).Select(sp => sp).ToList().Select(a => a.FixedReqSurfacePrepStepCascading).ToList();
                    }

                    List<SM_SYS_ReqRecNotes> notes;
                    {
                        notes = _connection.Table<SM_SYS_ReqRecNotes>().Where(a => a.IsFWC == true && _surfacePrepStepsList.Contains(a.CascadingSchemeId)).Select(recReq => recReq).ToList();
                    }

                    List<SM_IR_InspectionRecords> inspectionRecords;
                    {
                        // Only inspection records of the FWCSR task type that are not deleted and
                        // have progressed count here.
                        inspectionRecords = _connection.Table<SM_IR_InspectionRecords>().Where(a => a.SSISystemPositionId == IRSysPosId && a.IsDeleted == false && a.WorkstepProgressed == true && a.TaskTypeCode == fwcTaskSequence).Select(fwc => fwc).ToList();
                    }

                    // Either source is enough: one FWC note with no inspection records still gives
                    // true.
                    if (notes.Count > 0 || inspectionRecords.Count > 0)
                    {
                        response = true;
                    }
                    else
                    {
                        response = false;
                    }
                }
                else
                {
                    response = false;
                }

                return response;
            }
            catch (Exception e)
            {
                // Any failure, including a query error, is reported as FWC existing.
                return true;
            }
        }

        /// <summary>
        /// This counts any non-deleted, progressed inspection record for the position within the
        /// given project, whatever its task type.
        /// </summary>
        public static bool isFWCIRExists(long IRSysPosId, long projectId)
        {
            try
            {
                long fwcTaskSequence;
                {
                    fwcTaskSequence = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "FWCSR" && a.IsDeleted == false).Select(a => a.ReferenceCodeId).ToList().FirstOrDefault();
                }

                List<SM_IR_InspectionRecords> inspectionRecords;
                {
                    inspectionRecords = _connection.Table<SM_IR_InspectionRecords>().Where(a => a.SSISystemPositionId == IRSysPosId && a.IsDeleted == false && a.ProjectId == projectId && a.WorkstepProgressed == true).ToList();
                }

                if (inspectionRecords.Count() > 0)
                {
                    return true;
                }
                return false;
            }
            catch (Exception e)
            {
                // As in isFWCExists, an exception yields true.
                return true;
            }
        }
    }
}
