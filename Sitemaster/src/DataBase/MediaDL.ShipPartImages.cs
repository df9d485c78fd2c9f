/*
 * Reads single ship-part image rows from the inherited SQLite _connection by ImageId, either
 * saving a new local file path onto the row or returning its stored image bytes.
 */
using System.Collections.Generic;
using SQLite;
using System.Linq;
using Sitemaster.Models;
using System.Security.Cryptography;

namespace Sitemaster.DataBase
{
    public partial class MediaDL : DBHelper
    {
        public static List<SM_ML_ShipPartImages> mediaProjectList = new List<SM_ML_ShipPartImages>();

        public static void UpdateShipPartImage(long ImageId,string ImageLocalPath)
        {

            // If no row has this ImageId, mediaBase is null and the assignment below throws
            // NullReferenceException.
            var mediaBase = _connection.Table<SM_ML_ShipPartImages>().Where(x => x.ImageId == ImageId).FirstOrDefault();
            mediaBase.ImageLocalPath = ImageLocalPath;
            _connection.Update(mediaBase);
        }

        public static byte[] GetShipPartImageData(long ImageId)
        {

            // A missing ImageId throws here too, rather than returning null.
            var mediaBase = _connection.Table<SM_ML_ShipPartImages>().Where(x => x.ImageId == ImageId).FirstOrDefault();
            return mediaBase.ImageData;
        }
    }
}
