/*
 * Holds only a positional group id and derives the group's name, code and sort order from the
 * reference code record that GetReferenceCodesId returns for that id.
 */
using Sitemaster.DataBase;
using static Sitemaster.DataBase.HLVLLVDL;

namespace Sitemaster.Models.BusinessModel
{
    public class PositionalGroupTabsBO
    {
        public long PositionalGroup { get; set; }
        /// <summary>
        /// Each derived property runs its own lookup on every read, and none checks for a null
        /// result, so PositionalGroup must resolve to an existing reference code before any of them
        /// is read.
        /// </summary>
        public string PositionalGroupName { get { return DBHelper.GetDBHelper().GetReferenceCodesId(this.PositionalGroup).Value; } }
        public string PositionalGroupCode { get { return DBHelper.GetDBHelper().GetReferenceCodesId(this.PositionalGroup).ReferenceCode; } }
        public long SortOrder { get { return DBHelper.GetDBHelper().GetReferenceCodesId(this.PositionalGroup).ReferenceSortOrder; } }
    }
}
