/*
 * Describes one position tab. The caller sets the position id, name and APT/FPT flags; SortOrder
 * and ReferenceCode are read from the reference code that the position id resolves to.
 */
using Sitemaster.DataBase;
using static Sitemaster.DataBase.HLVLLVDL;

namespace Sitemaster.Models.BusinessModel
{
    public class PositionalTabsBO
    {
        public long Position { get; set; }
        public string PositionalName { get; set; }
        /// <summary>
        /// These two getters repeat the GetReferenceCodesId lookup on each read and do not check
        /// for null, so Position must resolve to a reference code first.
        /// </summary>
        public long SortOrder { get { return DBHelper.GetDBHelper().GetReferenceCodesId(this.Position).ReferenceSortOrder; } }
        public string ReferenceCode { get { return DBHelper.GetDBHelper().GetReferenceCodesId(this.Position).ReferenceCode; } }
        public bool IsAPT { get; set; }
        public long APTPositionId { get; set; }
        public bool IsFPT { get; set; }
        public long FPTPositionId { get; set; }
    }
}
