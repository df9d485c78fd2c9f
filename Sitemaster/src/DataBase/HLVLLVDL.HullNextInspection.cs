/*
 * Works out, for each hull map zone, which inspection steps may be recorded next. When PositionID
 * is non-zero, the position-level flags (AFP required, non-spec CCS, site spec issued, FWC
 * present, non-spec AFP position) and the last coating step sequence are read once from the first
 * zone's system position. Otherwise they are read again for each zone. Each zone then takes the
 * first branch that matches: final inspection done, AFP, FWC, CCS, or, once the site spec is
 * issued, the step after the current one plus earlier steps whose progress trails the step before
 * them. Results are written onto the zones, and the same list is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using SQLite;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;

namespace Sitemaster.DataBase
{
    public partial class HLVLLVDL : DBHelper
    {
        /// <summary>
        /// Changes the passed zones in place and returns the same list. A PositionID of 0 means
        /// each zone supplies its own positional group and system position.
        /// </summary>
        private static List<Models.HLVLLVHullMapBO> GetNextInspectionList(List<Models.HLVLLVHullMapBO> hLVLLVHullMaps, long PositionID, long projectid)
        {
            var IrSysPosId = 0L;
            var opGuideSequence = 21;
            List<Models.SM_SYS_ReferenceCodes> NextInspectionList = new List<SM_SYS_ReferenceCodes>();
            // 21 when a task type with that sequence exists, else 0.
            var OpGuideTaskSequence = DBHelper._connection.Table<SM_IR_TaskTypeCodes>().Where(a => a.TaskSequence == opGuideSequence).Select(a => a.TaskSequence).ToList().FirstOrDefault();

            // Stays 0 when no coating system is found, so the last-step branch further down then
            // matches only a zone at sequence 0.
            long lastTaskSequence = 0;
            bool isAFPReq = false;
            bool isNonSpecCCSExist = false;
            bool siteSpecIssued = false;
            bool fwcExists = false;
            bool isNonSpecAFPPosition = false;
            if (PositionID != 0)
            {
                // Needs at least one zone, and the first zone's IRSysPosId must have a value;
                // otherwise this line throws.
                IrSysPosId = hLVLLVHullMaps.FirstOrDefault().IRSysPosId.Value;
                isAFPReq = IsAFPRequired(PositionID);
                isNonSpecCCSExist = isNonSpecCCSExists(IrSysPosId, projectid);
                siteSpecIssued = isSiteSpecIssued(IrSysPosId);
                fwcExists = isFWCExists(IrSysPosId);
                var systemRes = DBHelper._connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == IrSysPosId && x.IsDeleted == false).ToList();
                SM_SS_SystemPositions spos = null;
                // systemRes already holds only non-deleted rows, and the row with the highest Id
                // is used.
                if (systemRes.Any(x=>!x.IsDeleted))
                {
                    spos = systemRes.Where(x => !x.IsDeleted).OrderByDescending(x => x.Id).FirstOrDefault();
                }
                else
                {
                    spos = systemRes.OrderByDescending(x => x.Id).FirstOrDefault();
                }

                if (spos != null)
                {
                    if (spos.MainCoatingSystemId != null)
                    {
                        var Coatinglayers = getNoOfCoats(spos.Id);
                        // The formula counts two sequence steps per coat on top of four; for
                        // example, 3 coats gives 4 + 3 * 2 = 10.
                        lastTaskSequence = 4 + (Coatinglayers * 2);
                    }
                }
                    // Set from every row of the position, whether or not a coating system was
                    // found.
                    isNonSpecAFPPosition = systemRes.Any(x => x.NonSpecAfpPosition == true && !x.IsDeleted);

            }

            // Looked up once before the loop; their ReferenceCodeId values are used to read each
            // step's task sequence for every zone.
            var AFPReq = RCDL.GetReferenceCodeByCode("AFPSR");
            var FWCReq = RCDL.GetReferenceCodeByCode("FWCSR");
            var CCSReq = RCDL.GetReferenceCodeByCode("CCSSR");

            foreach (var zone in hLVLLVHullMaps)
            {
                if (PositionID == 0)
                {
                    // GetValueOrDefault gives 0 when the zone has no system position.
                    IrSysPosId = zone.IRSysPosId.GetValueOrDefault();
                    isAFPReq = IsAFPRequired(zone.PoistionalGroupId);
                    isNonSpecCCSExist = isNonSpecCCSExists(IrSysPosId, projectid);
                    siteSpecIssued = isSiteSpecIssued(IrSysPosId);
                    fwcExists = isFWCExists(IrSysPosId);
                    // Reset so a previous zone's value does not carry over when this zone has no
                    // coating system.
                    lastTaskSequence = 0;
                    var systemRes = DBHelper._connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == IrSysPosId && x.IsDeleted == false).ToList();
                    SM_SS_SystemPositions spos = null;
                    if (systemRes.Any(x => !x.IsDeleted))
                    {
                        spos = systemRes.Where(x => !x.IsDeleted).OrderByDescending(x => x.Id).FirstOrDefault();
                    }
                    else
                    {
                        spos = systemRes.OrderByDescending(x => x.Id).FirstOrDefault();
                    }

                    if (spos != null)
                    {
                        if (spos.MainCoatingSystemId != null)
                        {
                            var Coatinglayers = getNoOfCoats(spos.Id);
                            lastTaskSequence = 4 + (Coatinglayers * 2);
                        }
                    }
                        isNonSpecAFPPosition = systemRes.Any(x => x.NonSpecAfpPosition == true && !x.IsDeleted);

                }
                // A fresh list for each zone keeps zones from sharing one list object.
                NextInspectionList = new List<SM_SYS_ReferenceCodes>();
                {
                    if (zone.PrevTaskTypeCodeRefId != 0)
                    {
                        // A previous task of FISNP marks the zone as finished, and the zone is
                        // given no list.
                        if (RCDL.GetReferenceCodeListByRefId(zone.PrevTaskTypeCodeRefId).FirstOrDefault().ReferenceCode.Equals("FISNP"))
                        {
                            zone.FinalInspComplete = true;
                            continue;
                        }
                    }
                    if (isAFPReq)
                    {
                        // AFP comes first while the zone is still before the AFP step, unless a
                        // non-spec CCS exists on a position that is not a non-spec AFP position.
                        if (zone.TaskSequence < GetTaskTypeDetails(AFPReq.ReferenceCodeId).TaskSequence)
                        {
                            if (isNonSpecAFPPosition || !isNonSpecCCSExist)
                            {
                                NextInspectionList.Add(RCDL.GetReferenceCodeModel(AFPReq.ReferenceCodeId));
                                zone.NextInspectionList = NextInspectionList;
                                continue;
                            }
                        }
                    }
                    if (isNonSpecAFPPosition)
                    {
                        // Such zones get only the flag; their NextInspectionList is not set, and
                        // they skip the sorting at the end.
                        zone.NonSpecAFPPosition = isNonSpecAFPPosition;
                    }
                    else if (fwcExists && zone.TaskSequence < GetTaskTypeDetails(FWCReq.ReferenceCodeId).TaskSequence && !isNonSpecCCSExist)
                    {
                        // FWC is offered only when an FWC exists for the position and the zone has
                        // not passed the FWC step.
                        NextInspectionList.Add(RCDL.GetReferenceCodeModel(FWCReq.ReferenceCodeId));
                        zone.NextInspectionList = NextInspectionList;
                    }
                    else if (zone.TaskSequence < GetTaskTypeDetails(CCSReq.ReferenceCodeId).TaskSequence && !isNonSpecCCSExist)
                    {
                        NextInspectionList.Add(RCDL.GetReferenceCodeModel(CCSReq.ReferenceCodeId));
                        zone.NextInspectionList = NextInspectionList;
                    }
                    else
                    {
                        // Only this final branch reaches the sort at the end; the AFP, FWC and CCS
                        // branches leave a single-entry list.
                        if (siteSpecIssued)
                        {
                            var zoneTaskRefCode = zone.TaskTypeCodeRefId;
                            long zoneTaskSeq = zone.TaskSequence;

                            if (isNonSpecCCSExist)
                            {
                                // With a non-spec CCS, the zone is treated as if it stood at the
                                // CCS step when picking the next step.
                                zoneTaskRefCode = CCSReq.ReferenceCodeId;
                                zoneTaskSeq = GetTaskTypeDetails(CCSReq.ReferenceCodeId).TaskSequence;
                            }

                            if (zoneTaskRefCode != 0)
                            {
                                // At the last coating step, the next step is the one at sequence
                                // OpGuideTaskSequence rather than sequence + 1.
                                if (zoneTaskSeq != lastTaskSequence)
                                {
                                    // A current step of FISNP has no following step, so nothing is
                                    // added.
                                    if (!DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCodeId == zoneTaskRefCode).FirstOrDefault().ReferenceCode.Equals("FISNP"))
                                    {
                                        // For example, zoneTaskSeq 6 with lastTaskSequence 10 adds
                                        // the step at sequence 7.
                                        var nextTaskSeq = GetTaskTypeRefCode(zoneTaskSeq + 1);
                                        NextInspectionList.Add(RCDL.GetReferenceCodeModel(nextTaskSeq.ReferenceCodeId));
                                    }
                                }
                                else
                                {
                                    var nextTaskSeq = GetTaskTypeRefCode(OpGuideTaskSequence);
                                    NextInspectionList.Add(RCDL.GetReferenceCodeModel(nextTaskSeq.ReferenceCodeId));
                                }
                            }

                            // When the current and previous task are the same, the backward walk
                            // is skipped and the list is stored unsorted.
                            if (zone.TaskTypeCodeRefId == zone.PrevTaskTypeCodeRefId)
                            {
                                zone.NextInspectionList = NextInspectionList;
                                continue;
                            }
                            else
                            {
                                var hullMapBO = zone;
                                long PrevTaskSeq = hullMapBO.TaskSequence;
                                var CurStepTaskRefId = hullMapBO.TaskTypeCodeRefId;
                                // Throws if the zone has no InspectionProgress value.
                                decimal InspProgress = hullMapBO.InspectionProgress.Value;

                                // Walks back one step at a time and re-offers a step while its
                                // progress is below the completed progress of the step before it.
                                // Example: sequence 6, PrevTaskSequence 3, progress 40, and step 5
                                // records completed to 100. Since 40 < 100, step 6 is added. The
                                // walk then checks step 5 against step 4 and stops on reaching 3.
                                while (true)
                                {
                                    long prevRefCodes;
                                    if (DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCodeId == CurStepTaskRefId).FirstOrDefault().ReferenceCode.Equals("FISNP"))
                                    {
                                        // From the final inspection, the step before is the last
                                        // coating step rather than sequence minus one.
                                        prevRefCodes = lastTaskSequence;
                                    }
                                    else
                                    {
                                        prevRefCodes = PrevTaskSeq - 1;
                                    }
                                    if (prevRefCodes > 0)
                                    {
                                        var MinusOneTaskTypeCode = GetTaskTypeRefCode(prevRefCodes).ReferenceCodeId;
                                            var HullMapOptions = DBHelper._connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == hullMapBO.ProjectId
                                                && x.HullMapId == hullMapBO.SharedHullMapId && x.IsDeleted != true && x.SSISystemPositionId == hullMapBO.IRSysPosId
                                                && x.TaskTypeCode == MinusOneTaskTypeCode).ToList();

                                        // When the earlier step has no records, the current step's
                                        // own records are summed instead.
                                        if (HullMapOptions.Count == 0)
                                        {
                                             HullMapOptions = DBHelper._connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == hullMapBO.ProjectId
                                                && x.HullMapId == hullMapBO.SharedHullMapId && x.IsDeleted != true && x.SSISystemPositionId == hullMapBO.IRSysPosId
                                                && x.TaskTypeCode == CurStepTaskRefId).ToList();
                                        }

                                        var completedProgress = HullMapOptions.Where(x => x.CompleteStatus == true).Sum(y => y.InspectionProgress);
                                        // A step already at 100 is never re-offered, even if
                                        // earlier steps show more.
                                        if (InspProgress < completedProgress && InspProgress < 100)
                                        {
                                            NextInspectionList.Add(RCDL.GetReferenceCodeModel(CurStepTaskRefId));
                                        }

                                        // The earlier step becomes the current one, and its
                                        // completed total becomes the progress it is compared with
                                        // next.
                                        PrevTaskSeq = prevRefCodes;
                                        CurStepTaskRefId = MinusOneTaskTypeCode;
                                        InspProgress = completedProgress.Value;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                    // Stops when no earlier step is left, at the zone's previous
                                    // task sequence or at the first step.
                                    if (PrevTaskSeq == zone.PrevTaskSequence)
                                    {
                                        break;
                                    }
                                    if (PrevTaskSeq <= 1)
                                    {
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without an issued site spec, no next steps are computed and the zone
                            // is only enabled.
                            zone.IsEnabled = true;
                        }

                        // Sorted by ReferenceSortOrder so the steps read in reference-code order
                        // regardless of the order they were added.
                        zone.NextInspectionList = NextInspectionList.OrderBy(x => x.ReferenceSortOrder).ToList();
                    }
                }
            }

            // The list is returned as it came in, with each zone updated in place.
            return hLVLLVHullMaps;
        }
    }
}
