/*
 * Fetches product immersion temperatures for a project from the web API, sending the last sync
 * time kept in the local database so the server can limit the response. Failures reach the caller
 * as exceptions: connection-lost and sync-error messages pass through unchanged, and other errors
 * are logged and replaced with a sync-error exception.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Sitemaster.Models;




using System.Threading;
using Sitemaster.Constants;
using AutoMapper;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;


using Sitemaster.DataBase;
using Newtonsoft.Json;
using System.Net.Http;
using IPlugInConnectivity = Plugin.Connectivity.Abstractions.IConnectivity;

namespace Sitemaster.Network
{
    public partial class APIInterface
    {
        #region Constants and Private Variables
        /// <summary>
        /// Read once, when the type is initialized. The value is joined directly to
        /// webAPIServerPath and the API path, so it needs a trailing slash: base + "api/" + "X"
        /// gives base + "api/X".
        /// </summary>
        public static string webAPIServer = Environment.GetEnvironmentVariable("SITEMASTER_WEBAPI") ?? "https://webapi-host.example/sitemasterwebapi/";
        public static string NETWORKCONSTANT = "common\\";

        public static bool recenEdit = false;
        public static string webAPIServerPath = "api/";

        public static SSPECDL siteSpec = new SSPECDL();
        public static BSRDL _bsrDL = new BSRDL();

        #endregion

        #region MasterData Sync
        public static async Task<MD_MobProductsTemperatureBO> FetchProductImmersionTemperatures(string APIPath, long projectId, CancellationToken cancellationToken, HttpClient _client = null)
        {
            MD_MobProductsTemperatureBO output = new MD_MobProductsTemperatureBO();
            // Declared outside the try block so the catch can log it; it is still empty if the
            // sync-time lookup throws first.
            string _APIPath = string.Empty;
            try
            {
                //Fetch last sync date time
                var syncDateTimeKeeper = DBHelper.GetDBHelper().GetKeeperSyncDateTime(projectId, APIPath);

                _APIPath = webAPIServer + webAPIServerPath + APIPath;

                // The anonymous object's property names become the JSON keys, giving
                // {"projectId":…,"dateTime":…}.
                var jsonrequest = JsonConvert.SerializeObject(new { projectId, dateTime = syncDateTimeKeeper.LastSyncDateTime });
                output = JsonConvert.DeserializeObject<MD_MobProductsTemperatureBO>(await
                       APIClient.GetResponseResult(APIClient.POST, _APIPath, jsonrequest, cancellationToken, projectId, 1, _client));

            }
            catch (Exception exp)
            {
                // Messages are compared case-insensitively by substring.
                if (exp.Message.ToUpper().Contains(ResourceConstants.CONNECTION_LOST.ToUpper()))
                {
                    throw exp;
                }
                else if (exp.Message.ToUpper().Contains(ResourceConstants.SYNC_ERROR.ToUpper()))
                {
                    throw exp;
                }
                else
                {
                    // Other errors are logged with the project and URL, then rethrown as a
                    // SYNC_ERROR exception, so an outer handler doing this same check rethrows it
                    // without logging again.
                    DBHelper.TraceErrorLog(exp, projectId, _APIPath, IncompleteSyncStatus.SyncError);
                    throw new Exception(ResourceConstants.SYNC_ERROR);
                }
            }
            return output;
        }
        #endregion


    }
}
