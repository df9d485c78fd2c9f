/*
 * Finds media library records and their linked ship part images and queues insert or delete
 * operations for them through UploadDalHelper.insert_update_delete, then returns media records.
 * GetAllMediaToExport queues image operations for machinery media, then hands off to
 * GetMediaRegistryModel. That method queues media rows reached through published folder syncs and
 * tank maps. MediaLibraryToUpdate works only on unsynced media whose images still have a null
 * ImagePath.
 */
using Sitemaster.Models;
using Sitemaster.Models.BusinessModel;
using Sitemaster.ResourceModel;
using System.Collections.Generic;
using System.Linq;

namespace Sitemaster.DataBase
{
    public partial class MediaDL : DBHelper
    {
        public IEnumerable<SM_ML_MediaLibrary> MediaLibraryToUpdate()
        {
            //addded ImagePath  == null as there is twice update of media records
            var data = from M in DB.Table<SM_ML_MediaLibrary>().Where(s => s.IsSynced == false)
                       join S in DB.Table<SM_ML_ShipPartImages>().Where(s => s.ImagePath == null)
                       on M.ImageId equals S.ImageId
                       select new { M, S };


            // Keeps machinery media rows whose image has no path but holds at least one byte of
            // image data.
            var uploadMediaData = from line in data
                                  .Where(l => l.M.MediaType == (ParameterStatic.MachineryMedia))
                                  .Where(l => string.IsNullOrEmpty(l.S.ImagePath) && (l.S.ImageData!=null && l.S.ImageData.Length>0))
                                  select line.S;
            // Picks machinery media rows whose image data is null or has zero length.
            var deleteMediaData = from line in data
                                  .Where(l => l.M.MediaType == (ParameterStatic.MachineryMedia))
                                  .Where(l => (l.S.ImageData == null || l.S.ImageData.Length == 0))
                                  select line.S;

            foreach (var item in uploadMediaData)
            {
                UploadDalHelper.insert_update_delete(TableNames.ML_ShipPartImages, DBOperation.Delete, item.ImageId, false);
            }

            foreach (var item in deleteMediaData)
            {
                UploadDalHelper.insert_update_delete(TableNames.ML_ShipPartImages, DBOperation.Delete, item.ImageId, false);
            }

            // The returned media rows are not filtered by MediaType. A media row appears once per
            // joined image row, so two images with the same ImageId yield it twice.
            return data.Select(a => a.M);
        }

        public IEnumerable<SM_ML_MediaLibrary> GetAllMediaToExport()
        {
            // Images that have bytes but no path are queued as inserts into ML_ShipPartImages.
            var uploadResult = from line in (DB.Table<SM_ML_MediaLibrary>().Where(s => s.MediaType == ParameterStatic.MachineryMedia))
                         .Join(DB.Table<SM_ML_ShipPartImages>(), M => M.ImageId, S => S.ImageId, (M, S) => new { M, S })
                         .Where(a => a.M.MediaType == "Photos" && string.IsNullOrEmpty(a.S.ImagePath) && (a.S.ImageData != null && a.S.ImageData.Length > 0))
                         select line.S;
            foreach (var item in uploadResult)
            {
                UploadDalHelper.insert_update_delete(TableNames.ML_ShipPartImages, DBOperation.Insert, item.ImageId, false);
            }

            // Images with null or empty data are queued as deletes, using the same join with the
            // opposite data test.
            var result = from line in (DB.Table<SM_ML_MediaLibrary>().Where(s => s.MediaType == ParameterStatic.MachineryMedia))
                         .Join(DB.Table<SM_ML_ShipPartImages>(), M => M.ImageId, S => S.ImageId, (M, S) => new { M, S })
                         .Where(a => a.M.MediaType == "Photos" && (a.S.ImageData == null || a.S.ImageData.Length == 0))
                         select line.S;
            foreach (var item in result)
            {
                UploadDalHelper.insert_update_delete(TableNames.ML_ShipPartImages, DBOperation.Delete, item.ImageId, false);
            }
           // The image queue is filled before the media rows are queued and returned.
           return GetMediaRegistryModel();
        }

        private IEnumerable<SM_ML_MediaLibrary> GetMediaRegistryModel()
        {
            // No is set to SiteSpecId, so tank data and tank maps are matched on the site spec id.
            // Positions must have a published folder sync, a reference code and a site spec to be
            // kept. The where on tankMap drops positions without a tank map, which makes that left
            // join behave as an inner join.
            var result2 = from sp in (DB.Table<SM_SS_SystemPositions>().Select(a => new SystemPositionsBO() { No = a.SiteSpecId, SiteSpecId = a.SiteSpecId, IrSysPosId = a.IrSysPosId, PositionalGroup = a.PositionalGroup, MainCoatingSystemId = a.MainCoatingSystemId, MinorCoatingSystemId = a.MinorCoatingSystemId }))
                          join fs in (DB.Table<SM_ML_FolderSync>().Where(a => a.UploadStatus == ((int)FolderSyncStatus.Published)))
                          on sp.IrSysPosId equals fs.IRSysPosId
                          join sRef in DB.Table<SM_SYS_ReferenceCodes>()
                          on sp.PositionalGroup equals sRef.ReferenceCodeId
                          join ss in DB.Table<SM_SS_SiteSpec>()
                          on sp.SiteSpecId equals ss.Id

                          join tankData in DB.Table<SM_TankData_LLV>()
                          on sp.No equals tankData.No into _tankData // Left Join
                          from tankData in _tankData.DefaultIfEmpty()

                          join ssMain in DB.Table<SM_SS_MainCoatingSystems>()
                          on sp.MainCoatingSystemId equals ssMain.Id into _ssMain // Left Join
                          from ssMain in _ssMain.DefaultIfEmpty()

                          join ssMinor in DB.Table<SM_SS_MinorSystems>()
                          on sp.MinorCoatingSystemId equals ssMinor.Id into _ssMinor // Left Join
                          from sMinor in _ssMain.DefaultIfEmpty()


                          join tankMap in DB.Table<SM_IR_TankMapHLV>()
                          on sp.No equals tankMap.TankId into _tankMap
                          from tankMap in _tankMap.DefaultIfEmpty()
                          where tankMap != null
                          join M in (DB.Table<SM_ML_MediaLibrary>().Where(l => l.MediaType == (ParameterStatic.MachineryMedia)))
                          on tankMap.No equals M.TankNo
                          select M;

            // A media row reached through several positions or tank maps is queued once for each
            // path.
            foreach (var item in result2)
            {
                UploadDalHelper.insert_update_delete(TableNames.ML_MediaLibrary, DBOperation.Insert, item.MediaId);
            }

            // The returned sequence is the same deferred query, so enumerating it runs the joins
            // again rather than reusing the rows queued above.
            return result2;
        }
    }
}
