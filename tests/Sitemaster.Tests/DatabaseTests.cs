using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Models;
using SQLite;
using Xunit;

namespace Sitemaster.Tests
{
    /// <summary>
    /// The project list's order on a fresh database file, as DataPath opens it.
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

        /// <summary>
        /// A sync bringing a new scheme after the schemes table has rows stores it.
        /// </summary>
        [Fact]
        public void ANewSchemeFromALaterSyncIsStored()
        {
            DBHelper.GetDBHelper().SaveCascadingData(new List<SM_SYS_SDMScheme> { new SM_SYS_SDMScheme { SchemeId = 1, SchemeData = "a" } });
            DBHelper.GetDBHelper().SaveCascadingData(new List<SM_SYS_SDMScheme> { new SM_SYS_SDMScheme { SchemeId = 1, SchemeData = "b" }, new SM_SYS_SDMScheme { SchemeId = 2, SchemeData = "c" } });

            Assert.Equal(new[] { "b", "c" }, connection.Table<SM_SYS_SDMScheme>().OrderBy(x => x.SchemeId).Select(x => x.SchemeData));
        }
    }
}
