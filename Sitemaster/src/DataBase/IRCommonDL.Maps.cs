namespace Sitemaster.DataBase
{
    public partial class IRCommonDL
    {
        /// <summary>
        /// Stores the no-photo-available flag of a record; UpdateIR_AddPhotoActivity reads the
        /// stored flag.
        /// </summary>
        public void SetNoPhotoAvailable(long inspectionRecordId)
        {
            _connection.Execute("UPDATE SM_IR_InspectionRecords SET NoPhotoAvailable = 1 WHERE InspectionRecordsID = ?", inspectionRecordId);
        }
    }
}
