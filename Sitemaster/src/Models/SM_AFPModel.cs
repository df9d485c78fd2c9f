/*
 * Two plain data holders with no SQLite mapping: a titled, dated entry, and a record of areas,
 * date, timing, attendees, defect details and text or audio notes.
 */
using System;

namespace Sitemaster.Models
{
    public class RecentEditsModel
    {
        public string Title { get; set; }
        public DateTime Date { get; set; }
    }

    public class _AFPModel
    {
        public int system_m2 { get; set; }
        public int Zone_m2 { get; set; }
        public DateTime date { get; set; }
        /// <summary>
        /// Start time and duration are strings, unlike the DateTime date above.
        /// </summary>
        public string start_time { get; set; }
        public string duration { get; set; }
        public string attendess { get; set; }
        public string Defect_Type { get; set; }
        public string Extent { get; set; }
        public string Dispersion { get; set; }

        public string NotesAudio { get; set; }
        public string NotesText { get; set; }
    }
}
