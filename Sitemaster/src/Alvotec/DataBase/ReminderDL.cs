/*
 * Reads reminders from the local SQLite table and marks all of them as seen. Each method gets its
 * own connection from the SQLiteService registered with DependencyService. Both methods query only
 * rows with Id >= 0 and catch every exception, so no failure reaches callers.
 */
using Newtonsoft.Json;
using Alvotec.Controllers;
using Alvotec.Helpers;
using Alvotec.Models;
using Alvotec.Models.RestURLs;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Alvotec.DataBase
{
    public class ReminderDL
    {
        /*************************************************************************************
         * Description: Reads all reminders from the local database.
     **************************************************************************************/
        public List<RemindersBO> FetchReminderDetails()
        {
            List<RemindersBO> listreminders = new List<RemindersBO>();
            try
            {


                var connection = DependencyService.Get<SQLiteService>().GetConnection();

                var query = connection.Table<RemindersBO>().Where(t => t.Id >= 0);
                listreminders = query.ToList();

            }
            catch (Exception ex)
            {


            }
            // When the connection or the query throws, the empty list created at the start is
            // returned, never null.
            return listreminders;
        }

        public void SetAllRecord()
        {
            try
            {
                var connection = DependencyService.Get<SQLiteService>().GetConnection();
                var query = connection.Table<RemindersBO>().Where(t => t.Id >= 0);
                var remindersList = query.ToList();
                // Flags are set in memory on the fetched rows first, then every row is written
                // back with one UpdateAll call.
                remindersList.ForEach(c => c.IsSeen = true);
                connection.UpdateAll(remindersList);
            }
            catch (Exception ex)
            {


            }

        }
    }
}
