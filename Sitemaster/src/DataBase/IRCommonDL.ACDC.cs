/*
 * Keeps the AC-DC link rows of one inspection record in the local SQLite store. Saving inserts or
 * updates each given link with audit fields, matching stored rows by IRACID under the record's ID,
 * while deleting removes the rows for the given IRACIDs under that ID.
 */
using Sitemaster.Models;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace Sitemaster.DataBase
{
    public partial class IRCommonDL : DBHelper
    {
        
        #region AC_DC

        public void Save_AC_DC(List<SM_IR_AC_DC> data, long sInspectionRecordID)
        {
            if (data != null)
            {
                // All links are read once so the loop matches in memory, and ElementAt(0) on the
                // next line throws when no user row is stored.
                var storedLinks = DBHelper._connection.Table<SM_IR_AC_DC>().ToList();
                var AssignedBy = _connection.Table<SM_Mob_UserDetails>().ToList().ElementAt(0).EmployeeId;
                foreach (var item in data)
                {
                    var storedLink = storedLinks.Where(z => z.IRACID == item.IRACID && z.IRDCID == sInspectionRecordID).FirstOrDefault();
                    // Set after the lookup so every saved row carries this record's ID, whatever
                    // the item held.
                    item.IRDCID = sInspectionRecordID;
                    if (storedLink == null)
                    {
                        item.CreatedBy = AssignedBy;
                        item.CreatedDate = DateTime.Now;
                        _connection.Insert(item);
                    }
                    else
                    {
                        item.UpdatedBy = AssignedBy;
                        item.UpdatedDate = DateTime.Now;
                        _connection.Update(item);
                        
                    }
                }
            }

        }


        private void DeleteIR_AC_DC(List<SM_IR_AC_DC> sIR_AC_DC, long sInspectionRecordID)
        {
            if (sIR_AC_DC != null && sIR_AC_DC.Count > 0)
            {
                foreach (var item in sIR_AC_DC)
                {
                    TableQuery<SM_IR_AC_DC> table = _connection.Table<SM_IR_AC_DC>();
                    // Rows of other records that share an IRACID stay.
                    table.Delete(x => x.IRACID == item.IRACID && x.IRDCID == sInspectionRecordID);
                }
            }
        }
        #endregion
    }


}
