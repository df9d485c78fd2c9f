/*
 * Builds the ordered list of progress steps (task sequence, name and CSS class) shown for one
 * system position of a project. It first picks the position row among the given latest site specs.
 * A non-spec AFP position gets only the first task type. For any other position, a step count is
 * worked out from the AFP survey flag, the FWC check, the site-spec and surface-prep checks and
 * the number of coats. That count then filters SM_IR_TaskTypeCodes by sequence. All reads go
 * through the shared _connection inherited from DBHelper, and each check is one of the class's
 * static helpers.
 */
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using System.Net.Http;
using Plugin.Connectivity;
using Newtonsoft.Json;
using SQLiteNetExtensions.Extensions;
using Microsoft.WindowsAzure.Storage.Blob;
using Microsoft.WindowsAzure.Storage;



namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {
        public static async Task<List<BELRANIXProgressBO>> GetBELRANIXDetails(long projectId, long IrSysPosiD, List<long> latestSiteSpecList)
        {
            try
            {
                List<BELRANIXProgressBO> belranixProgressDetail = new List<BELRANIXProgressBO>();
                // Matches rows that either have a main coating system or are non-deleted non-spec
                // AFP positions, limited to the site specs passed in.
                List<SM_SS_SystemPositions> sysPositionList = _connection.Table<SM_SS_SystemPositions>().Where(a => a.IrSysPosId == IrSysPosiD && latestSiteSpecList.Contains(a.SiteSpecId) && (a.MainCoatingSystemId != null || (a.NonSpecAfpPosition == true && a.IsDeleted == false)))
              .ToList();

                SM_SS_SystemPositions sysPositions = new SM_SS_SystemPositions();

                // With several matches, the first non-deleted row is used. A single match is taken
                // as is, even if deleted; the check below then turns it into an empty result.
                if (sysPositionList.Count() > 1)
                {
                    sysPositions = sysPositionList.Where(a => a.IsDeleted == false)?.FirstOrDefault();
                }
                else
                {
                    sysPositions = sysPositionList?.FirstOrDefault();
                }

                int totalSteps = 0;
                int afpSteps = 0;
                int fwcsteps = 0;
                int siteSpecSteps = 0;
                int noOfCoats = 0;
                bool areCoatsCompleted = false;
                // A missing, deleted or cancelled position returns an empty list.
                if (sysPositions != null && sysPositions.IsDeleted == false && sysPositions.IsCancelled != true)
                {
                    if (sysPositions.NonSpecAfpPosition == true)
                    {
                        // A non-spec AFP position shows only task sequences up to 1.
                        totalSteps = 1;
                        belranixProgressDetail = _connection.Table<SM_IR_TaskTypeCodes>().Where(a => a.TaskSequence <= totalSteps)
                                            .Select(taskType => new BELRANIXProgressBO()
                                            {
                                                TaskSequence = taskType.TaskSequence,
                                                TaskTypeName = taskType.TaskTypeName,
                                                CssClassCode = taskType.CssClassCode
                                            }).ToList();
                    }
                    else
                    {
                        // The AFP survey step is possible only when there is no second
                        // sub-position and no free-text first sub-position. The code row checked
                        // is for SubPosition1 if set, otherwise for Position.
                        if (sysPositions.SubPosition2 != null)
                        {
                            afpSteps = 0;
                        }
                        else if (sysPositions.SubPosition1Freetext != null)
                        {
                            afpSteps = 0;
                        }
                        else if (sysPositions.SubPosition1 != null)
                        {
                            long? posid = sysPositions.SubPosition1;
                            var sysPosCodesFSF = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(a => a.ReferenceCodeId == posid && a.IsDeleted == false).ToList()
                                      .Select(poscodes => poscodes).ToList()
                                     .Select(a => a.AFPSurveyFlag).FirstOrDefault();

                            // If no matching code row exists, FirstOrDefault yields the default
                            // flag, so afpSteps stays 0.
                            if (sysPosCodesFSF == true)
                            {
                                afpSteps = 1;
                            }
                        }
                        else if (sysPositions.Position != null)
                        {
                            long? posid = sysPositions.Position;
                            var sysPosCodesFSF = _connection.Table<SM_SYS_SystemPositionsCodes>().Where(a => a.ReferenceCodeId == posid && a.IsDeleted == false).ToList()
                                                .Select(poscodes => poscodes).ToList()
                                               .Select(a => a.AFPSurveyFlag).FirstOrDefault();

                            if (sysPosCodesFSF == true)
                            {
                                afpSteps = 1;
                            }
                        }

                        bool isFWCExists = HLVLLVDL.isFWCExists(IrSysPosiD);

                        if (isFWCExists)
                            fwcsteps = 1;

                        // projectId is used only by the surface-prep check.
                        bool isSiteSpec = HLVLLVDL.isSiteSpecIssued(IrSysPosiD);
                        bool isSurfPrep = HLVLLVDL.isSurfacePrepExists(IrSysPosiD, projectId);
                        bool isPrevSiteSpec = HLVLLVDL.isPrevSiteSpecIssued(IrSysPosiD);

                        // Any of the three checks adds the site-spec step and allows coats to be
                        // counted; otherwise noOfCoats stays 0.
                        if (isSiteSpec || isSurfPrep || isPrevSiteSpec)
                        {
                            siteSpecSteps = 1;
                        }

                        if (isSiteSpec || isSurfPrep || isPrevSiteSpec)
                        {
                            noOfCoats = HLVLLVDL.getNoOfCoats(sysPositions.Id);
                        }

                        if (noOfCoats > 0)
                        {
                            areCoatsCompleted = true;
                        }

                        // Three base steps, plus the site-spec step, plus two per coat. For
                        // example, a site spec issued with 2 coats gives 3 + 1 + 4 = 8, so task
                        // sequences 1 to 8 are candidates.
                        totalSteps = 3 + siteSpecSteps + (noOfCoats * 2);

                        // Finds the id of the "FISNP" reference code. If none exists,
                        // FirstOrDefault yields 0, which the task-type lookup below then matches
                        // against.
                        long finalReferenceCodeId = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.ReferenceCode == "FISNP" && a.IsDeleted == false).ToList()
                                                   .Select(refer => refer).ToList()
                                                   .Select(a => a.ReferenceCodeId).FirstOrDefault();

                        // Holds the task type tied to that reference code. It is added after the
                        // sequence-filtered steps, not among them.
                        var finalrecord = _connection.Table<SM_IR_TaskTypeCodes>().Where(a => a.ReferenceCodeId == finalReferenceCodeId).ToList()
                                          .Select(taskType => new BELRANIXProgressBO()
                                          {
                                              TaskSequence = taskType.TaskSequence,
                                              TaskTypeName = taskType.TaskTypeName,
                                              CssClassCode = taskType.CssClassCode
                                          }).FirstOrDefault();

                        // Sequence 1 stays only when afpSteps is set, and sequence 2 only when
                        // fwcsteps is set. In the example above, with neither set, sequences 3 to
                        // 8 remain.
                        belranixProgressDetail = _connection.Table<SM_IR_TaskTypeCodes>().Where(a => a.TaskSequence <= totalSteps &&
                                                        (a.TaskSequence != 1 || (a.TaskSequence == 1 && afpSteps > 0)) &&
                                                        (a.TaskSequence != 2 || (a.TaskSequence == 2 && fwcsteps > 0))
                                                        )
                                                        .Select(taskType => new BELRANIXProgressBO()
                                                        {
                                                            TaskSequence = taskType.TaskSequence,
                                                            TaskTypeName = taskType.TaskTypeName,
                                                            CssClassCode = taskType.CssClassCode
                                                        }).ToList();

                        // The final step is appended only when at least one coat was counted.
                        if (areCoatsCompleted == true)
                            belranixProgressDetail.Add(finalrecord);
                    }
                }

                // Returns a new list with the same items in the same order.
                belranixProgressDetail = belranixProgressDetail.Select(a => a).ToList();

                return belranixProgressDetail;

            }
            catch (Exception ex)
            {
                // Any failure from the queries or helper checks is passed on to the caller.
                throw ex;
            }
        }
    }
}
