/*
 * Keeps one SQLite connection and one DBHelper instance in static fields, and serves as the app's
 * local data access layer. The first Initialse call stores the connection and creates every mapped
 * table, and later calls hand back the same instance. Initialse must therefore run with an open
 * connection before GetDBHelper or any query. The methods then read inspection records for a
 * project, upsert and read support team members by region, and list error logs that are not
 * deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using SQLite;
using Newtonsoft.Json;
using Sitemaster.Models.DataBaseModel;

namespace Sitemaster.DataBase
{
    public partial class DBHelper
    {
        /// <summary>
        /// The single shared instance; it is assigned only inside Initialse, and only while it is
        /// still null.
        /// </summary>
        public static DBHelper dBHelper;
        /// <summary>
        /// Static, so every method reads and writes through this same connection whichever instance
        /// calls it.
        /// </summary>
        public static SQLiteConnection _connection;
        public static int HullDivNum;
        public DBHelper()
        {
        }
        /// <summary>
        /// If no instance exists yet, this passes the stored _connection to Initialse. That field
        /// is null until Initialse has been called with a real connection, so the constructor's
        /// table creation would then run on a null connection.
        /// </summary>
        public static DBHelper GetDBHelper()
        {
            if (dBHelper == null)
            {
                dBHelper = Initialse(_connection);
            }
            return dBHelper;
        }

        /// <summary>
        /// Only the first call, while dBHelper is null, takes effect. Later calls ignore their
        /// argument and return the existing instance, so the first connection passed in stays in
        /// use.
        /// </summary>
        public static DBHelper Initialse(SQLiteConnection connection)
        {
            if (dBHelper == null)
            {
                // This must be set before the constructor runs, because the constructor creates
                // the tables through this static field, not through its parameter.
                _connection = connection;
                dBHelper = new DBHelper(connection);
            }
            return dBHelper;
        }

        /// <summary>
        /// sqlite-net CreateTable creates the table for each model type when it is not there yet,
        /// so running this on an existing database keeps its rows.
        /// </summary>
        private DBHelper(SQLiteConnection connection)
        {

            _connection.CreateTable<Users>();
            _connection.CreateTable<SM_Mob_LoginResponse>();
            _connection.CreateTable<AppState>();
            _connection.CreateTable<SM_Mob_ProjectMembers>();
            _connection.CreateTable<SM_IR_Attendees>();
            _connection.CreateTable<SM_IR_Steps>();
            _connection.CreateTable<SM_ML_ShipPartImages>();
            _connection.CreateTable<SM_ML_MediaLibrary>();
            _connection.CreateTable<SM_ML_TaskMediaMapping>();
            _connection.CreateTable<SM_IR_InspectionFindings>();
            _connection.CreateTable<SM_IR_AdditionalOperations>();
            _connection.CreateTable<SM_IR_CoatingDefects>();
            _connection.CreateTable<SM_IR_AC_AmbientConditions>();
            _connection.CreateTable<SM_IR_Measurements>();
            _connection.CreateTable<SM_IR_MeasurementFindings>();
            _connection.CreateTable<SM_IR_SurfacePreparation>();
            _connection.CreateTable<SM_IR_InspectionRecords>();
            _connection.CreateTable<SM_IR_ProductsInfo>();
            _connection.CreateTable<SM_IR_AC_Component>();
            _connection.CreateTable<SM_SYS_Config>();
            _connection.CreateTable<SM_MD_Products>();
            _connection.CreateTable<SM_PM_LLVImages>();
            _connection.CreateTable<SM_CompanyMaster>();
            _connection.CreateTable<SM_CountryMaster>();
            _connection.CreateTable<SM_SYS_SDMScheme>();
            _connection.CreateTable<SM_INT_Competitor>();
            _connection.CreateTable<SM_SYS_UserAccess>();
            _connection.CreateTable<SM_IR_TankLLVImages>();
            _connection.CreateTable<SM_IR_TaskTypeCodes>();
            _connection.CreateTable<SM_IR_TankMapHLV>();
            _connection.CreateTable<SM_MD_ProductThinner>();
            _connection.CreateTable<SM_PM_BreadthwayMenu>();
            _connection.CreateTable<SM_FactorySitesMaster>();
            _connection.CreateTable<SM_INT_CompetitorName>();
            _connection.CreateTable<SM_MD_ProductPackSize>();
            _connection.CreateTable<SM_SYS_ReferenceCodes>();
            _connection.CreateTable<SM_SYS_ImageCompression>();
            _connection.CreateTable<SM_SYS_SystemPositionsCodes>();
            _connection.CreateTable<SM_IR_TaskTypeCodes_MinorSystems>();
            _connection.CreateTable<SM_IR_Audio>();
            _connection.CreateTable<SM_Mob_IndexProjects>();
            _connection.CreateTable<SM_Mob_UserDetails>();
            _connection.CreateTable<SM_SS_SystemPositions>();
            _connection.CreateTable<SM_IR_HullMapImages>();
            _connection.CreateTable<SM_SYS_RecentEdits>();
            _connection.CreateTable<SM_SYS_FreeTextCntrl>();
            _connection.CreateTable<SM_SS_SiteSpecMenu>();
            _connection.CreateTable<SM_SS_MainCoatingSystems>();
            _connection.CreateTable<SM_SS_MainSystemCoats>();
            _connection.CreateTable<SM_SS_MinorSystemCoats>();
            _connection.CreateTable<SM_SS_MinorSystems>();
            _connection.CreateTable<SM_SS_QualityVerification>();
            _connection.CreateTable<SM_SS_RecoatTimes>();
            _connection.CreateTable<SM_SS_SiteSpec>();
            _connection.CreateTable<SM_SS_SiteSpecMain>();
            _connection.CreateTable<SM_SS_SurfacePrepSteps>();
            _connection.CreateTable<SM_SS_SurfacePrepStepsNotes>();
            _connection.CreateTable<SM_SS_Products>();
            _connection.CreateTable<SM_SYS_ReqRecNotes>();
            _connection.CreateTable<SM_Mob_SyncDateTimeKeeper>();
            _connection.CreateTable<SM_TankData_LLV>();
            // The namespace is spelled out, so this table is mapped from the DBModels type of that
            // name.
            _connection.CreateTable<Models.DBModels.SM_TankData_LLVImages>();
            _connection.CreateTable<SM_BSR_BatchSummary>();
            _connection.CreateTable<SM_IR_AdditionalCoats>();
            _connection.CreateTable<SM_IR_AC_DC>();
            _connection.CreateTable<SM_ML_FolderSync>();
            _connection.CreateTable<SM_IR_ProjectInspectionProgress>();
            _connection.CreateTable<SM_ProjectPhase>();
            _connection.CreateTable<SM_ML_Documents>();
            _connection.CreateTable<SM_MISC_PDPMaster>();
            _connection.CreateTable<SM_MISC_PDPPositionDetails>();
            _connection.CreateTable<SM_CDI_Project>();
            _connection.CreateTable<SM_CDI_ProjectVesselSchedule>();
            _connection.CreateTable<SM_CDI_ProjectTSSpecs>();
            _connection.CreateTable<SM_CDI_MenuExtraTask>();
            _connection.CreateTable<SM_CDI_HistoryOfLastAFApplication>();
            _connection.CreateTable<SM_CDI_HistoryOfLastAFApplication_Product>();
            _connection.CreateTable<SM_CDI_ProjectVessel>();
            _connection.CreateTable<SM_INT_Competitor>();
            _connection.CreateTable<SM_Mob_ProjectReminders>();
            _connection.CreateTable<SM_Mobile_ErrorLogs>();
            _connection.CreateTable<SM_Mob_ConflictRecords>();
            _connection.CreateTable<SM_SYS_SupportTeam>();
            _connection.CreateTable<SM_INT_HRMS_Employee>();
            _connection.CreateTable<SM_PM_PropertyMap_Master>();
            _connection.CreateTable<SM_MD_ProductsImmersionTemperature>();
            _connection.CreateTable<SM_Mob_ConflictModules>();
            _connection.CreateTable<SM_Mob_TermsOfUse>();
            _connection.CreateTable<ProjectSwitchData>();

        }

        /// <summary>
        /// Returns every inspection record stored for the project, or an empty list when there are
        /// none.
        /// </summary>
        public List<SM_IR_InspectionRecords> GetInspectionRecords(long projectId)
        {
            return _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId).ToList();
        }
        /// <summary>
        /// Only the record IDs are selected, so callers can take the list's Count without loading
        /// whole rows.
        /// </summary>
        public List<long> GetIRCount(long projectId)
        {
            return _connection.Table<SM_IR_InspectionRecords>().Where(x => x.ProjectId == projectId).Select(x=>x.InspectionRecordsID).ToList();
        }

        /// <summary>
        /// Upserts each member, keyed on the pair EmployeeId and RegionId, so the same employee
        /// listed under two regions is stored as two rows. No transaction is used: if an item
        /// fails, the rows written before it stay saved and the rest of the list is skipped.
        /// </summary>
        internal void SaveSuportTeamData(List<SupportTeamMemberDataBO> lstsupportTeamData)
        {
            try
            {
                foreach (var item in lstsupportTeamData)
                {

                    //Map to a local list  
                    var STD = new SM_SYS_SupportTeam()
                    {
                        EmployeeId = item.EmployeeId,
                        RegionId = item.RegionId,
                        RegionName = item.RegionName,
                        CountryId = item.CountryId,
                        CountryName = item.CountryName,
                        CompanyEmail = item.Email,
                        FullName = item.FullName,
                        SkypeId = item.SkypeName,
                        PhoneNo = item.PhoneNumber,
                        IsSuperUser = item.IsSuperUser,
                        CreateDate = item.CreateDate,
                        UpdateDate = item.UpdateDate,
                        FirstName = item.FirstName,
                        LastName = item.LastName,
                    };

                    // Matches on both keys, so a member who moves to another region gets a new row
                    // rather than an update of the old one.
                    var availableRecord = _connection.Table<SM_SYS_SupportTeam>().Where(a => a.EmployeeId == item.EmployeeId && a.RegionId == item.RegionId).FirstOrDefault();

                    if (availableRecord == null)
                    {
                        _connection.Insert(STD);
                    }
                    else
                    {
                        // Copies the stored row's Id onto the freshly mapped object, so Update
                        // writes over that row instead of leaving a second copy.
                        STD.Id = availableRecord.Id;
                        _connection.Update(STD);
                    }
                }
            }
            catch (Exception ex)
            {

                // The exception is logged and not rethrown, so the caller does not learn that the
                // save stopped early.
                TraceErrorLog(ex, 0, "", IncompleteSyncStatus.SyncError, null, "", "");
            }

        }

        internal List<SupportTeamMemberDataBO> GetSupportTeamData(long regionId)
        {
            // Rows count only when IsSuperUser has a value, true or false, and are sorted by
            // country, then by creation date. Only the contact fields are copied, so RegionId and
            // the other fields keep their defaults in the result.
            var supportTeamList = _connection.Table<SM_SYS_SupportTeam>().Where(ST => ST.RegionId == regionId && ST.IsSuperUser != null ).OrderBy(ST=>ST.CountryName).ThenBy(ST => ST.CreateDate).Select(ST => new SupportTeamMemberDataBO
            {
               FullName = ST.FullName,
               CountryName = ST.CountryName,
               PhoneNumber = ST.PhoneNo,
               SkypeName = ST.SkypeId,
               Email = ST.CompanyEmail               
             }).ToList();

            return supportTeamList;
        }
        /// <summary>
        /// Builds a list with one entry per distinct RegionId, carrying that region's name and
        /// sorted by name. For example, stored rows (1, "Asia"), (2, "Europe"), (1, "Asia") give
        /// two entries, Asia then Europe. An empty table gives an empty list.
        /// </summary>
        internal List<SupportTeamMemberDataBO> GetRegion()
        {
           var SM_SYS_SupportTeamList =  _connection.Table<SM_SYS_SupportTeam>().ToList();

            var Region = new List<SupportTeamMemberDataBO>();

            foreach(var item in SM_SYS_SupportTeamList)
            {
                // Runs one query for each stored row and takes the first row found for that
                // region, so a region's name comes from whichever of its rows is returned first.
                var regionDetail = _connection.Table<SM_SYS_SupportTeam>().Where(W => W.RegionId == item.RegionId).
                    Select(STD => new
                    SupportTeamMemberDataBO
                    {
                        RegionId = STD.RegionId,
                        RegionName = STD.RegionName
                    }).FirstOrDefault();

                // Adds the region only if its RegionId is not yet in the list, which removes the
                // duplicates left by rows that share a region.
                if(Region.Where(x=>x.RegionId == regionDetail.RegionId).Count() == 0)
                {
                    Region.Add(regionDetail);
                }
            }
            Region = Region.OrderBy(o=>o.RegionName).ToList();
            return Region;
        }

        /// <summary>
        /// Returns the project's non-deleted logs together with the non-deleted logs stored with
        /// ProjectId 0, which are therefore included whatever project is asked for.
        /// </summary>
        internal List<SM_Mobile_ErrorLogs> GetNewlyAddedErrorLogData(long projectId)
        {
            return _connection.Table<SM_Mobile_ErrorLogs>().Where(x => x.IsDeleted == false && (x.ProjectId == projectId || x.ProjectId == 0)).ToList();
        }
    }
}
