/*
 * Decides whether a system position described by a SystemPositionsBO already exists in a project,
 * and returns the flag and ids of the match in an ExistingSystemPositionBO. The project's
 * positions of the same group and main position are read into memory together with inspection
 * records and lookup tables. From them the code builds three candidate sets: positions with a
 * passed inspection of a TaskSequence 3 task type, all positions that are neither non-spec CCS nor
 * non-spec AfP, and non-deleted non-spec CCS positions. Each set is narrowed to the requested
 * sub-position by id and by its looked-up text. The sizes and first elements of the narrowed sets
 * then choose the flag and ids returned, and the caller's object may get a tank id written into
 * its No property on the way.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Sitemaster.Models;
using SQLite;
using Sitemaster.Models.BusinessModel;
using Microsoft.AppCenter.Analytics;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class NSPCCSDL : DBHelper
    {
        /// <summary>
        /// Every path returns a new result object. SitespecId stays 0 and the nullable ids stay
        /// null unless a branch near the end assigns them. The argument's No property may be
        /// overwritten by this call, so callers see that value afterwards.
        /// </summary>
        public ExistingSystemPositionBO IsSystemPositionAlreadyPresent(SystemPositionsBO systemPositionObj, long projectId)
        {
            // Set true when any of the three narrowed candidate lists is non-empty, as decided in
            // the block at the end.
            bool IsSystemPositionPresent = false;
            var lstLatestSiteSpecIds = GetLatestSiteSpecIdsByProjectId(projectId);

            // SqlCount counts the narrowed non-spec CCS positions, and SqlCountCCS counts the
            // narrowed positions from the list of uninspected spec positions.
            int SqlCount = 0;
            int SqlCountCCS = 0;
            // specificationCCSPositionId becomes NonspecCCSPositionId in the result, and
            // specificationPositionId becomes SitespecPositionId.
            long? specificationCCSPositionId = null;
            long? specificationPositionId = null;
            long siteSpecId = 0;
            long? tankId = null;
            // Stays empty for a main position (MainOrOther true) and when Zones is null or empty.
            // An empty list means the non-spec CCS match sets only the flag and supplies no ids.
            List<long?> lstZoneIds = new List<long?>();

            // null is treated like false here, so only an explicit true skips the zones.
            if (systemPositionObj.MainOrOther == null || systemPositionObj.MainOrOther == false)
            {
                if (systemPositionObj.Zones != null && systemPositionObj.Zones.Count != 0)
                {
                    foreach (long id in systemPositionObj.Zones)
                    {
                        lstZoneIds.Add(id);
                    }
                }
            }

            // Each table is read into memory once, and every join and filter after this runs in
            // LINQ to Objects. Only positions of the given group and main position are compared
            // (an Other position, Position 0, is stored without one).
            var SPRecords = _connection.Table<SM_SS_SystemPositions>().Where(x => x.ProjectId == projectId).ToList()
                .Where(x => x.PositionalGroup == systemPositionObj.PositionalGroup && (x.Position ?? 0) == (systemPositionObj.Position ?? 0)).ToList();
            // Inspection records are matched to positions by SSISystemPositionId against
            // IrSysPosId in the first query below.
            var InspecRecords = _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId).ToList();
            // Only task type codes with TaskSequence 3 are kept. The join below has no
            // DefaultIfEmpty, so inspection records of any other task type drop their position
            // from the inspected set.
            var TaskTypeCode = _connection.Table<SM_IR_TaskTypeCodes>().Where(x => x.TaskSequence == 3).ToList();
            // Deleted reference codes and free-text entries are excluded here, so a position
            // pointing at a deleted entry gets a null name from the left joins below.
            var SSReferenceCodes = _connection.Table<SM_SYS_ReferenceCodes>().Where(a => a.IsDeleted == false).ToList();
            var SSSubPosFreeText = _connection.Table<SM_SYS_FreeTextCntrl>().Where(a => a.IsDeleted == false).ToList();
            var SSSpec = _connection.Table<SM_SS_SiteSpecMain>().Where(a => a.ProjectId == projectId && a.IsDeleted == false).ToList();
            var CCSSpec = _connection.Table<SM_SS_SiteSpec>().Where(a => a.ProjectId == projectId && a.IsDeleted == false).ToList();

            // Each position is paired with its own inspection records whose task type has
            // TaskSequence 3, and left-joined on both sub-position ids as below; only records with
            // InspectionPassedOn set are kept.
            var finalRecordsNonspecCCS = SPRecords
                                         .Where(a => (a.NonSpecCcsPosition != 1 && (a.NonSpecAfpPosition == false || a.NonSpecAfpPosition == null)))
                                         .SelectMany(SP => InspecRecords.Where(IR => IR.SSISystemPositionId == SP.IrSysPosId), (SP, IR) => new { SP, IR })
                                         .SelectMany(a => TaskTypeCode.Where(TTC => a.IR.TaskTypeCode == TTC.ReferenceCodeId), (a, TTC) => new { a, TTC })
                                         .SelectMany(a => SSReferenceCodes.Where(SSR => a.a.SP.SubPosition1 == SSR.ReferenceCodeId).DefaultIfEmpty(), (a, SSR) => new { a, SSR })
                                         .SelectMany(a => SSSubPosFreeText.Where(SSFT => a.a.a.SP.SubPosition1Freetext == SSFT.ReferenceCodeId).DefaultIfEmpty(), (a, SSFT) => new { a, SSFT })
                                         .Where(a => a.a.a.a.IR.InspectionPassedOn != null)
                                         .Select(a => new SystemPositionsBO
                                         {
                                             SiteSpecId = a.a.a.a.SP.SiteSpecId,
                                             IrSysPosId = a.a.a.a.SP.IrSysPosId,
                                             PositionalGroup = a.a.a.a.SP.PositionalGroup,
                                             Position = a.a.a.a.SP.Position,
                                             SubPosition1 = a.a.a.a.SP.SubPosition1,
                                             SubPosition1Freetext = a.a.a.a.SP.SubPosition1Freetext,
                                             SubPosition2 = a.a.a.a.SP.SubPosition2,
                                             No = a.a.a.a.SP.No,
                                             IsDeleted = a.a.a.a.SP.IsDeleted,
                                             SSSubPosition1Name = a.a.SSR?.Value,
                                             SSSubPosition1FreeTextName = a.SSFT?.Value


                                         });

            // Left joins on both sub-position ids. SSSubPosition1FreeTextName holds the free-text
            // entry's value when the free-text id resolves to one, and is null otherwise. Deleted
            // positions are not excluded here, unlike the query further down.
            var recordsAllNonSpecCCSPositionMain = SPRecords
                                         .Where(a => (a.NonSpecCcsPosition != 1 && (a.NonSpecAfpPosition == false || a.NonSpecAfpPosition == null)))
                                         .GroupJoin(SSReferenceCodes, SP => SP.SubPosition1, SSR => (long?) SSR.ReferenceCodeId, (SP, RefCodes) => new { SP, RefCodes })
                                         .SelectMany(a => a.RefCodes.DefaultIfEmpty(), (a, _SSRefCodes) => new { a, _SSRefCodes })
                                         .GroupJoin(SSSubPosFreeText, a => a.a.SP.SubPosition1Freetext, SSFT => (long?) SSFT.ReferenceCodeId, (a, SubPosFreeText) => new { a, SubPosFreeText })
                                         .SelectMany(a => a.SubPosFreeText.DefaultIfEmpty(), (a, _SSSubPosFreeText) => new { a, _SSSubPosFreeText })
                                         .Select(a => new SystemPositionsBO
                                         {
                                             SiteSpecId = a.a.a.a.SP.SiteSpecId,
                                             IrSysPosId = a.a.a.a.SP.IrSysPosId,
                                             PositionalGroup = a.a.a.a.SP.PositionalGroup,
                                             Position = a.a.a.a.SP.Position,
                                             SubPosition1 = a.a.a.a.SP.SubPosition1,
                                             SubPosition1Freetext = a.a.a.a.SP.SubPosition1Freetext,
                                             SubPosition2 = a.a.a.a.SP.SubPosition2,
                                             No = a.a.a.a.SP.No,
                                             IsDeleted = a.a.a.a.SP.IsDeleted,
                                             SSSubPosition1Name = a.a.a._SSRefCodes?.Value,
                                             SSSubPosition1FreeTextName = a._SSSubPosFreeText?.Value,
                                             MainCoatingSystemId = a.a.a.a.SP.MainCoatingSystemId

                                         });



            // Keeps non-deleted positions flagged as non-spec CCS, using the same left joins as
            // the spec query above.
            var finalRecordsNonspecCCSAll = SPRecords
                                         .Where(a => (a.IsDeleted == false && (a.NonSpecCcsPosition == 1)))
                                         .GroupJoin(SSReferenceCodes, SP => SP.SubPosition1, SSR => (long?)SSR.ReferenceCodeId, (SP, RefCodes) => new { SP, RefCodes })
                                         .SelectMany(a => a.RefCodes.DefaultIfEmpty(), (a, _SSRefCodes) => new { a, _SSRefCodes })
                                         .GroupJoin(SSSubPosFreeText, a => a.a.SP.SubPosition1Freetext, SSFT => (long?)SSFT.ReferenceCodeId, (a, SubPosFreeText) => new { a, SubPosFreeText })
                                         .SelectMany(a => a.SubPosFreeText.DefaultIfEmpty(), (a, _SSSubPosFreeText) => new { a, _SSSubPosFreeText })
                                         .Select(a => new SystemPositionsBO
                                         {
                                             SiteSpecId = a.a.a.a.SP.SiteSpecId,
                                             IrSysPosId = a.a.a.a.SP.IrSysPosId,
                                             PositionalGroup = a.a.a.a.SP.PositionalGroup,
                                             Position = a.a.a.a.SP.Position,
                                             SubPosition1 = a.a.a.a.SP.SubPosition1,
                                             SubPosition1Freetext = a.a.a.a.SP.SubPosition1Freetext,
                                             SubPosition2 = a.a.a.a.SP.SubPosition2,
                                             No = a.a.a.a.SP.No,
                                             IsDeleted = a.a.a.a.SP.IsDeleted,
                                             SSSubPosition1Name = a.a.a._SSRefCodes?.Value,
                                             SSSubPosition1FreeTextName = a._SSSubPosFreeText?.Value


                                         });
            // Both codes must be present among the non-deleted reference codes, because
            // ReferenceCodeId is read from each result directly below.
            var AfP = SSReferenceCodes.FirstOrDefault(x => x.ReferenceCode == "SPAfP");
            var FPK = SSReferenceCodes.FirstOrDefault(x => x.ReferenceCode == "SPFPK");

            // GetTankId is asked once per code id, and a null result leaves No untouched.
            var TankIdAfP = GetTankId(projectId, AfP.ReferenceCodeId);
            var TankIdFpk = GetTankId(projectId, FPK.ReferenceCodeId);
            if (TankIdAfP != null)
            {
                // Position holds a reference code id, so equality with the AfP code id marks an
                // AfP position, and No on the caller's object is replaced by the tank id. No is
                // not used by any filter below, and the returned TankId comes from the matched
                // records instead.
                if (systemPositionObj.Position == AfP.ReferenceCodeId)
                    systemPositionObj.No = TankIdAfP;
            }
            if (TankIdFpk != null)
            {
                // The same replacement is made for a position that carries the FPK code.
                if (systemPositionObj.Position == FPK.ReferenceCodeId)
                    systemPositionObj.No = TankIdFpk;
            }

            // These lists receive the narrowed inspected spec positions, the narrowed uninspected
            // spec positions and the narrowed non-spec CCS positions.
            List<SystemPositionsBO> specAllRecord = new List<SystemPositionsBO>();
            List<SystemPositionsBO> CCSSpecAllRecord = new List<SystemPositionsBO>();

            List<SystemPositionsBO> masterspecAllRecord = new List<SystemPositionsBO>();

            if (systemPositionObj != null)
            {
                // A sub-position counts as requested if it has a SubPosition1 id or a non-empty
                // free-text name. Otherwise the else branch keeps only positions with neither
                // sub-position id.
                if (systemPositionObj.SubPosition1 != null || !String.IsNullOrEmpty(systemPositionObj.SSSubPosition1FreeTextName))
                {

                    // These are the requested sub-position's display text and free-text value.
                    // Either one is null when its id is null or matches no non-deleted entry.
                    string subPosition1Text = SSReferenceCodes.Where(a => a.ReferenceCodeId == systemPositionObj.SubPosition1).Select(a => a.Value).FirstOrDefault();
                    string subPosition1FreeText = SSSubPosFreeText.Where(a => a.ReferenceCodeId == systemPositionObj.SubPosition1Freetext).Select(a => a.Value).FirstOrDefault();
                    // The deferred query above first runs here. The ids are compared as nullable
                    // values, so a request with only free text (SubPosition1 null) matches
                    // positions whose SubPosition1 is also null.
                    specAllRecord = finalRecordsNonspecCCS.Where(a => a.SubPosition1 == systemPositionObj.SubPosition1).Distinct().ToList();

                    var countsp = specAllRecord.Count();
                    // After a Remove, j is stepped back and countsp is re-read, so the element
                    // that moved into slot j is checked next instead of skipped.
                    for (int j = 0; j < countsp; j++)
                    {
                        if (specAllRecord != null && specAllRecord.Count != 0)
                        {
                            if (specAllRecord[j].SSSubPosition1FreeTextName != null)
                            {
                                // Free-text names are ';'-separated lists. A record is dropped
                                // when the request has no sub-position text and its free-text
                                // value is not in the list, or when it has no free-text value and
                                // its text is not in the list. Example: with the list "A;B" and a
                                // null text, free text "B" keeps the record and "C" drops it. When
                                // both values are set neither clause can hold and the record
                                // stays. When both are null the record is dropped, since Split
                                // never yields a null entry.
                                String[] strlist = specAllRecord[j].SSSubPosition1FreeTextName.Split(';');
                                if (strlist != null && ((subPosition1Text == null && !strlist.Contains(subPosition1FreeText)) || (!(strlist.Contains(subPosition1Text)) && subPosition1FreeText == null)))
                                {
                                    specAllRecord.Remove(specAllRecord[j]);
                                    j--;
                                    countsp = specAllRecord.Count();
                                }

                            }
                            else
                            {
                                // Records without a free-text name are compared by sub-position
                                // name alone, and a record with neither name is kept.
                                if (specAllRecord[j].SSSubPosition1Name != null)
                                {
                                    if (subPosition1Text != specAllRecord[j].SSSubPosition1Name)
                                    {
                                        specAllRecord.Remove(specAllRecord[j]);
                                        j--;
                                        countsp = specAllRecord.Count();
                                    }
                                }
                            }
                        }
                    }

                    // The same narrowing is applied to the spec positions regardless of
                    // inspection, and the loop below repeats the removal rules of the first loop.
                    CCSSpecAllRecord = recordsAllNonSpecCCSPositionMain.Where(a => a.SubPosition1 == systemPositionObj.SubPosition1).Distinct().ToList();
                    countsp = CCSSpecAllRecord.Count();
                    for (int j = 0; j < countsp; j++)
                    {
                        if (CCSSpecAllRecord != null && CCSSpecAllRecord.Count != 0)
                        {
                            if (CCSSpecAllRecord[j].SSSubPosition1FreeTextName != null)
                            {
                                String[] strlist = CCSSpecAllRecord[j].SSSubPosition1FreeTextName.Split(';');
                                if (strlist != null && ((subPosition1Text == null && !strlist.Contains(subPosition1FreeText)) || (!(strlist.Contains(subPosition1Text)) && subPosition1FreeText == null)))
                                {
                                    CCSSpecAllRecord.Remove(CCSSpecAllRecord[j]);
                                    j--;
                                    countsp = CCSSpecAllRecord.Count();
                                }

                            }
                            else
                            {
                                if (CCSSpecAllRecord[j].SSSubPosition1Name != null)
                                {
                                    if (subPosition1Text != CCSSpecAllRecord[j].SSSubPosition1Name)
                                    {
                                        CCSSpecAllRecord.Remove(CCSSpecAllRecord[j]);
                                        j--;
                                        countsp = CCSSpecAllRecord.Count();
                                    }
                                }
                            }
                        }
                    }


                    // The same narrowing is applied to the non-spec CCS positions, here without
                    // Distinct before the loop. The extra Count > j check below keeps the index
                    // inside the shrinking list.
                    masterspecAllRecord = finalRecordsNonspecCCSAll.Where(a => a.SubPosition1 == systemPositionObj.SubPosition1).ToList();
                    countsp = masterspecAllRecord.Count();
                    for (int j = 0; j < countsp; j++)
                    {
                        if (masterspecAllRecord != null && masterspecAllRecord.Count != 0 && masterspecAllRecord.Count > j)
                        {
                            if (masterspecAllRecord[j].SSSubPosition1FreeTextName != null)
                            {
                                String[] strlist = masterspecAllRecord[j].SSSubPosition1FreeTextName.Split(';');
                                if (strlist != null && ((subPosition1Text == null && !strlist.Contains(subPosition1FreeText)) || (!(strlist.Contains(subPosition1Text)) && subPosition1FreeText == null)))
                                {
                                    masterspecAllRecord.Remove(masterspecAllRecord[j]);
                                    j--;
                                    countsp = masterspecAllRecord.Count();
                                }

                            }
                            else
                            {
                                if (masterspecAllRecord[j].SSSubPosition1Name != null)
                                {
                                    if (subPosition1Text != masterspecAllRecord[j].SSSubPosition1Name)
                                    {
                                        masterspecAllRecord.Remove(masterspecAllRecord[j]);
                                        j--;
                                        countsp = masterspecAllRecord.Count();
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // With no sub-position requested, only positions with neither a SubPosition1
                    // id nor a free-text id match, so no text comparison is needed.
                    specAllRecord = finalRecordsNonspecCCS.Where(a => a.SubPosition1 == null && a.SubPosition1Freetext == null).ToList();
                    CCSSpecAllRecord = recordsAllNonSpecCCSPositionMain.Where(a => a.SubPosition1 == null && a.SubPosition1Freetext == null).ToList();
                    masterspecAllRecord = finalRecordsNonspecCCSAll.Where(a => a.SubPosition1 == null && a.SubPosition1Freetext == null).ToList();

                }

                int countspecAllRecord = specAllRecord.Count();
                SqlCountCCS = CCSSpecAllRecord.Count();
                // Distinct runs on the narrowed non-spec CCS list before that list is counted and
                // its first element is read.
                List<SystemPositionsBO> specCCSAllRecord = masterspecAllRecord.Distinct().ToList();
                SqlCount = specCCSAllRecord.Count();
                // With zones (a non-main position), the first non-spec CCS match also supplies
                // NonspecCCSPositionId and TankId. Example: with zones {5} and two CCS matches,
                // both ids come from the first match in list order.
                if (lstZoneIds.Count != 0)
                {
                    if (SqlCount != 0)
                    {
                        specificationCCSPositionId = specCCSAllRecord[0].IrSysPosId;
                        tankId = specCCSAllRecord[0].No;
                        IsSystemPositionPresent = true;
                    }
                }
                else
                    if (SqlCount != 0)
                {
                    IsSystemPositionPresent = true;
                }
                // A match among inspected spec positions sets the flag but leaves SitespecId 0 and
                // SitespecPositionId null. Positions from recordsAllNonSpecCCSPositionMain supply those
                // ids only when that list is empty.
                if (countspecAllRecord != 0)
                {
                    // The ids already taken from the non-spec CCS match above are kept when this
                    // branch runs.
                    IsSystemPositionPresent = true;
                }
                else if (SqlCountCCS != 0)
                {
                    // Only the first element is used, so with several matching positions the one
                    // that comes first in list order supplies both ids.
                    siteSpecId = CCSSpecAllRecord[0].SiteSpecId;
                    specificationPositionId = CCSSpecAllRecord[0].IrSysPosId;
                    IsSystemPositionPresent = true;

                }

            }

            // Ids from both branches can be set together. For example, a non-main position with a
            // CCS match and an uninspected spec match returns both NonspecCCSPositionId and
            // SitespecPositionId.
            return new ExistingSystemPositionBO
            {
                IsSystemPositionPresent = IsSystemPositionPresent,
                SitespecId = siteSpecId,
                SitespecPositionId = specificationPositionId,
                NonspecCCSPositionId = specificationCCSPositionId,
                TankId = tankId
            };


        }

    }
}
