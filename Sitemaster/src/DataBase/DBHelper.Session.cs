/*
 * Reads and writes session data in the local SQLite database through the shared connection: app
 * state, the login response, user details, Users rows and error log flags. Saving a login response
 * clears earlier ones first, so only the newest token row remains.
 */
using Sitemaster.Models;
using Sitemaster.Models.DataBaseModel;
using Sitemaster.Models.DBModels;
using SQLite;
using SQLiteNetExtensions.Extensions;
using System;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class DBHelper
    {
        internal void UpdateErrorLog(long projectId) {
           // Matches undeleted logs for this project plus those with ProjectId 0, then flags each
           // one deleted with its own update, so the rows stay in the table.
           var eLogs = _connection.Table<SM_Mobile_ErrorLogs>().Where(a => !a.IsDeleted && ((a.ProjectId == projectId) || (a.ProjectId == 0))).ToList();
            foreach (var e in eLogs) {
                e.IsDeleted = true;
                _connection.Update(e);
            }
        }

        public void SaveAppState(AppState appState)
        {
            try
            {
                // Inserts only when the table is empty; otherwise Update writes to the row whose
                // primary key matches appState.
                if (_connection.Table<AppState>().FirstOrDefault() == null)
                {
                    _connection.Insert(appState);
                }
                else
                {
                    _connection.Update(appState);
                }
            }
            catch (Exception)
            {

            }

        }

        public AppState GetAppState()
        {
            return _connection.Table<AppState>().FirstOrDefault();
        }

        public void DeleteAppState()
        {
            _connection.DeleteAll<AppState>();
        }

        public void SaveLoginResponse(SM_Mob_LoginResponse token)
        {
            // Clearing first keeps exactly one login response row after the insert.
            DeleteLoginResponse();
            _connection.Insert(token);
            // SaveTermsOfUse runs only when no user details rows exist yet.
            if (!_connection.Table<SM_Mob_UserDetails>().Any())
            {
                SaveTermsOfUse();
            }
        }

        public SM_Mob_LoginResponse GetLoginResponse()
        {
            return _connection.Table<SM_Mob_LoginResponse>().FirstOrDefault();
        }

        public void DeleteLoginResponse()
        {
            _connection.DeleteAll<SM_Mob_LoginResponse>();
        }

        public void DeleteUserDeatails()
        {
            _connection.DeleteAll<SM_Mob_UserDetails>();
        }

        public void SaveToTable(Users obj)
        {
            _connection.Insert(obj);
        }

        public void DeleteFromTable(Users obj)
        {
            _connection.Delete(obj);

        }
        public string GetData()
        {
            var table = _connection.Table<Users>();
            string data = null;
            // Each pass overwrites data, so the last row's UserName is returned, or null for an
            // empty table.
            foreach (var item in table)
            {
                data = item.UserName;

            }
            return data;
        }
    }
}
