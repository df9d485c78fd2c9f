using System;
using System.IO;
using System.Linq;
using Sitemaster.DataBase;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using SQLite;
using Xunit;

namespace Sitemaster.Tests.InspectionRecords
{
    /// <summary>
    /// A fresh local database as a synced project leaves it: the inspector, a site spec with one
    /// main position that has had its coating condition survey, the task types in work-step order and the reference codes
    /// the record controllers look up. DBHelper keeps its connection in static fields, so each
    /// test gets its own file.
    /// </summary>
    public class IRFixture : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), "sitemaster-ir-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly SQLiteConnection connection;

        public const long ProjectId = 4001;
        public const long EmployeeId = 9001;
        public const long PersonId = 9101;
        public const long MainPosition = 601;

        public IRFixture()
        {
            connection = new SQLiteConnection(path, storeDateTimeAsTicks: true);
            DBHelper.dBHelper = null;
            DBHelper.Initialse(connection);
            AutoMapper.AutoMapperBootstrapper.BootStrap();
            var db = DBHelper._connection;
            db.InsertOrReplace(new SM_Mob_UserDetails { EmployeeId = EmployeeId, FullName = "Ida Inspector" });
            db.InsertOrReplace(new SM_Mob_ProjectMembers { PersonId = PersonId, ProjectId = ProjectId, EmployeeId = EmployeeId, FirstName = "Ida", LastName = "Inspector", Name = "Ida Inspector" });
            db.Insert(new SM_CDI_ProjectTSSpecs { ProjectId = ProjectId, CAName = EmployeeId, IsAssign = false });
            db.InsertOrReplace(new SM_SS_SiteSpecMenu { ProjectId = ProjectId, SiteSpecId = 501, SiteSpecMainId = 1, RevisionNumber = 1, SequenceNumber = 1 });
            db.Insert(new SM_SS_SystemPositions { ProjectId = ProjectId, SiteSpecId = 501, IrSysPosId = MainPosition, MainCoatingSystemId = 701, PositionalGroup = Code("SPGEI", "PositionalGroup"), SubPosition1 = 1, LVUploadId = 1, SysPosEstArea = 200 });
            string[] taskTypes = { "FWCSR:FW_CLEAN", "AFPSR:AFP_SURVEY", "CCSSR:CC_SURVEY", "SRPSR:SURF_PREP", "ACSR1:COAT_1_APPLY", "DCSR1:COAT_1_DRY", "FISNP:FINAL" };
            for (int i = 0; i < taskTypes.Length; i++)
            {
                var parts = taskTypes[i].Split(':');
                db.InsertOrReplace(new SM_IR_TaskTypeCodes { TaskTypeCodesId = i + 1, ReferenceCodeId = Code(parts[0], "TaskType"), TaskTypeName = parts[1], TaskSequence = i + 1 });
            }
            // The main position has had its coating condition survey.
            db.Insert(new SM_IR_InspectionRecords { ProjectId = ProjectId, SSISystemPositionId = MainPosition, TaskTypeCode = Code("CCSSR"), InspectionProgress = 100, WorkstepProgressed = true, IsDeleted = false, InspectionDate = DateTime.Today.AddDays(-7), StartTime = new TimeSpan(8, 0, 0), Duration = new TimeSpan(1, 0, 0), CreatedDate = DateTime.Today.AddDays(-7) });
            foreach (var subPhase in new[] { "SPSIS", "SPSPS", "SPAIS", "SPFIS", "SPFIF" })
            {
                db.Insert(new SM_ProjectPhase { ProjectID = ProjectId, PhaseID = Code("PHTIP", "FilePhase"), SubPhaseID = Code(subPhase, "FileSubPhase") });
            }
            Code(RCDL.ADD_OPS_OTHERS_DC, "AdditionalContractorOpn:DC");
            Code(RCDL.SP_M_Others, "Measurements-tests:SurfacePrp");
            Code("CDC16", "Coating Defects-DC");
            Code("VDI18", "Coating Defects");
            Code(RCDL.ADDITIONAL_OPERATION_OTHERS, "AdditionalContractorOpn:SurfacePrp");
            Code(RCDL.EXENT_VALUE_100, "IRExtentPercentage", "100");
        }

        public void Dispose()
        {
            connection.Close();
            File.Delete(path);
        }

        /// <summary>
        /// Id of a reference code, stored on first use.
        /// </summary>
        public static long Code(string code, string category = "TaskType", string value = null)
        {
            var row = DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Where(x => x.ReferenceCode == code).FirstOrDefault();
            if (row == null)
            {
                long id = 100 + DBHelper._connection.Table<SM_SYS_ReferenceCodes>().Count();
                row = new SM_SYS_ReferenceCodes { ReferenceCodeId = id, ReferenceCode = code, ReferenceCategory = category, Value = value ?? code, IsDeleted = false };
                DBHelper._connection.Insert(row);
            }
            return row.ReferenceCodeId;
        }

        /// <summary>
        /// Points the app's current selection at a position and task type, as the position
        /// screens do before a record screen opens.
        /// </summary>
        public static void Select(long position, string taskType)
        {
            Utility.DataFlowClass.ProjectId = ProjectId;
            Utility.DataFlowClass.SystemId = position;
            Utility.DataFlowClass.TaskTypeCode = Code(taskType);
        }
    }
}
