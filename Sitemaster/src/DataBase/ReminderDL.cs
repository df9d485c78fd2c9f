/*
 * Builds, stores and clears per-project reminders for the logged-in employee in the local tables
 * reached through _connection. FetchReminderDetails starts from that employee's open projects
 * whose sync is complete. It raises three kinds of reminder: 1 for a stale sync, 2 for a stale
 * assignment and 3 for SAR advice. It upserts them into SM_Mob_ProjectReminders, then reads back
 * every non-deleted reminder to return a display list. UpdateReminders removes reminders by
 * setting IsDelete rather than deleting rows, and SetAllRecord only flips IsSeen. Rows in that
 * table are matched by ProjectId plus ReminderId among rows whose IsDelete is false.
 */
using Sitemaster.Models;
using Sitemaster.Models.DBModels;
using AutoMapper;
using System;
using System.Collections.Generic;
using System.Linq;

#region ReminderDL Class...
/// <summary>
/// Create new class inherited from the DBHelper
/// </summary>
/// 
namespace Sitemaster.DataBase
{
    /// <summary>
    /// Data-layer class that uses the _connection and TraceErrorLog members it gets from DBHelper.
    /// </summary>
    public class ReminderDL : DBHelper
    {
        #region FetchReminderDetails...
        /// <summary>
        /// FetchReminderDetails method fetch the reminders data
        /// </summary>
        /// <returns>reminders bo list</returns>
        public List<RemindersBO> FetchReminderDetails()
        {
            try
            {
                // The EmployeeId of the first user-details row. With no rows this is the type's
                // default, and the loggedInUserId != 0 test below then leaves syncProject empty,
                // so nothing is raised.
                var loggedInUserId = (from a in _connection.Table<SM_Mob_UserDetails>().ToList() select a.EmployeeId).FirstOrDefault();
                DateTime CurrentDate = DateTime.Now;

                List<RemindersBO> remindersBOList = new List<RemindersBO>();
                RemindersBO remindersBOListSync = new RemindersBO();

                // Status is compared case-insensitively, so "OPEN" and "open" both match. These
                // projects are the only ones any reminder kind or the final read-back can refer
                // to.
                List<SM_Mob_IndexProjects> syncProject = (from a in _connection.Table<SM_Mob_IndexProjects>() where a.IsSyncCompleted == true &&
                                                          (a.Status.ToUpper() == "Open".ToUpper()) && a.EmployeeId == loggedInUserId && loggedInUserId!= 0 select a).ToList<SM_Mob_IndexProjects>();
                foreach (var item in syncProject)
                {
                    TimeSpan dateDifference = CurrentDate.Subtract(item.LastSynced);
                    // Age in whole hours, counting each day as 24. For example, 1 day 3 hours
                    // gives 27, which raises reminder 1. Minutes are dropped, so 23 h 59 m gives
                    // 23 and raises nothing.
                    if (((dateDifference.Days) * 24) + (dateDifference.Hours) >= 24)
                    {
                        remindersBOListSync = new RemindersBO
                        {
                            ProjectId = item.ProjectId,
                            ProjectName = item.ProjectName,
                            Hours = 0,
                            ReminderId = 1,
                            IsSeen = false,
                            CreateDate = DateTime.Now
                        };
                        remindersBOList.Add(remindersBOListSync);
                    }
                }

                // Project ids that limit the reminder 3 and reminder 2 queries and the final
                // read-back.
                var SyncedProjectList = syncProject.Select(x => x.ProjectId).ToList();

                //Reminder 3
                var unAssignedProject = _connection.Table<SM_CDI_Project>().Where(a => a.AdviceFromSAR != null && a.AdviceFromSAR != string.Empty
                                                                                       && SyncedProjectList.Contains(a.ProjectId)).ToList();
                // Reminder 3 has no age test. Every project row with non-empty AdviceFromSAR gets
                // one.
                foreach (var item in unAssignedProject)
                {
                    // FirstOrDefault cannot return null here, because the query above only keeps
                    // ids taken from syncProject.
                    string projectName = syncProject.Where(x => x.ProjectId == item.ProjectId).FirstOrDefault().ProjectName;
                    remindersBOListSync = new RemindersBO
                    {
                        ProjectId = item.ProjectId,
                        ProjectName = projectName,
                        Hours = 0,
                        ReminderId = 3,
                        IsSeen = false,
                        CreateDate = DateTime.Now,
                        MobileUpdatedDate = DateTime.Now
                    };
                    remindersBOList.Add(remindersBOListSync);
                }

                //Reminder 2
                var previousAssignProject = _connection.Table<SM_CDI_ProjectTSSpecs>().Where(a => (a.CAName == (long?)loggedInUserId && SyncedProjectList.Contains(a.ProjectId)) && (a.IsAssign == true)).ToList();
                foreach (var item in previousAssignProject)
                {
                    string projectName = syncProject.Where(x => x.ProjectId == item.ProjectId).FirstOrDefault().ProjectName;
                    // A null MobileUpdatedDate becomes DateTime.MinValue, so its age is huge and
                    // reminder 2 is always raised for that row.
                    DateTime itemTime = item.MobileUpdatedDate.GetValueOrDefault();

                    // The current time is turned into UTC before subtracting here, while reminder
                    // 1 subtracts in local time.
                    TimeSpan dateDifference = CurrentDate.ToUniversalTime().Subtract(Convert.ToDateTime(itemTime));
                    if (((dateDifference.Days) * 24) + (dateDifference.Hours) >= 24)
                    {
                        remindersBOListSync = new RemindersBO
                        {
                            ProjectId = item.ProjectId,
                            ProjectName = projectName,
                            Hours = 0,
                            ReminderId = 2,
                            IsSeen = false,
                            CreateDate = DateTime.Now,
                            MobileUpdatedDate = DateTime.Now
                        };
                        remindersBOList.Add(remindersBOListSync);
                    }
                }

                //Save all reminder in DB
                List<SM_Mob_ProjectReminders> projectReminders = Mapper.Map<List<RemindersBO>, List<SM_Mob_ProjectReminders>>(remindersBOList);

                // Each mapped reminder is inserted when no live row with the same project and kind
                // exists, and updated otherwise. Repeated calls therefore do not pile up
                // duplicates.
                if (projectReminders != null)
                {
                    foreach (var item in projectReminders)
                    {
                        // The lookup ignores IsDelete true rows. A reminder that was soft-deleted
                        // and is raised again is inserted as a fresh row.
                        var reminderResult = _connection.Table<SM_Mob_ProjectReminders>().Where(a => a.ProjectId == item.ProjectId
                                                                                                  && a.ReminderId == item.ReminderId
                                                                                                  && a.IsDelete == false).FirstOrDefault();
                        if (reminderResult == null)
                        {
                            // CreateDate is set only on insert. The age shown later is measured
                            // from this value.
                            item.CreateDate = DateTime.Now;
                            item.UpdateDate = DateTime.Now;
                            _connection.Insert(item);
                        }
                        else
                        {
                            item.UpdateDate = DateTime.Now;
                            // This assigns back the same ReminderId the lookup matched on.
                            item.ReminderId = reminderResult.ReminderId;
                            _connection.Update(item);
                        }
                    }
                }

                // The read-back takes every live reminder for the synced projects, not just those
                // raised in this call. A reminder stays listed until UpdateReminders soft-deletes
                // it.
                var reminders = _connection.Table<SM_Mob_ProjectReminders>().Where(x => x.IsDelete == false && x.ProjectId != null && SyncedProjectList.Contains((long)x.ProjectId)).ToList();
                remindersBOList = Mapper.Map<List<SM_Mob_ProjectReminders>, List<RemindersBO>>(reminders);
                List<RemindersBO> remindersBOListNew = new List<RemindersBO>();
                foreach (var item in remindersBOList)
                {
                    // The display name is taken from the first index-project row with the same
                    // ProjectId, or null if there is none.
                    item.ProjectName = (from a in _connection.Table<SM_Mob_IndexProjects>() where a.ProjectId == item.ProjectId select a).ToList().Select(a => a.ProjectName).FirstOrDefault();
                    // Whole days are counted as 24 hours each, so an age of 2 days 5 hours gives 53;
                    // this is the value the list is sorted by.
                    item.Hours = ((CurrentDate - item.CreateDate).Days * 24) + (CurrentDate - item.CreateDate).Hours;
                    if (item.Hours < 0)
                    {
                        item.Hours = 0;
                    }
                    // ReminderText holds a key string for each kind. Any id other than 1, 2 or 3
                    // leaves the text unset.
                    if (item.ReminderId == 1)
                    {
                        item.ReminderText = "ProjectFile_Reminder";
                    }
                    if (item.ReminderId == 2)
                    {
                        item.ReminderText = "ManDays_Reminder";
                    }
                    if (item.ReminderId == 3)
                    {
                        item.ReminderText = "SARAdvice_Reminder";
                    }
                    remindersBOListNew.Add(item);
                }

                List<long> projectIds = new List<long>();

                foreach (var item in remindersBOListNew)
                {
                    // Looks up the role from the first matching index-project row. When there is
                    // no row, role is null.
                    string role = _connection.Table<SM_Mob_IndexProjects>().Where(a => a.ProjectId == item.ProjectId).Select(a => a.Role)
                                             .FirstOrDefault();

                    // Both tests check for an empty string, so a null role does not exclude the
                    // project.
                    if (role == "" || role == string.Empty)
                    {
                        projectIds.Add(item.ProjectId);
                    }
                }
                // Every reminder of a project with an empty role is dropped. The rest are sorted
                // by ascending Hours, so the youngest reminder comes first.
                remindersBOListNew = remindersBOListNew.Where(p => !projectIds.Contains(p.ProjectId)).OrderBy(x => x.Hours).ToList<RemindersBO>();

                return remindersBOListNew;
            }
            catch (Exception ex)
            {
                // Any failure is logged and null is returned. Callers must handle null as well as
                // an empty list.
                TraceErrorLog(ex, 0, "FetchReminderDetails", IncompleteSyncStatus.OtherError, null);
                return null;
            }
        }
        #endregion

        #region SetAllRecord...
        /// <summary>
        /// Set all rercord as read
        /// </summary>
        public void SetAllRecord()
        {
            try
            {
                // Marks every unseen, live reminder as seen, across all projects. Each row is
                // written with its own Update call.
                var allReminders = _connection.Table<SM_Mob_ProjectReminders>().Where(x => x.IsSeen == false && x.IsDelete == false).ToList();
                allReminders.ForEach(c =>
                {
                    c.IsSeen = true;
                    _connection.Update(c);
                });
            }
            catch (Exception ex)
            {
                TraceErrorLog(ex, 0, "SetAllRecord", IncompleteSyncStatus.OtherError, null);
            }
        }
        #endregion

        #region UpdateReminders...
        /// <summary>
        /// UpdateReminders method update the reminder
        /// </summary>
        /// <param name="ProjectId">long type parmater</param>
        /// <param name="IsSync">bool type parameter</param>
        public void UpdateReminders(long ProjectId, bool IsSync)
        {
            DateTime CurrentDate = DateTime.Now;
            TimeSpan difference;
            try
            {
                // IsSync false clears the live reminder 2 for the project by setting IsDelete.
                if (IsSync == false)
                {
                    var reminderResult = _connection.Table<SM_Mob_ProjectReminders>().Where(x => x.ProjectId == ProjectId && x.IsDelete == false && x.ReminderId == 2).FirstOrDefault();
                    if (reminderResult != null)
                    {
                        reminderResult.IsDelete = true;
                        _connection.Update(reminderResult);
                    }
                }
                else
                if (IsSync == true)
                {
                    // This repeats the user and open-project test from FetchReminderDetails, so
                    // reminder 1 is only cleared for a project that could raise it.
                    var loggedInUserId = (from a in _connection.Table<SM_Mob_UserDetails>().ToList() select a.EmployeeId).FirstOrDefault();
                    var projectResult = _connection.Table<SM_Mob_IndexProjects>().Where(a => a.IsSyncCompleted == true && a.ProjectId == ProjectId 
                                                                                          && ((a.Status.ToUpper()) == ("Open".ToUpper())) &&
                                                                                              a.EmployeeId == loggedInUserId && loggedInUserId != 0).FirstOrDefault();
                    if (projectResult != null)
                    {
                        difference = CurrentDate.Subtract(projectResult.LastSynced);
                        // Uses the same whole-hour age as FetchReminderDetails. Reminder 1 is
                        // cleared only when the last sync is under 24 hours old; a project that is
                        // still stale keeps it.
                        if (((difference.Days) * 24) + (difference.Hours) < 24)
                        {
                            var ReminderHistoryResult = _connection.Table<SM_Mob_ProjectReminders>().Where(x => x.ProjectId == ProjectId && x.IsDelete == false && x.ReminderId == 1).FirstOrDefault();
                            if (ReminderHistoryResult != null)
                            {
                                ReminderHistoryResult.IsDelete = true;
                                _connection.Update(ReminderHistoryResult);
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so callers cannot tell whether the reminder was
                // cleared.
                TraceErrorLog(ex, 0, "UpdateReminders", IncompleteSyncStatus.OtherError, null);
            }

        }
        #endregion

    }
}
#endregion
