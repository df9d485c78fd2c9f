/*
 * Gives callers reminder data by creating a new ReminderDL on every call, which either passes its
 * list through, marks all rows seen, or counts reminders.
 */
using Sitemaster.Models;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.Controllers
{
    public class RemindersController
    {
        public RemindersController()
        {

        }
		public int GetReminderCount() 
        {

            List<RemindersBO> reminderList = new List<RemindersBO>();

			DataBase.ReminderDL remindersDL = new DataBase.ReminderDL();
			reminderList = remindersDL.FetchReminderDetails();

			int count = 0;
            if (reminderList != null)
            {
				// Only reminders with ReminderId 3 drop out of the count once seen, and all others
				// count whether seen or not: 5 rows, 2 of them ReminderId 3 and seen, gives 3.
				int timeReminderCount = reminderList.Where(x => x.ReminderId == 3 && x.IsSeen == true).ToList().Count;
                count = reminderList.Count - timeReminderCount;
            }
			return count;
		}

        public void AllRecordSeen()
        {
            DataBase.ReminderDL remindersDL = new DataBase.ReminderDL();
            remindersDL.SetAllRecord();
        }

        public List<RemindersBO> GetRemindersList()
        {
            DataBase.ReminderDL remindersDL = new DataBase.ReminderDL();
            return remindersDL.FetchReminderDetails();
        }
    }

}
