/*
 * Works out which inspection task steps to show as progress for one positional group of a project.
 * It loads the group's system positions from the project's latest site specs and drops one deleted
 * copy where two top-level positions share either of two reference codes. Each remaining position
 * gets a step count built from AFP, FWC and coat steps. The largest count then picks task types
 * from SM_IR_TaskTypeCodes by TaskSequence, with sequence 2 kept only if some position has FWC and
 * sequence 21 appended when any position has coats.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using SQLite;
using SQLiteNetExtensions.Extensions;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;


namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {

        #region BELRANIX Progress Details Generation
        /// <summary>
        /// positionlist must not be null, since its Count() is read; an empty list means every
        /// position in the group is used, otherwise only positions whose Position is in the list.
        /// </summary>
        public static async Task<List<BELRANIXProgressBO>> GetBELRANIXProgressDetails(long projectId, long posGroupId, List<long?> positionlist)
        {
            try
            {
                var latestSiteSpecList = HLVLLVDL.GetLatesttSiteSpecs(projectId);
                // A position with a main coating system passes even when deleted; only non-spec
                // AFP positions must be undeleted here. Deleted and cancelled positions are zeroed
                // later instead.
                var sysPositions = _connection.Table<SM_SS_SystemPositions>().Where(a =>
                                                  a.ProjectId == projectId &&
                                                  latestSiteSpecList.Contains(a.SiteSpecId) &&
                                                  (a.MainCoatingSystemId != null || (a.NonSpecAfpPosition == true && a.IsDeleted == false)) &&
                                                  a.PositionalGroup == posGroupId

                                          ).ToList();

                // Takes the id of the first undeleted reference row for each code; these ids are
                // matched against Position below.
                long posFlatBottom = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "SPFBM" && a.IsDeleted == false).ToList().Select(a => a.ReferenceCodeId).FirstOrDefault();
                long posSideBottom = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "SPSDM" && a.IsDeleted == false).ToList().Select(a => a.ReferenceCodeId).FirstOrDefault();

                //If more than one bottom or side position is available, exclude the deleted one
                var excludedList = new List<long>();
                // Only top-level positions count here: all sub-position fields, free text
                // included, must be null.
                var posBottom = sysPositions.Where(a => a.Position == posFlatBottom && a.SubPosition1 == null && a.SubPosition2 == null && a.SubPosition1Freetext == null).ToList();
                var posSide = sysPositions.Where(a => a.Position == posSideBottom && a.SubPosition1 == null && a.SubPosition2 == null && a.SubPosition1Freetext == null).ToList();
                if (posBottom != null && posBottom.Count() > 1)
                {
                    // Only the first deleted match is excluded, so with two deleted duplicates one
                    // stays in the list.
                    var deletedPosBottomId = posBottom.Where(a => a.IsDeleted == true).Select(a => a.Id).FirstOrDefault();
                    excludedList.Add(deletedPosBottomId);
                }

                if (posSide != null && posSide.Count() > 1)
                {
                    var deletedPosSideid = posSide.Where(a => a.IsDeleted == true).Select(a => a.Id).FirstOrDefault();
                    excludedList.Add(deletedPosSideid);
                }

                //To Excluded the position with remove or posBottom posSide
                var exclued = sysPositions.Where(a => !excludedList.Contains(a.Id)).ToList();

                List<SystemPoistionCalList> systemPositionList = new List<SystemPoistionCalList>();
                if (positionlist.Count() == 0)
                {
                    systemPositionList = exclued.Select(sp => new SystemPoistionCalList
                    {
                        Id = sp.Id,
                        IrSysPOsId = sp.IrSysPosId,
                        IsDeletedStatus = sp.IsDeleted,
                        IsCancelledStatus = sp.IsCancelled ?? false,
                        nonSpecAFPPosition = sp.NonSpecAfpPosition ?? false
                    }).ToList();
                }
                else
                {
                    systemPositionList = exclued.Where(a => positionlist.Contains(a.Position))
                                           .Select(sp => new SystemPoistionCalList
                                           {
                                               Id = sp.Id,
                                               IrSysPOsId = sp.IrSysPosId,
                                               IsDeletedStatus = sp.IsDeleted,
                                               IsCancelledStatus = sp.IsCancelled ?? false,
                                               nonSpecAFPPosition = sp.NonSpecAfpPosition ?? false
                                           }).ToList();
                }
                foreach (var item in systemPositionList)
                {
                    // Example: an undeleted specced position with an issued site spec and 3 coats
                    // gives 3 + 1 + 3*2 = 10 steps; a non-spec AFP position gives 1; a deleted or
                    // cancelled one gives 0.
                    int afpSteps = 0, fwcSteps = 0, totalSteps = 0;

                    if (item.IsDeletedStatus || item.IsCancelledStatus)
                    {
                        afpSteps = 0;
                    }
                    else if (item.nonSpecAFPPosition)
                    {
                        afpSteps = 1;
                    }
                    else
                    {
                        afpSteps = 3;
                        // IsFwcFlag is only set for specced positions, so non-spec AFP positions
                        // never switch on task sequence 2.
                        item.IsFwcFlag = HLVLLVDL.isFWCExists(item.IrSysPOsId);
                    }

                    if (item.IsDeletedStatus || item.IsCancelledStatus)
                    {
                        fwcSteps = 0;
                    }
                    else if (item.nonSpecAFPPosition)
                    {
                        fwcSteps = 0;
                    }
                    else if (HLVLLVDL.isSiteSpecIssued(item.IrSysPOsId) || HLVLLVDL.isPrevSiteSpecIssued(item.IrSysPOsId) || HLVLLVDL.isSurfacePrepExists(item.IrSysPOsId, projectId))
                    {
                        fwcSteps = 1;
                    }
                    // Coats are counted only after an FWC step, so a position without one adds no
                    // coat steps and never sets IsFinalInspFlag.
                    if (fwcSteps > 0)
                    {
                        totalSteps = HLVLLVDL.getNoOfCoats(item.Id);
                    }
                    if (totalSteps > 0)
                    {
                        item.IsFinalInspFlag = true;
                    }

                    // Each coat adds two steps, which is why totalSteps is doubled.
                    item.noOfSteps = afpSteps + fwcSteps + (totalSteps * 2);

                }
                // These flags are true when at least one position set them, so one position is
                // enough to add sequence 2 or 21 for the whole group.
                var isFwcFlag = systemPositionList.Where(c => c.IsFwcFlag == true).Count() > 0 ? true : false;
                var isFinalInspFlag = systemPositionList.Where(c => c.IsFinalInspFlag == true).Count() > 0 ? true : false;

                // Without any position in systemPositionList the list of steps is empty.
                if (systemPositionList.Count == 0)
                {
                    return new List<BELRANIXProgressBO>();
                }
                // Max throws on an empty sequence, which the early return above prevents.
                var maxSteps = systemPositionList.Max(c => c.noOfSteps);
                // With maxSteps 10 and no FWC position, every task type with TaskSequence up to 10
                // is returned except sequence 2.
                var taskTypeList = _connection.Table<SM_IR_TaskTypeCodes>().Where(a => a.TaskSequence <= maxSteps && ((a.TaskSequence == 2 && isFwcFlag == true) || a.TaskSequence != 2)).Select(taskType => new BELRANIXProgressBO { TaskSequence = taskType.TaskSequence, TaskTypeName = taskType.TaskTypeName, CssClassCode = taskType.CssClassCode }).ToList();
                if (isFinalInspFlag)
                {
                    // If no task type has sequence 21, FirstOrDefault yields null and that null is
                    // added to the list.
                    var finalReferenceCodeId = _connection.Table<SM_IR_TaskTypeCodes>().Where(a => a.TaskSequence == 21).Select(taskType => new BELRANIXProgressBO { TaskSequence = taskType.TaskSequence, TaskTypeName = taskType.TaskTypeName, CssClassCode = taskType.CssClassCode }).FirstOrDefault();
                    // Added after the ranged query, so the final step comes last in the list.
                    taskTypeList.Add(finalReferenceCodeId);
                }

                return taskTypeList;

            }
            catch (Exception ex)
            {
                // Any failure from the queries or helper calls is passed on to the caller.
                throw ex;
            }
        }

        #endregion

    }
}
