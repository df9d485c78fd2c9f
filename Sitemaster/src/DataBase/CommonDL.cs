/*
 * Reads reference-code master data and login state from the app's local database, and removes the
 * stored data of one project table by table. The instance methods query through the inherited
 * _connection and turn SM_SYS_ReferenceCodes rows into ReferenceCodesBO objects with AutoMapper.
 * The static Delete methods each clear one group of tables for a projectId. They remove child rows
 * first, matched by ids collected from the parent table, and then remove the parent rows. Each
 * Delete method catches its own exceptions and passes them to TraceErrorLog, so a caller never
 * sees a failure.
 */
using Sitemaster.Constants;
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models.DBModels;
using Sitemaster.DataBase;
using Sitemaster.Models;

using Sitemaster.Models.BusinessModel;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Uses _connection and TraceErrorLog from DBHelper. The static methods below reach _connection
    /// without an instance, so that connection is a static member shared by every CommonDL object
    /// and every static call.
    /// </summary>
    public class CommonDL : DBHelper
    {
        /// <summary>
        /// This class handles all ops reg refeerence codes table
        /// SM_SYS_ReferenceCodes
        /// </summary>
        public CommonDL()
            : base()
        {

        }

        /// <summary>
        /// Get Reg site spec details drop down in Start Insp list
        /// </summary>
        /// <returns></returns>
        public List<long> GetLatestSiteSpecIdsByProjectId(long projectId)
        {
            // Returns the Id of every SiteSpec row whose ProjectId matches, with no ordering and
            // no further filter. The list is empty when the project has none.
            var recordIdsDetails = (from SM_SS_SiteSpec in _connection.Table<SM_SS_SiteSpec>()
                                    where SM_SS_SiteSpec.ProjectId == projectId
                                    select SM_SS_SiteSpec.Id).ToList();
            return recordIdsDetails;
        }

        public long GetLoginUserid()
        {
            // Loads all user-detail rows into memory and takes the first one's EmployeeId. With an
            // empty table, ElementAt(0) throws ArgumentOutOfRangeException, which is not caught
            // here.
            var LoginUserid = _connection.Table<SM_Mob_UserDetails>().ToList().ElementAt(0).EmployeeId;
            return LoginUserid;
        }

        /// <summary>
        /// This method is used to fetch master details list by field name and parent id
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="conditionField"></param>
        /// <returns></returns>
        public List<ReferenceCodesBO> GetMasterDetailsByField(int parentId, int filterBy, string conditionField)
        {
            // Soft-deleted rows are left out and only children of parentId are kept. Sorting by
            // category and then sort order runs before ToList, so the in-memory filters below keep
            // that order.
            var recordIdsDetails = (from SM_SYS_ReferenceCodes in _connection.Table<SM_SYS_ReferenceCodes>()
                                    where SM_SYS_ReferenceCodes.IsDeleted == false
                                    && SM_SYS_ReferenceCodes.ParentId == parentId
                                    orderby SM_SYS_ReferenceCodes.ReferenceCategory, SM_SYS_ReferenceCodes.ReferenceSortOrder
                                    select SM_SYS_ReferenceCodes).ToList();
            // filterBy picks the extra match on conditionField: 1 matches ReferenceCategory and 2
            // matches ReferenceCode. Any other value adds no filter, so every row under parentId
            // is returned. For example, (0, 1, "X") yields the non-deleted rows with ParentId 0
            // and category "X", sorted by sort order.
            switch (filterBy)
            {
                case 1:
                    // Plain string equality, so the match is case-sensitive, and a null
                    // conditionField matches only rows whose category is null.
                    recordIdsDetails = recordIdsDetails.Where(A => A.ReferenceCategory == conditionField).ToList();
                    break;
                case 2:
                    recordIdsDetails = recordIdsDetails.Where(A => A.ReferenceCode == conditionField).ToList();
                    break;
            }
            // The static AutoMapper.Mapper must already have a map from SM_SYS_ReferenceCodes to
            // ReferenceCodesBO; otherwise this call throws. An empty source gives an empty list.
            return AutoMapper.Mapper.Map<List<SM_SYS_ReferenceCodes>, List<ReferenceCodesBO>>(recordIdsDetails);
        }

        /// <summary>
        /// This method is used to fetch all master data list
        /// </summary>
        /// <returns></returns>
        public List<ReferenceCodesBO> GetAllMasterData()
        {
            // The same query as GetMasterDetailsByField but without the ParentId filter, so every
            // non-deleted code is returned, grouped by category and then sorted within it.
            var recordIdsDetails = (from SM_SYS_ReferenceCodes in _connection.Table<SM_SYS_ReferenceCodes>()
                                    where SM_SYS_ReferenceCodes.IsDeleted == false
                                    orderby SM_SYS_ReferenceCodes.ReferenceCategory, SM_SYS_ReferenceCodes.ReferenceSortOrder
                                    select SM_SYS_ReferenceCodes).ToList();
            return AutoMapper.Mapper.Map<List<SM_SYS_ReferenceCodes>, List<ReferenceCodesBO>>(recordIdsDetails);
        }

        /// <summary>
        /// This method is used to fetch master details given codename
        /// </summary>
        /// <param name="referenceCode"></param>
        /// <returns></returns>
        public long GetReferenceCodeIDByCodeName(string referenceCode)
        {
            // The query selects a long, so FirstOrDefault returns 0 when no non-deleted row has
            // this code. With no ordering, a duplicate code returns whichever matching row the
            // table yields first.
            var recordIdsDetails = (from SM_SYS_ReferenceCodes in _connection.Table<SM_SYS_ReferenceCodes>()
                                    where SM_SYS_ReferenceCodes.IsDeleted == false
                                    && SM_SYS_ReferenceCodes.ReferenceCode == referenceCode
                                    select SM_SYS_ReferenceCodes.ReferenceCodeId).FirstOrDefault();
            return recordIdsDetails;
        }

        /// <summary>
        /// This method is used to fetch the positional group details
        /// </summary>
        /// <returns></returns>
        public List<ReferenceCodesBO> GetAllPositionalGroupDropdownDetails()
        {
            // Passes parentId 0 and filterBy 1, so the result holds the top-level codes whose
            // ReferenceCategory equals NSPCCSConstants.PositionalGroup.
            var loadOrderTypeDDLModels = GetMasterDetailsByField(0, 1, NSPCCSConstants.PositionalGroup);
            return loadOrderTypeDDLModels;
        }

        public bool ValidateLogin(int userId=0)
        {
            bool loggedin = false;

            // Login counts as valid when at least one stored login response has a non-null
            // access_token. The token's value is not inspected, and userId plays no part in the
            // query.
            var validuser = _connection.Table<SM_Mob_LoginResponse>()
                            .Where(x => x.access_token != null)
                            .ToList();

            if (validuser.FirstOrDefault() != null)
            {
                loggedin = true;
            }
            return loggedin;
        }

        /// <summary>
		/// This method is used to Delete existing CDI Data after Successfull Synch
		/// </summary>
		/// <returns></returns>
		public static void DeleteCDIData(long projectId)
        {
            try
            {
                // Each Count() guard counts the whole table, not the project's rows, so a delete
                // is skipped only when the table is empty.
                if (_connection.Table<SM_CDI_ProjectVesselSchedule>().Count() > 0)
                {
                    _connection.Table<SM_CDI_ProjectVesselSchedule>().Delete(x => x.ProjectId == projectId);
                }

                if (_connection.Table<SM_CDI_ProjectTSSpecs>().Count() > 0)
                {
                    _connection.Table<SM_CDI_ProjectTSSpecs>().Delete(x => x.ProjectId == projectId);
                }

                if (_connection.Table<SM_CDI_MenuExtraTask>().Count() > 0)
                {
                    _connection.Table<SM_CDI_MenuExtraTask>().Delete(x => x.projectId == projectId);
                }

                if (_connection.Table<SM_CDI_HistoryOfLastAFApplication>().Count() > 0)
                {
                    // The history ids are collected before any delete, because the product rows
                    // are matched by HistoryAF_Id and could not be found once their parents were
                    // gone.
                    var histOfAFAppId = (from x in _connection.Table<SM_CDI_HistoryOfLastAFApplication>()
                                         where x.ProjectId == projectId
                                         select x.HistoryofLastAFId).ToList();

                    if (histOfAFAppId != null && histOfAFAppId.Count() > 0)
                    {
                        if (_connection.Table<SM_CDI_HistoryOfLastAFApplication_Product>().Count() > 0)
                        {
                            _connection.Table<SM_CDI_HistoryOfLastAFApplication_Product>().Delete(x => histOfAFAppId.Contains(x.HistoryAF_Id));
                        }

                        // Parent history rows are removed only when matching ids were found. If
                        // none were found, the project has no history rows to remove.
                        _connection.Table<SM_CDI_HistoryOfLastAFApplication>().Delete(x => x.ProjectId == projectId);
                    }
                }

                if (_connection.Table<SM_CDI_Project>().Count() > 0)
                {
                    // The project row goes last, after the rows that carry its ProjectId. The
                    // deletes are separate calls, so an exception partway leaves the earlier
                    // deletes in place and skips the rest.
                    _connection.Table<SM_CDI_Project>().Delete(x => x.ProjectId == projectId);
                }

            }


            catch (Exception e)
            {
                // The exception is only logged, and the caller cannot tell whether everything was
                // removed.
                TraceErrorLog(e);
            }
        }

        /// <summary>
        /// This method is used to Delete  Misc Data
        /// </summary>
        public static void DeleteMiscData(long projectId)
        {
            try
            {
                if (_connection.Table<SM_MISC_PDPMaster>().Count() > 0)
                {

                    // The PDPMasterId values are read first so the position details can be removed
                    // by master id before the masters themselves.
                    var PDPMasterIds = (from x in _connection.Table<SM_MISC_PDPMaster>()
                                        where x.ProjectId == projectId
                                        select x.PDPMasterId).ToList();
                    if (PDPMasterIds != null && PDPMasterIds.Count() > 0)
                    {
                        if (_connection.Table<SM_MISC_PDPPositionDetails>().Count() > 0)
                        {
                            _connection.Table<SM_MISC_PDPPositionDetails>().Delete(x => PDPMasterIds.Contains(x.PDPMasterId));
                        }

                        _connection.Table<SM_MISC_PDPMaster>().Delete(x => x.ProjectId == projectId);
                    }
                }
            }
            catch (Exception e)
            {
                TraceErrorLog(e);
            }
        }

        /// <summary>
        /// This method is used to Delete Folders and Media
        /// </summary>
        public static void DeleteMediaFolderData(long projectId)
        {
            try
            {
                // Folder sync rows need no child cleanup and are removed by ProjectId alone.
                if (_connection.Table<SM_ML_FolderSync>().Count() > 0)
                {
                    _connection.Table<SM_ML_FolderSync>().Delete(x => x.ProjectId == projectId);
                }

                if (_connection.Table<SM_ML_MediaLibrary>().Count() > 0)
                {
                    // ImageId values of the project's media entries select the ship-part image
                    // rows to remove.
                    var MediaIds = (from x in _connection.Table<SM_ML_MediaLibrary>()
                                    where x.ProjectId == projectId
                                    select x.ImageId).ToList();

                    if (MediaIds != null && MediaIds.Count() > 0)
                    {
                        if (_connection.Table<SM_ML_ShipPartImages>().Count() > 0)
                        {
                            _connection.Table<SM_ML_ShipPartImages>().Delete(x => MediaIds.Contains(x.ImageId));
                        }
                    }

                    // A second pass over the same library rows gathers DocumentId values, so
                    // documents linked to the project's media go as well.
                    var DocumentIds = (from x in _connection.Table<SM_ML_MediaLibrary>()
                                       where x.ProjectId == projectId
                                       select x.DocumentId).ToList();

                    if (DocumentIds != null && DocumentIds.Count() > 0)
                    {
                        if (_connection.Table<SM_ML_Documents>().Count() > 0)
                        {
                            _connection.Table<SM_ML_Documents>().Delete(x => DocumentIds.Contains(x.DocumentId));
                        }
                    }

                    // This runs whenever the library table is not empty, even when neither id list
                    // found rows, because the removal does not depend on the child deletes.
                    _connection.Table<SM_ML_MediaLibrary>().Delete(x => x.ProjectId == projectId);

                }
            }
            catch (Exception e)
            {
                TraceErrorLog(e);
            }
        }

        /// <summary>
        /// This method is used to Delete  Logs
        /// </summary>
        public static void DeleteLogs(long projectId)
        {
            try
            {
                if (_connection.Table<SM_Mobile_ErrorLogs>().Count() > 0)
                {

                    // Error_Id values are collected so conflict records tied to those errors are
                    // removed before the error logs.
                    var ErrorIds = (from x in _connection.Table<SM_Mobile_ErrorLogs>()
                                    where x.ProjectId == projectId
                                    select x.Error_Id).ToList();
                    if (ErrorIds != null && ErrorIds.Count() > 0)
                    {
                        if (_connection.Table<SM_Mob_ConflictRecords>().Count() > 0)
                        {
                            _connection.Table<SM_Mob_ConflictRecords>().Delete(x => ErrorIds.Contains(x.Error_Id));
                        }

                        _connection.Table<SM_Mobile_ErrorLogs>().Delete(x => x.ProjectId == projectId);
                    }
                }

            }
            catch (Exception e)
            {
                TraceErrorLog(e);
            }
        }

        /// <summary>
		/// This method is used to Delete existing PropertyMaps after Successfull Synch
		/// </summary>
		/// <returns></returns>
		public static void DeletePropertyMaps(long projectId)
        {
            try
            {
                // Tank data, hull map images and tank map rows are cleared before the property map
                // master rows. Each table is filtered by its own project-id column (ProjectID on
                // SM_IR_TankMapHLV).
                if (_connection.Table<SM_TankData_LLV>().Count() > 0)
                {
                    _connection.Table<SM_TankData_LLV>().Delete(x => x.ProjectId == projectId);
                }

                if (_connection.Table<SM_IR_HullMapImages>().Count() > 0)
                {
                    _connection.Table<SM_IR_HullMapImages>().Delete(x => x.ProjectId == projectId);
                }

                if (_connection.Table<SM_IR_TankMapHLV>().Count() > 0)
                {
                    _connection.Table<SM_IR_TankMapHLV>().Delete(x => x.ProjectID == projectId);
                }


                if (_connection.Table<SM_PM_PropertyMap_Master>().Count() > 0)
                {
                    // Master rows go last, after the related map tables.
                    _connection.Table<SM_PM_PropertyMap_Master>().Delete(x => x.ProjectId == projectId);

                }

            }
            catch (Exception e)
            {
                TraceErrorLog(e);
            }
        }



        /// <summary>
        /// This method is used to Delete existing IR Data after Successfull Synch
        /// </summary>
        /// <returns></returns>
        public static void DeleteIRData(long projectId)
        {
            try
            {
                if (_connection.Table<SM_IR_InspectionRecords>().Count() > 0)
                {
                    // InspectionRecordsID values for the project drive every child delete below.
                    // When the project has no inspection records, none of these tables is touched.
                    var IRIds = (from x in _connection.Table<SM_IR_InspectionRecords>()
                                 where x.ProjectId == projectId
                                 select x.InspectionRecordsID).ToList();
                    if (IRIds != null && IRIds.Count() > 0)
                    {
                        if (_connection.Table<SM_ML_TaskMediaMapping>().Count() > 0)
                        {
                            // Task media mappings are matched by TaskId against inspection record
                            // ids, so mappings whose TaskId equals one of these ids are removed.
                            _connection.Table<SM_ML_TaskMediaMapping>().Delete(x => IRIds.Contains(x.TaskId));
                        }

                        if (_connection.Table<SM_IR_Attendees>().Count() > 0)
                        {
                            _connection.Table<SM_IR_Attendees>().Delete(x => IRIds.Contains(x.InspectionRecordsID));
                        }

                        if (_connection.Table<SM_IR_Audio>().Count() > 0)
                        {
                            _connection.Table<SM_IR_Audio>().Delete(x => IRIds.Contains(x.InspectionRecordId));
                        }

                        if (_connection.Table<SM_IR_Steps>().Count() > 0)
                        {
                            _connection.Table<SM_IR_Steps>().Delete(x => IRIds.Contains(x.InspectionRecordId));
                        }

                        if (_connection.Table<SM_IR_InspectionFindings>().Count() > 0)
                        {
                            _connection.Table<SM_IR_InspectionFindings>().Delete(x => IRIds.Contains(x.InspectionRecordsID));
                        }


                        if (_connection.Table<SM_IR_AdditionalOperations>().Count() > 0)
                        {
                            _connection.Table<SM_IR_AdditionalOperations>().Delete(x => IRIds.Contains(x.InspectionRecordId));
                        }

                        if (_connection.Table<SM_IR_ProductsInfo>().Count() > 0)
                        {
                            // Product info ids are gathered before the product rows are deleted,
                            // because the AC component rows reference ProductInfoId and would be
                            // unreachable afterwards.
                            var ProductInfoIds = (from x in _connection.Table<SM_IR_ProductsInfo>()
                                                  where IRIds.Contains(x.InspectionRecordId)
                                                  select x.ProductsInfoId).ToList();
                            if (IRIds != null && IRIds.Count() > 0)
                            {
                                if (_connection.Table<SM_IR_AC_Component>().Count() > 0)
                                {
                                    // If ProductInfoIds is empty, Contains matches nothing and no
                                    // component rows are removed.
                                    _connection.Table<SM_IR_AC_Component>().Delete(x => ProductInfoIds.Contains(x.ProductInfoId));
                                }

                            }

                            // Runs after the component delete, so the product rows are removed
                            // only once the rows that point at them are gone.
                            _connection.Table<SM_IR_ProductsInfo>().Delete(x => IRIds.Contains(x.InspectionRecordId));
                        }

                        if (_connection.Table<SM_IR_SurfacePreparation>().Count() > 0)
                        {
                            _connection.Table<SM_IR_SurfacePreparation>().Delete(x => IRIds.Contains(x.InspectionRecordId));
                        }

                        if (_connection.Table<SM_BSR_BatchSummary>().Count() > 0)
                        {
                            // Batch summaries are matched by ProjectId, not by record id. Because
                            // this sits inside the inspection-record branch, they are cleared only
                            // when the project has at least one inspection record.
                            _connection.Table<SM_BSR_BatchSummary>().Delete(x => x.ProjectId == projectId);
                        }

                        if (_connection.Table<SM_IR_AC_AmbientConditions>().Count() > 0)
                        {
                            _connection.Table<SM_IR_AC_AmbientConditions>().Delete(x => IRIds.Contains(x.InspectionRecordId));
                        }
                        if (_connection.Table<SM_IR_CoatingDefects>().Count() > 0)
                        {
                            _connection.Table<SM_IR_CoatingDefects>().Delete(x => IRIds.Contains(x.InspectionRecordId));
                        }


                        if (_connection.Table<SM_IR_Measurements>().Count() > 0)
                        {
                            _connection.Table<SM_IR_Measurements>().Delete(x => IRIds.Contains(x.InspectionRecordId));
                        }

                        if (_connection.Table<SM_IR_MeasurementFindings>().Count() > 0)
                        {
                            _connection.Table<SM_IR_MeasurementFindings>().Delete(x => IRIds.Contains(x.InspectionRecordId));
                        }

                        if (_connection.Table<SM_IR_AC_DC>().Count() > 0)
                        {
                            // A row goes if either IRACID or IRDCID is one of the project's
                            // inspection record ids, so a row linked to this project on only one
                            // side is still removed.
                            _connection.Table<SM_IR_AC_DC>().Delete(x => IRIds.Contains(x.IRACID) || IRIds.Contains(x.IRDCID));
                        }


                        if (_connection.Table<SM_IR_AdditionalCoats>().Count() > 0)
                        {
                            _connection.Table<SM_IR_AdditionalCoats>().Delete(x => IRIds.Contains(x.InspectionRecordsID));
                        }

                        //Delete Inspection record list here to avoid Foreign Key Issue
                        if (_connection.Table<SM_IR_InspectionRecords>().Count() > 0)
                        {
                            // Filtered by ProjectId rather than by IRIds. The result is the same
                            // set, since IRIds was built from this same filter.
                            _connection.Table<SM_IR_InspectionRecords>().Delete(x => x.ProjectId == projectId);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TraceErrorLog(e);
            }
        }

        /// <summary>
        /// This method is used to Delete existing Master Data after Successfull Synch
        /// </summary>
        /// <returns></returns>
        public static void DeleteMasterData(long projectId)
        {
            try
            {
                if (_connection.Table<SM_ProjectPhase>().Count() > 0)
                {
                    // Phases, the sync-time keeper, recent edits and inspection progress are
                    // independent per-project tables, so their order here has no dependency.
                    _connection.Table<SM_ProjectPhase>().Delete(x => x.ProjectID == projectId);
                }

                if (_connection.Table<SM_Mob_SyncDateTimeKeeper>().Count() > 0)
                {
                    // SM_Mob_SyncDateTimeKeeper is also cleared in DeleteMobileData. Whichever
                    // runs second finds no rows for the project and removes nothing.
                    _connection.Table<SM_Mob_SyncDateTimeKeeper>().Delete(x => x.ProjectId == projectId);
                }

                if (_connection.Table<SM_SYS_RecentEdits>().Count() > 0)
                {
                    _connection.Table<SM_SYS_RecentEdits>().Delete(x => x.ProjectId == projectId);
                }

                if (_connection.Table<SM_IR_ProjectInspectionProgress>().Count() > 0)
                {
                    _connection.Table<SM_IR_ProjectInspectionProgress>().Delete(x => x.ProjectId == projectId);
                }
            }
            catch (Exception e)
            {
                TraceErrorLog(e);
            }
        }

        /// <summary>
        /// This method is used to Delete Mobile Data
        /// </summary>
        /// <returns></returns>
        public static void DeleteMobileData(long projectId)
        {
            try
            {
                // Members, reminders, the sync keeper and the project index entry are cleared by
                // ProjectId, with no child tables to handle first.
                if (_connection.Table<SM_Mob_ProjectMembers>().Count() > 0)
                {
                    _connection.Table<SM_Mob_ProjectMembers>().Delete(x => x.ProjectId == projectId);
                }

                if (_connection.Table<SM_Mob_ProjectReminders>().Count() > 0)
                {
                    _connection.Table<SM_Mob_ProjectReminders>().Delete(x => x.ProjectId == projectId);
                }

                if (_connection.Table<SM_Mob_SyncDateTimeKeeper>().Count() > 0)
                {
                    _connection.Table<SM_Mob_SyncDateTimeKeeper>().Delete(x => x.ProjectId == projectId);
                }

                if (_connection.Table<SM_Mob_IndexProjects>().Count() > 0)
                {
                    _connection.Table<SM_Mob_IndexProjects>().Delete(x => x.ProjectId == projectId);
                }

            }

            catch (Exception e)
            {
                TraceErrorLog(e);
            }
        }

        public static string GetAppVersion(long employeeId)
        {
            try
            {
                // If no user-detail row has this EmployeeId, FirstOrDefault yields null and
                // reading Latest_App_Version throws NullReferenceException, which is caught below.
                return _connection.Table<SM_Mob_UserDetails>().Where(x => x.EmployeeId == employeeId).FirstOrDefault().Latest_App_Version;
            }
            catch (Exception exc)
            {
                TraceErrorLog(exc);
                // On any failure the caller receives this literal text instead of a version, so a
                // caller must compare against it to tell the two apart.
                return "Error occured.";
            }

        }

        public static long GetCoatApplyCoreAssessment()
        {
            // Looks up the id of a fixed, non-deleted reference code. Unlike
            // GetReferenceCodeIDByCodeName, a missing code makes FirstOrDefault return null and
            // throws NullReferenceException, which is not caught here.
            return  _connection.Table<SM_SYS_ReferenceCodes>().
                Where(e => e.IsDeleted == false && (e.ReferenceCode == "ACCA8")).FirstOrDefault().ReferenceCodeId;
        }

        public static long GetCoatApplyCoreAssessmentActionTaken()
        {
            // Same lookup pattern for a different fixed code: it throws when the code is absent or
            // deleted, and with duplicates it returns the first row in table order.
            return  _connection.Table<SM_SYS_ReferenceCodes>().
                Where(e => e.IsDeleted == false && (e.ReferenceCode == "ACT12")).FirstOrDefault().ReferenceCodeId;
        }
    }
}
