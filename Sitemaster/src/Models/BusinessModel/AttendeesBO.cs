/*
 * Holds one attendee of an inspection record as plain name, id and delete-flag properties, plus an
 * employee id fetched from the database on demand.
 */
using System;
using Sitemaster.DataBase;
using Sitemaster.Utility;

namespace Sitemaster.Models.BusinessModel
{
    public class AttendeesBO
    {

        #region Property

        public long AttendeesId { get; set; }

        public long InspectionRecordsID { get; set; }

        public Nullable<long> ProjectTSSpecsId { get; set; }

        public Nullable<bool> isDelete { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Not stored and has no setter. Each read asks DBHelper for the id of the current
        /// DataFlowClass.ProjectId and this ProjectTSSpecsId, so the result follows whichever
        /// project is current.
        /// </summary>
        public Nullable<long> EmployeeId
        {
            get
            {
                DBHelper dBHelper = DBHelper.GetDBHelper();
                return dBHelper.GetAttendeeEmployeeId(DataFlowClass.ProjectId, ProjectTSSpecsId);

            }
        }

        #endregion
    }
}
