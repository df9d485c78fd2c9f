using System.Linq;
using Sitemaster.Models;
using Sitemaster.Models.DBModels;

namespace Sitemaster.DataBase
{
    /// <summary>
    /// Names the sync shows for records it discards.
    /// </summary>
    public partial class HLVLLVDL : DBHelper
    {
        /// <summary>
        /// "Position / Zone" for a tank zone of a non-spec CCS position: the position's own free
        /// text name when it has one, else its system name.
        /// </summary>
        public static string GetSystemPositionTanksZoneNamesNSPCCS(long IRSysPosId, long LLVImageId)
        {
            SM_SS_SystemPositions position = _connection.Table<SM_SS_SystemPositions>().Where(x => x.IrSysPosId == IRSysPosId).FirstOrDefault();
            string positionName = position == null ? null : _connection.Table<SM_SYS_FreeTextCntrl>().Where(x => x.ReferenceCodeId == position.SubPosition1Freetext).Select(x => x.Value).FirstOrDefault();
            string zoneName = _connection.Table<SM_TankData_LLVImages>().Where(x => x.LLVImageId == LLVImageId).Select(x => x.ZoneName).FirstOrDefault();
            return (string.IsNullOrEmpty(positionName) ? SystemNameForSyncDisplay(IRSysPosId) : positionName) + " / " + zoneName;
        }
    }
}
