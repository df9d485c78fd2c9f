/*
 * Plain reminder for a project: text, hours, seen and delete flags, and creation and mobile update
 * times, with no logic.
 */
using System;

namespace Sitemaster.Models
{
    public class RemindersBO
    {
        public long Id { get; set; }
        public long ProjectId { get; set; }
        public long ReminderId { get; set; }
        public string ProjectName { get; set; }
        public decimal Hours { get; set; }
        public string ReminderText { get; set; }
        public bool IsSeen { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime MobileUpdatedDate { get; set; }
        public bool IsDelete { get; set; }
    }
}
