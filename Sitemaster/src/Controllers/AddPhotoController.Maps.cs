using Sitemaster.DataBase;
using Sitemaster.Models.BusinessModel;

namespace Sitemaster.Controllers
{
    public partial class AddPhotoController
    {
        /// <summary>
        /// Marks the record as having no photo available (the map's "no photo" button) and saves
        /// it with the complete, photo-obligation and warning flags that follow from that.
        /// </summary>
        public void SaveNPAForIR(InspectionRecordBO inspectionRecord)
        {
            var iRCommonDL = new IRCommonDL();
            iRCommonDL.SetNoPhotoAvailable(inspectionRecord.InspectionRecordsID);
            iRCommonDL.UpdateIR_AddPhotoActivity(inspectionRecord);
        }
    }
}
