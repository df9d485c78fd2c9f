using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Models;
using SQLite;
using Xunit;

namespace Sitemaster.Tests
{
    /// <summary>
    /// The error log and the project list's order on a fresh database file, as DataPath opens it.
    /// DBHelper keeps its connection in static fields, so these tests run one at a time.
    /// </summary>
    [Collection("Database")]
    public class DatabaseTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".db");
        private readonly SQLiteConnection connection;

        public DatabaseTests()
        {
            connection = new SQLiteConnection(path, storeDateTimeAsTicks: true);
            // Initialse keeps the first instance it made, so start from none.
            DBHelper.dBHelper = null;
            DBHelper.Initialse(connection);
        }

        public void Dispose()
        {
            connection.Close();
            File.Delete(path);
        }

        [Fact]
        public void TraceErrorLogWritesTheErrorWithItsStatus()
        {
            DBHelper.TraceErrorLog(new Exception("outer", new Exception("inner")), 7, "SMMobile/MasterData/GetAllTaskTypeCodes", IncompleteSyncStatus.SyncError);

            var log = connection.Table<SM_Mobile_ErrorLogs>().Single();
            Assert.Equal(IncompleteSyncStatus.SyncError, log.status);
            Assert.Equal(7, log.ProjectId);
            Assert.Equal("inner", log.Error_Message);
            Assert.True(log.IsActive);
            Assert.NotNull(log.ErrorRefId);
        }

        [Fact]
        public void DataConflictsOfAProjectGoToOneLog()
        {
            DBHelper.TraceErrorLog(new Exception("first"), 5, "", IncompleteSyncStatus.DataConflict, new List<long> { 11 }, "", "IR 11");
            DBHelper.TraceErrorLog(new Exception("second"), 5, "", IncompleteSyncStatus.DataConflict, null, ResourceConstants.ConflictCDIVesselData);

            var log = connection.Table<SM_Mobile_ErrorLogs>().Single();
            Assert.Equal("first", log.Error_Message);
            Assert.Null(log.ErrorRefId);
            var record = connection.Table<SM_Mob_ConflictRecords>().Single();
            Assert.Equal(log.Error_Id, record.Error_Id);
            Assert.Equal(11, record.WebInspectionRecordId);
            Assert.Equal(ResourceConstants.ConflictCDIVesselData, connection.Table<SM_Mob_ConflictModules>().Single(m => m.Error_Id == log.Error_Id).ModuleName);
        }

        [Fact]
        public async System.Threading.Tasks.Task IndexProjectsComeInRoleThenSyncOrder()
        {
            AutoMapper.AutoMapperBootstrapper.BootStrap();
            var synced = new DateTime(2026, 1, 2);
            connection.Insert(new SM_Mob_UserDetails { EmployeeId = 9 });
            connection.InsertAll(new[]
            {
                new SM_Mob_IndexProjects { ProjectId = 1, Role = "TSM", Status = "Open", EmployeeId = 9, LastSynced = synced },
                new SM_Mob_IndexProjects { ProjectId = 2, Role = "LCA", Status = "Open", EmployeeId = 9, LastSynced = synced },
                new SM_Mob_IndexProjects { ProjectId = 3, Role = "LCA", Status = "OPEN", EmployeeId = 9 },
                new SM_Mob_IndexProjects { ProjectId = 4, Role = "LCA", Status = "Open", EmployeeId = 9, LastSynced = synced.AddDays(1) },
                new SM_Mob_IndexProjects { ProjectId = 5, Role = "LCA", Status = "Closed", EmployeeId = 9 },
                new SM_Mob_IndexProjects { ProjectId = 6, Role = "LCA", Status = "Open", EmployeeId = 8 },
            });

            var projects = await new IndexController(new RecordingScreen(), System.Threading.CancellationToken.None).GetIndexProjects(false);

            // The user's open projects only: LCA before TSM; within a role, never-synced first, then the latest sync first.
            Assert.Equal(new long[] { 3, 4, 2, 1 }, projects.Select(p => p.ProjectId));
        }
    }
}
