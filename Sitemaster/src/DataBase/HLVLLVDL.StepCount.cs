/*
 * Counts the inspection steps for one task sequence of a project from in-memory lists of system
 * positions, hull map images, inspection records and task type codes. Four queries build
 * per-position rows and add them to one working list. Each row is then flagged for AFP, FWC,
 * non-spec CCS, issued site spec and final inspection, and gets an inspection step count. Last,
 * the task sequence picks a filter, and the step counts of the rows that pass are summed. A few
 * flags come from queries on the SQLite connection and from helper checks defined elsewhere in the
 * class.
 */
using SQLite;
using SQLiteNetExtensions.Extensions;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {
        /// <summary>
        /// Returns 0 when no rows pass the filter chosen by taskSequence, including when the input
        /// lists are empty.
        /// </summary>
        public static int RetrieveNoOfSteps(long projectId, long taskSequence, bool withBoottop, List<SM_SS_SystemPositions> _systemPosTable, List<SM_IR_HullMapImages> _hullImages, List<SM_IR_InspectionRecords> _inspectionRecordList, List<SM_IR_TaskTypeCodes> _taskTypeCodeList)
        {
            try
            {
                int NoOfSteps = 0;
                // Holds the rows from all four queries. The same position Id can appear in more
                // than one row, and each row is counted in the final sum.
                List<SystemPoistionCalList> datalist = new List<SystemPoistionCalList>();
                // Keeps live positions with no sub-position, joined to each non-split hull image
                // of their positional group. There is no Distinct, so a position matched by three
                // images gives three rows.
                var positionList1 = (from sp in _systemPosTable
                                     join hullimg in _hullImages on (sp.Position) equals (hullimg.PoistionalGroupId) 
                                     where sp.IsDeleted != true && sp.IsCancelled != true && sp.SubPosition1 == null && sp.SubPosition2 == null && sp.SubPosition1Freetext == null && hullimg.SplitCase == false
                                     select new { sp.Id, sp.IrSysPosId, IsDeletedStatus = sp.IsDeleted, IsCancelledStatus = sp.IsCancelled ?? false }).ToList();


                // Groups the rows by position, so noOfSteps is the number of joined hull images.
                // In the example above that is 3.
                var groupedList1 = (from c in positionList1
                                    select new { c.Id, c.IrSysPosId, IsDeletedStatus = c.IsDeletedStatus, IsCancelledStatus = c.IsCancelledStatus }
                                   ).GroupBy(c => c).Select(a => new SystemPoistionCalList
                                   {
                                       Id = a.Key.Id,
                                       IrSysPOsId = a.Key.IrSysPosId,
                                       IsDeletedStatus = a.Key.IsDeletedStatus,
                                       IsCancelledStatus = a.Key.IsCancelledStatus,
                                       noOfSteps = a.Count(),
                                   }).ToList();
                datalist.AddRange(groupedList1);

                // Narrows the main positions to hull images that match withBoottop and have an
                // inspection record for this task sequence. HullMapId is in the Distinct, so
                // several records on one map count once.
                var positionList2 = (from sp in _systemPosTable
                                     join hullimg in _hullImages on (sp.Position) equals (hullimg.PoistionalGroupId)
                                     join ir in _inspectionRecordList on hullimg.SharedHullMapId equals ir.HullMapId
                                     join taskType in _taskTypeCodeList.Where(a => a.TaskSequence == taskSequence) on ir.TaskTypeCode equals taskType.ReferenceCodeId
                                     where (sp.IsDeleted != true && sp.IsCancelled != true && sp.SubPosition1 == null && sp.SubPosition2 == null && sp.SubPosition1Freetext == null && hullimg.WithBootTop == withBoottop && hullimg.SplitCase == false)
                                     select new { sp.Id, sp.IrSysPosId, ir.HullMapId, IsDeletedStatus = sp.IsDeleted, IsCancelledStatus = sp.IsCancelled ?? false }).Distinct().ToList();


                // After the Distinct, noOfSteps here is the number of different hull maps with a
                // matching inspection record for the position.
                var groupedList2 = (from c in positionList2
                                    select new { c.Id, c.IrSysPosId, IsDeletedStatus = c.IsDeletedStatus, IsCancelledStatus = c.IsCancelledStatus }
                                    ).GroupBy(c => c).Select(a => new SystemPoistionCalList
                                    {
                                        Id = a.Key.Id,
                                        IrSysPOsId = a.Key.IrSysPosId,
                                        IsDeletedStatus = a.Key.IsDeletedStatus,
                                        IsCancelledStatus = a.Key.IsCancelledStatus,
                                        noOfSteps = a.Count(),
                                    }).ToList();
                datalist.AddRange(groupedList2);

                // for Non-spec group position
                var nonSpecPositionList = (from sp in _systemPosTable
                                           where (sp.IsDeleted != true && sp.IsCancelled != true && (sp.SubPosition1 != null || sp.SubPosition2 != null || sp.SubPosition1Freetext != null))
                                           select sp).ToList();


                // Non-spec positions have at least one sub-position set. noOfSteps counts the
                // table rows that share the Id, IrSysPosId and status key.
                var nonSpecGroupedList = nonSpecPositionList.GroupBy(c => new { c.Id, c.IrSysPosId, IsDeletedStatus = c.IsDeleted, IsCancelledStatus = c.IsCancelled }).Select(a => new SystemPoistionCalList
                {
                    Id = a.Key.Id,
                    IrSysPOsId = a.Key.IrSysPosId,
                    IsDeletedStatus = a.Key.IsDeletedStatus,
                    IsCancelledStatus = a.Key.IsCancelledStatus ?? false,
                    noOfSteps = a.Count(),
                }).ToList();
                datalist.AddRange(nonSpecGroupedList);

                // Non-spec positions with an inspection record for this task sequence, linked
                // through the IrSysPosId. This adds another set of rows next to the non-spec rows
                // above.
                var positionList3 = (from sp in _systemPosTable
                                     join ir in _inspectionRecordList on sp.IrSysPosId equals ir.SSISystemPositionId
                                     join taskType in _taskTypeCodeList.Where(a => a.TaskSequence == taskSequence) on ir.TaskTypeCode equals taskType.ReferenceCodeId
                                     where (sp.IsDeleted != true && sp.IsCancelled != true && (sp.SubPosition1 != null || sp.SubPosition2 != null || sp.SubPosition1Freetext != null))
                                     select sp).Distinct().Select(c => new { c.Id, c.IrSysPosId, IsDeletedStatus = c.IsDeleted, IsCancelledStatus = c.IsCancelled }).ToList();


                var groupedList3 = positionList3.GroupBy(c => c).Select(a => new SystemPoistionCalList
                {
                    Id = a.Key.Id,
                    IrSysPOsId = a.Key.IrSysPosId,
                    IsDeletedStatus = a.Key.IsDeletedStatus,
                    IsCancelledStatus = a.Key.IsCancelledStatus ?? false,
                    noOfSteps = a.Count(),
                }).ToList();
                datalist.AddRange(groupedList3);
                // ends

                foreach (SystemPoistionCalList item in datalist)
                {
                    // AFP and FWC position check starts
                    SM_SS_SystemPositions sm_ss_pos = (_systemPosTable.Where(a => a.Id == item.Id).Select(sp => sp)).FirstOrDefault();
                    // The checks run in order, so SubPosition2 or free text wins over
                    // SubPosition1, and SubPosition1 wins over Position. If none of the four is
                    // set, IsAFPFlag keeps its existing value.
                    if (sm_ss_pos.SubPosition2 != null) //non spec afp justification position
                    {
                        item.IsAFPFlag = false;
                    }
                    else if (sm_ss_pos.SubPosition1Freetext != null) //non spec afp justification position
                    {
                        item.IsAFPFlag = false;
                    }
                    else if (sm_ss_pos.SubPosition1 != null)
                    {
                        // Reads the AFP survey flag of the SubPosition1 code. A missing code row
                        // or a null flag gives false.
                        item.IsAFPFlag = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(a => a.ReferenceCodeId == sm_ss_pos.SubPosition1).Select(sysPosCodes => sysPosCodes.AFPSurveyFlag ?? false).FirstOrDefault();
                    }
                    else if (sm_ss_pos.Position != null)
                    {
                        // Same lookup as above, but keyed by the main Position code.
                        item.IsAFPFlag = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(a => a.ReferenceCodeId == sm_ss_pos.Position).Select(sysPosCodes => sysPosCodes.AFPSurveyFlag ?? false).FirstOrDefault();
                    }
                    // The FWC and non-spec CCS flags come from helper checks on the IR system
                    // position id. The CCS check also takes the project.
                    item.IsFwcFlag = isFWCExists(item.IrSysPOsId);
                    item.IsNonSpecCCSFlag = isNonSpecCCSExists(item.IrSysPOsId, projectId);
                    bool issSpec = isSiteSpecIssued(item.IrSysPOsId);
                    bool isPrevSpec = isPrevSiteSpecIssued(item.IrSysPOsId);
                    bool issurfacePrep = isSurfacePrepExists(item.IrSysPOsId, projectId);
                    // Any one of issued spec, earlier issued spec or surface prep counts as an
                    // issued site spec.
                    if (issSpec || issurfacePrep || isPrevSpec)
                        item.IsSiteSpecIssued = true;
                    else
                        item.IsSiteSpecIssued = false;

                    // Adds one step for the coat log, but only when a site spec is issued.
                    int CoatLogFlag = 0;
                    if (item.IsSiteSpecIssued)
                    {
                        item.noOfCoats = getNoOfCoats(item.Id);
                        CoatLogFlag = 1;  //Only if Site Spec Issued. 
                    }
                    else
                    {
                        item.noOfCoats = 0;
                    }

                    // noOfCoats is above zero only when a site spec is issued, so a final
                    // inspection also needs an issued spec.
                    if (item.noOfCoats > 0)
                        item.IsFinalInspFlag = true;
                    else
                        item.IsFinalInspFlag = false;
                    // AFP and FWC position check ends
                    if (_systemPosTable.Where(a => a.Id == item.Id).FirstOrDefault().NonSpecAfpPosition == true)
                    {
                        //if Non spec afp then inspection no of steps is 1
                        item.InspectionSteps = 1;
                    }
                    else
                    {
                        // Worked example: with a spec issued and 2 coats, the result is 3 + 1 +
                        // 2*2 = 8. With no spec it is 3 + 0 + 0 = 3.
                        item.InspectionSteps = 3 + CoatLogFlag + item.noOfCoats * 2;
                    }

                    // for non spec - process code also present in Task type code
                if (item.IsNonSpecCCSFlag)
                    {
                        // For non-spec CCS positions in sequences 1 to 3, noOfSteps is replaced by
                        // a count over all inspection records that match any position in the list.
                        // The count is not limited to this item or this task sequence.
                        if (taskSequence == 1L ||
                            taskSequence == 2L ||
                            taskSequence == 3L)
                        {
                           var inspectionRecordtbl = (from ir in _inspectionRecordList
                                                      join sp in _systemPosTable on ir.SSISystemPositionId equals sp.IrSysPosId
                                                      select ir
                                                ).Distinct().Count();
                            item.noOfSteps = inspectionRecordtbl;
                        }
                    }
                }

                // Sequences 1, 2 and 21 each sum the rows marked by their own flag. Every other
                // sequence uses the inspection step threshold below.
                if (taskSequence == 1L)
                {
                    NoOfSteps = datalist.Where(c => c.IsAFPFlag == true).Sum(c => c.noOfSteps);
                }
                else if (taskSequence == 2L)
                {
                    NoOfSteps = datalist.Where(c => c.IsFwcFlag == true).Sum(c => c.noOfSteps);
                }
                else if (taskSequence == 21L)
                {
                    NoOfSteps = datalist.Where(c => c.IsFinalInspFlag == true).Sum(c => c.noOfSteps);
                }
                else
                {
                    // Keeps rows that have at least taskSequence inspection steps. For sequence 5,
                    // a row with 3 steps drops out and a row with 8 steps counts.
                    NoOfSteps = datalist.Where(c => taskSequence <= c.InspectionSteps).Sum(c => c.noOfSteps);
                }
                return NoOfSteps;
            }
            catch (Exception ee)
            {
                // Exceptions from the queries and helper checks are passed on to the caller, so no
                // partial count is returned.
                throw ee;
            }
        }
    }
}
