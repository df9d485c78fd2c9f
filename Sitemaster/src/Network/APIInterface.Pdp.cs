/*
 * Runs the drawing step of the project sync: it returns at once unless a sync is running and the
 * size check lists data for the PDP API, then downloads drawings and their positions, stores both
 * for the project and reports the step's elapsed time to the progress estimate.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Sitemaster.Constants;
using Sitemaster.Controllers;
using Sitemaster.DataBase;
using Sitemaster.Interfaces;
using Sitemaster.Models.BusinessModel;
using Sitemaster.Models.DBModels;
using Sitemaster.Utility;

namespace Sitemaster.Network
{
    public partial class APIInterface
    {
        /// <summary>
        /// The project's drawings (PDP) and their positions, when the server reports changes; they
        /// are what the misc tasks' drawings list shows.
        /// </summary>
        public static async Task SyncPdp(long projectID, IUpdateScreen updateScreen, CancellationToken cancellationToken, HttpClient _client)
        {
            if (!DataFlowClass.IsSyncProgress || !SizeApiController.sizeBOsServer.SizeApiWebs.Exists(x => x.ApiName == ApiRoutePathConstant.GetAllPDPDetailsByProjectID && x.Size.Size > 0))
            {
                return;
            }
            DateTime startTime = DateTime.Now;
            MasterDataBO pdpMaster = await GetPDPPDFForSync(projectID, updateScreen, cancellationToken, _client);
            // A null answer skips both saves and the progress report, so the step ends without
            // error.
            if (pdpMaster != null)
            {
                // A missing list is passed on as an empty one, so the save methods never get null.
                DBHelper.GetDBHelper().SavePDPMasterDetails(pdpMaster.PDPMasterDetails ?? new List<SM_MISC_PDPMaster>(), projectID);
                DBHelper.GetDBHelper().SavePDPPositionDetails(pdpMaster.PDPPositionalDetails ?? new List<SM_MISC_PDPPositionDetails>());
                // The time counts from before the download, so it covers the call and both saves.
                await SizeApiController.SetProgress(ApiRoutePathConstant.GetAllPDPDetailsByProjectID, projectID, DateTime.Now - startTime, true);
            }
        }
    }
}
