/*
 * Computes a decimal tank total for a project by loading matching system positions, progressed
 * inspection records and all task type codes, then deriving per-position flags and a TankCount
 * inside one loop. Each position first gets its FWC, non-spec CCS, site-spec and final-inspection
 * flags from the helper checks; those flags, its deleted or cancelled state and its sub-position
 * flag then choose how its TankCount is set. After the loop, taskSequence picks which positions
 * are summed. The flag steps must run before the count steps, because every count branch reads
 * them.
 */
using System;
using SQLite;
using Sitemaster.Utility;
using Sitemaster.Models.BusinessModel;
using System.Linq;
using System.Collections.Generic;
using Sitemaster.Models;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL:DBHelper
    {
        /// <summary>
        /// Returns the summed TankCount of the selected positions; any exception from the queries
        /// or helpers is caught and thrown again to the caller.
        /// </summary>
        public static decimal RetrieveNoOfTanks(int taskSequence, List<long?> positionList, List<long> latestSiteSpeclist, long projectId)
        {
            try
            {
                // Each of the three final branches assigns this, so the starting value of 1 is
                // never what gets returned.
                decimal TankCount = 1;
                // The Contains filters are applied against both lists, so a position must match a
                // listed Position and a listed SiteSpecId within the project.
                var sysPosList = _connection.Table<SM_SS_SystemPositions>().Where(a=>positionList.Contains(a.Position) && latestSiteSpeclist.Contains(a.SiteSpecId) && a.ProjectId == projectId).ToList();
                // Only progressed, undeleted records whose NonSpecCCSFlag is null or false are
                // kept; the later NonSpecCCSFlag == false filters therefore also drop the null
                // ones.
                var irecords = _connection.Table<SM_IR_InspectionRecords>().Where(a => a.ProjectId == projectId && a.WorkstepProgressed == true
                    && a.IsDeleted == false && (a.NonSpecCCSFlag == null || a.NonSpecCCSFlag == false)).ToList();
                // The whole task type table is loaded, so every join with it below runs in memory.
                var taskTypeCode = _connection.Table<SM_IR_TaskTypeCodes>().ToList();
                // Positions without a MainCoatingSystemId are dropped. SubPosFlag is true when any
                // of SubPosition1, SubPosition2 or SubPosition1Freetext is non-null, and a null
                // IsCancelled counts as not cancelled.
                var systemPosLocalList = sysPosList.Where(sp => sp.MainCoatingSystemId != null).Select(sp => new SystemPoistionCalList { Id = sp.Id, IrSysPOsId = sp.IrSysPosId, IsDeletedStatus = sp.IsDeleted, IsCancelledStatus = sp.IsCancelled ?? false, SubPosFlag = sp.SubPosition1 != null || sp.SubPosition2 != null || sp.SubPosition1Freetext != null ? true : false }).ToList();
                for (int index = 0; index < systemPosLocalList.Count; index++)
                {
                    int CSSCount = 0;
                    systemPosLocalList[index].IsFwcFlag = isFWCExists(systemPosLocalList[index].IrSysPOsId);


                    // isFWCIRExists is tried only when isFWCExists returned false and the position
                    // is deleted or cancelled.
                    if (!systemPosLocalList[index].IsFwcFlag)
                    {
                        if (systemPosLocalList[index].IsDeletedStatus || systemPosLocalList[index].IsCancelledStatus)
                        {
                            systemPosLocalList[index].IsFwcFlag = isFWCIRExists(systemPosLocalList[index].IrSysPOsId, projectId);
                        }
                    }

                   systemPosLocalList[index].IsNonSpecCCSFlag = isNonSpecCCSExists(systemPosLocalList[index].IrSysPOsId, projectId);
                    var isSiteSpec = isSiteSpecIssued(systemPosLocalList[index].IrSysPOsId);
                    var isPrevSiteSpec = isPrevSiteSpecIssued(systemPosLocalList[index].IrSysPOsId);
                    var isSurfPreiss = isSurfacePrepExists(systemPosLocalList[index].IrSysPOsId, projectId);
                    // Any one of the three checks is enough to mark the site spec as issued.
                    if (isSiteSpec || isSurfPreiss || isPrevSiteSpec)
                    {
                        systemPosLocalList[index].IsSiteSpecIssued = true;
                    }
                    else
                    {
                        systemPosLocalList[index].IsSiteSpecIssued = false;
                    }
                    // Coats are fetched only for issued positions, which also add 1 through
                    // CSSCount; unissued positions get 0 coats.
                    if (systemPosLocalList[index].IsSiteSpecIssued)
                    {
                        systemPosLocalList[index].noOfCoats =  getNoOfCoats(systemPosLocalList[index].Id);
                        CSSCount = 1;
                    }
                    else
                    {
                        systemPosLocalList[index].noOfCoats = 0;
                    }

                    // Since unissued positions have 0 coats, the final-inspection flag can only be
                    // set on issued positions that have at least one coat.
                    if (systemPosLocalList[index].noOfCoats > 0)
                    {
                        systemPosLocalList[index].IsFinalInspFlag = true;
                    }
                    else
                    {
                        systemPosLocalList[index].IsFinalInspFlag = false;
                    }

                    if (!systemPosLocalList[index].IsDeletedStatus && !systemPosLocalList[index].IsCancelledStatus)
                    {
                        // For example, an issued position with 2 coats gives 3 + 1 + 2 * 2 = 8,
                        // and an unissued one gives 3.
                        systemPosLocalList[index].TotalCount = 3 + CSSCount + (systemPosLocalList[index].noOfCoats * 2);
                    }
                    else
                    {
                        

                        // For deleted or cancelled positions, TotalCount becomes the highest
                        // TaskSequence among the task types of this position's records, or 0 when
                        // none of its records match a task type.
                        var maxTaskSeq = irecords.Where(ir => ir.IRSysPosId == systemPosLocalList[index].IrSysPOsId).Join(taskTypeCode, ir => ir.TaskTypeCode, tasktype => tasktype.ReferenceCodeId, (ir, tasktype) => tasktype).ToList();
                        if (maxTaskSeq != null && maxTaskSeq.Count > 0)
                        {
                            systemPosLocalList[index].TotalCount = maxTaskSeq.Max(c => (decimal)c.TaskSequence);
                        }
                        else
                        {
                            systemPosLocalList[index].TotalCount = 0;
                        }
                    }
                    // Active positions with a sub-position get 1, except when taskSequence is 2 or
                    // 3 and the non-spec CCS flag is set. In that case the next two branches give
                    // 1 or 0, depending on whether a record with NonSpecCCSFlag false joins a task
                    // type whose TaskSequence is 7.
                    if (!systemPosLocalList[index].IsDeletedStatus && !systemPosLocalList[index].IsCancelledStatus && systemPosLocalList[index].SubPosFlag && (!(taskSequence == 2 || taskSequence == 3) || !systemPosLocalList[index].IsNonSpecCCSFlag))
                    {
                        systemPosLocalList[index].TankCount = Convert.ToDecimal(1);
                    }
                    else if (!systemPosLocalList[index].IsDeletedStatus && !systemPosLocalList[index].IsCancelledStatus && systemPosLocalList[index].SubPosFlag && ((taskSequence == 2 || taskSequence == 3) && systemPosLocalList[index].IsNonSpecCCSFlag) && (irecords.Where(ir => ir.IRSysPosId == systemPosLocalList[index].IrSysPOsId && ir.NonSpecCCSFlag == false).Join(taskTypeCode.Where(c => c.TaskSequence == 7), ir=>ir.TaskTypeCode,tasktype=>tasktype.ReferenceCodeId, (ir,tasktype)=>ir).ToList().Count() > 0))
                    {
                        systemPosLocalList[index].TankCount = Convert.ToDecimal(1);
                    }
                    else if (!systemPosLocalList[index].IsDeletedStatus && !systemPosLocalList[index].IsCancelledStatus && systemPosLocalList[index].SubPosFlag && ((taskSequence == 2 || taskSequence == 3) && systemPosLocalList[index].IsNonSpecCCSFlag) && (!(irecords.Where(ir => ir.IRSysPosId == systemPosLocalList[index].IrSysPOsId && ir.NonSpecCCSFlag == false).Join(taskTypeCode.Where(c => c.TaskSequence == 7), ir=>ir.TaskTypeCode,tasktype=>tasktype.ReferenceCodeId, (ir,tasktype)=>ir).ToList().Count() > 0)))
                    {
                        systemPosLocalList[index].TankCount = Convert.ToDecimal(0);                        
                    }
                    else if ((systemPosLocalList[index].IsDeletedStatus || systemPosLocalList[index].IsCancelledStatus) && systemPosLocalList[index].SubPosFlag && isHLVExists(systemPosLocalList[index].IrSysPOsId, projectId))
                    {
                        systemPosLocalList[index].TankCount = Convert.ToDecimal(1);
                    }
                    else if ((systemPosLocalList[index].IsDeletedStatus || systemPosLocalList[index].IsCancelledStatus) && systemPosLocalList[index].SubPosFlag && !isHLVExists(systemPosLocalList[index].IrSysPOsId, projectId))
                    {
                        systemPosLocalList[index].TankCount = Convert.ToDecimal(0);
                    }
                    else if (!systemPosLocalList[index].IsDeletedStatus && !systemPosLocalList[index].IsCancelledStatus && !systemPosLocalList[index].SubPosFlag && (!(taskSequence == 2 || taskSequence == 3) || !systemPosLocalList[index].IsNonSpecCCSFlag))
                    {
                        systemPosLocalList[index].TankCount = Convert.ToDecimal(1);
                    }
                    if (!systemPosLocalList[index].IsDeletedStatus && !systemPosLocalList[index].IsCancelledStatus && !systemPosLocalList[index].SubPosFlag && ((taskSequence == 2 || taskSequence == 3) && systemPosLocalList[index].IsNonSpecCCSFlag))
                    {
                        var tankllvList = _connection.Table<SM_TankData_LLV>().Where(a => a.irsysposid == systemPosLocalList[index].IrSysPOsId).ToList();
                        // Records are matched to tank LLV rows on (SSISystemPositionId,
                        // IRLLVImageId) against (irsysposid, LLVImageId), with nulls taken as 0,
                        // and records without a task type drop out of the inner join. Grouping by
                        // (LLVImageId, ZoneArea) counts each image and area pair once before
                        // ZoneArea is summed. For example, rows (5, 40), (5, 40) and (6, 60) give
                        // 40 + 60 = 100.
                        systemPosLocalList[index].TankCount = irecords.Where(ir => ir.IRSysPosId == systemPosLocalList[index].IrSysPOsId).Join(tankllvList, ir => new { x1 = ir.SSISystemPositionId ?? 0, x2 = ir.IRLLVImageId ?? 0 }, tankllv => new { x1 = tankllv.irsysposid ?? 0, x2 = tankllv.LLVImageId }, (ir, tankllv) => new { ir, tankllv })
                       .Join(taskTypeCode, a => a.ir.TaskTypeCode, tasktYpe => tasktYpe.ReferenceCodeId, (a, tasktYpe) => a.tankllv)
                       .ToList().GroupBy(c => new { c.LLVImageId, c.ZoneArea }).Sum(a => a.Key.ZoneArea);
                        // Only a positive sum is divided, so 100 becomes 1 and 0 stays 0.
                        if(systemPosLocalList[index].TankCount > 0)
                        {
                            systemPosLocalList[index].TankCount = systemPosLocalList[index].TankCount / 100;
                        }
                    }

                    // Deleted or cancelled positions without a sub-position get no value from the
                    // branch chain above, so their TankCount comes from the same zone-area sum
                    // here.
                    if (systemPosLocalList[index].IsDeletedStatus || systemPosLocalList[index].IsCancelledStatus)
                    {
                        if (!systemPosLocalList[index].SubPosFlag)
                        {
                            var tankllv1 = _connection.Table<SM_TankData_LLV>().Where(a => a.irsysposid == systemPosLocalList[index].IrSysPOsId).ToList();
                        systemPosLocalList[index].TankCount = irecords.Where(ir => ir.IRSysPosId == systemPosLocalList[index].IrSysPOsId).Join(tankllv1, ir => new { x1 = ir.SSISystemPositionId ?? 0, x2 = ir.IRLLVImageId ?? 0 }, tankllv => new { x1 = tankllv.irsysposid ?? 0, x2 = tankllv.LLVImageId }, (ir, tankllv) => new { ir, tankllv })
                       .Join(taskTypeCode, a => a.ir.TaskTypeCode, tasktYpe => tasktYpe.ReferenceCodeId, (a, tasktYpe) => a.tankllv)
                       .ToList().GroupBy(c => new { c.LLVImageId, c.ZoneArea }).Sum(a => a.Key.ZoneArea);
                            if (systemPosLocalList[index].TankCount > 0)
                            {
                                systemPosLocalList[index].TankCount = systemPosLocalList[index].TankCount / 100;
                            }
                        }
                    }
                    
                }
                // With taskSequence 2, every FWC-flagged position is summed, deleted or cancelled
                // ones included. With 21, only final-inspection positions are summed. With any
                // other value, only active positions are summed.
                if (taskSequence == 2)
                {
                    TankCount = systemPosLocalList.Where(a => a.IsFwcFlag == true).Sum(c => c.TankCount);
                }
                else if (taskSequence == 21)
                {
                    TankCount = systemPosLocalList.Where(a => a.IsFinalInspFlag == true).Sum(c => c.TankCount);
                }
                else
                {
                    TankCount = systemPosLocalList.Where(a => !(a.IsDeletedStatus || a.IsCancelledStatus)).Sum(c => c.TankCount);
                }
                return TankCount;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            
        }
    }
}
