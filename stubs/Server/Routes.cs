// Stand-in web API server: the routes, as the app's Network/APIInterface*.cs and controllers build them
// (after the base address; see README for the list). Bodies and answers are the app's model types as JSON.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Newtonsoft.Json.Linq;

namespace Server
{
    public static class Routes
    {
        private delegate JToken Handler(HttpContext context, JObject user, JToken body);

        public static void Map(WebApplication app, Store store)
        {
            var downloads = new Downloads(store);
            var uploads = new Uploads(store);
            var catalogue = downloads.Catalogue;

            void Get(string pattern, Handler handler) => Add(app, store, pattern, "GET", handler);
            void Post(string pattern, Handler handler) => Add(app, store, pattern, "POST", handler);
            void Both(string pattern, Handler handler) => Add(app, store, pattern, "GET,POST", handler);
            JToken Full(string api, JObject user, long projectId) => catalogue[api](user, projectId, DateTime.MinValue);

            // Sign-in and index (APIInterface.SyncProjectDetails: {APIContants.MASTERDATAAPI}GetProjectDetails/{id}).
            Get("/{a}/{b}/GetProjectDetails/{id:long}", (c, u, b) => downloads.ProjectDetails(u, Id(c), DateTime.MinValue));
            Post("/SMMobile/SizeMobile/GetSizebyApi", (c, u, b) => Sizes(store, downloads, u, b));

            // Master data (APIInterface.DownloadMasterDataAsync, .2 GetMasterData/GetCompetitorData, .5 SyncSystemData).
            Get("/SMMobile/MasterData/GetAllTaskTypeCodes", (c, u, b) => store.Master("TaskTypeCodes"));
            Get("/SMMobile/MasterData/GetAllTaskTypeCodesMinorSystems", (c, u, b) => store.Master("TaskTypeCodesMinorSystems"));
            Get("/SMMobile/MasterData/GetReferenceCodeData", (c, u, b) => Full("SMMobile/MasterData/GetReferenceCodeData", u, 0));
            Post("/SMMobile/MasterData/GetCompetitorMasterData", (c, u, b) => catalogue["SMMobile/MasterData/GetCompetitorMasterData"](u, 0, Http.Since(b, "LastSyncDateTime", "Item2")));
            Get("/SMMobile/MasterData/GetCascadingData_IR", (c, u, b) => Full("SMMobile/MasterData/GetCascadingData_IR", u, 0));
            Post("/SMMobile/MasterData/GetAllFactorySiteMasterData", (c, u, b) => Full("SMMobile/MasterData/GetAllFactorySiteMasterData", u, 0));
            Get("/SMMobile/MasterData/GetAllSystemPositionCodeData", (c, u, b) => Full("SMMobile/MasterData/GetAllSystemPositionCodeData", u, 0));
            Get("/SMMobile/MasterData/GetSupportTeamMembersData", (c, u, b) => Full("SMMobile/MasterData/GetSupportTeamMembersData/", u, 0));
            Both("/SMMobile/MasterData/GetAllProductMasterDataByProject/{id:long?}", (c, u, b) => Full("SMMobile/MasterData/GetAllProductMasterDataByProject", u, Id(c, b)));
            Both("/SMMobile/MasterData/GetAllProductThinnerMasterDataByProject/{id:long?}", (c, u, b) => Full("SMMobile/MasterData/GetAllProductThinnerMasterDataByProject", u, Id(c, b)));
            Post("/SMMobile/SiteSpecMobile/GetAllApplicationGuideTemperature", (c, u, b) =>
                catalogue["SMMobile/SiteSpecMobile/GetAllApplicationGuideTemperature"](u, Id(c, b), Http.Since(b, "dateTime")));
            Post("/SMMobile/SiteSpecMobile/GetFreeTextValueByReferenceCodeId", (c, u, b) =>
            {
                var ids = (Http.Find(b, "lstActiveMostItems") as JArray)?.Values<long>().ToList() ?? new List<long>();
                return new JArray(store.Master("FreeTexts").Where(f => ids.Contains((long)f["Id"])));
            });

            // Site spec (APIInterface.Queries GetSiteSpecProjectData, IssueSiteSpecSync, GetSiteSpecPDFForSync).
            foreach (var api in new[] { "GetAllSiteSpecMain_MainCoatingSystemDetails", "GetAllSiteSpec_MinorCoat_ProductDetails", "GetAllSiteSpec_QualityVerification_RecoatTimeDetails",
                "GetAllSurfacePrep_SystemPositionDetails", "GetSiteSpecDetailsByProjectID" })
            {
                string name = "SMMobile/SiteSpecMobile/" + api + "/";
                Get("/" + name + "{id:long}", (c, u, b) => Full(name, u, Id(c)));
            }
            Post("/SMMobile/MiscTasksMobile/UpdateSiteSpecIssued", (c, u, b) =>
            {
                var issued = (b as JArray ?? Http.Find(b, "SiteSpecIssuedBO") as JArray ?? new JArray()).OfType<JObject>();
                var menus = uploads.IssueSiteSpecs(u, issued);
                var result = menus.Count > 0 ? Downloads.MenuBO((JObject)menus[0]) : new JObject();
                result["SiteSpecificationDoc"] = menus;
                return result;
            });
            Post("/SMMobile/SiteSpecMobile/GeneratePdfByProjectID", (c, u, b) =>
            {
                long siteSpecId = Http.FindLong(b, "SiteSpecId") ?? 0;
                var menus = downloads.SiteSpec(u, Id(c, b), DateTime.MinValue, "SiteSpecMenu")["SiteSpecMenu"];
                var menu = menus.FirstOrDefault(m => siteSpecId == 0 || (long)m["SiteSpecId"] == siteSpecId);
                return menu == null ? JValue.CreateNull() : downloads.SiteSpecPdf((JObject)menu);
            });

            // Hull map, tanks and positions (APIInterface.SystemData SyncSystemData).
            Post("/SMMobile/BELRANIXMobile/GetHullMapImagesMobSync", (c, u, b) => catalogue["SMMobile/BELRANIXMobile/GetHullMapImagesMobSync/"](u, Id(c, b), Http.Since(b, "syncDateTime")));
            Get("/SMMobile/BELRANIXMobile/GetTankDataForMobileHLV/{id:long}", (c, u, b) => Full("SMMobile/BELRANIXMobile/GetTankDataForMobileHLV/", u, Id(c)));
            Post("/SMMobile/BELRANIXMobile/GetLLVTanksMobSync", (c, u, b) => downloads.TanksLLV(u, Id(c, b), Http.Since(b, "lstllvTank")));

            // Batches, phases, recent edits, CDI, PDP, project data, client toggle.
            Post("/SMMobile/BSRMobile/GetBSRDetailsByProjectID", (c, u, b) =>
            {
                var mobileIds = uploads.Batches(u, Id(c, b), Http.Find(b, "bsrData") as JArray);
                var answer = downloads.Batches(u, Id(c, b), Http.Since(b, "syncDateTime"));
                // An uploaded batch comes back under its server id (BatchId) with the tablet's id beside it (MobileBatchId).
                foreach (var batch in answer["BatchSummary"].OfType<JObject>().Where(x => mobileIds.ContainsKey((long)x["BatchId"])))
                {
                    batch["MobileBatchId"] = mobileIds[(long)batch["BatchId"]];
                }
                return answer;
            });
            Post("/SMMobile/MasterData/GetPhasesAndSubPhasesByProjectId", (c, u, b) =>
            {
                long projectId = Http.FindLong(b, "Item1", "projectId", "ProjectID") ?? 0;
                uploads.Rows(u, projectId, b?.SelectTokens("..*").OfType<JArray>().FirstOrDefault(), "Phases", "FileProgressID");
                return downloads.Section(u, projectId, "Phases", DateTime.MinValue);
            });
            Post("/SMMobile/MasterData/GetRecentEditDataByProjectId", (c, u, b) =>
            {
                var rows = b as JArray ?? new JArray();
                var projectIds = rows.Select(r => (long?)r["ProjectId"] ?? 0).Where(id => id != 0).Distinct().ToList();
                foreach (var projectId in projectIds)
                {
                    // A row without a screen only names the project (the app has no edits of its own): nothing to keep.
                    // The app sends its screens' edits without the server's id: a screen's edit kept already is that one.
                    var kept = store.Project(u, projectId)?["RecentEdits"] as JArray ?? new JArray();
                    var edits = new JArray(rows.Where(r => (long?)r["ProjectId"] == projectId && (string)r["screenName"] != null));
                    foreach (var edit in edits.OfType<JObject>())
                    {
                        edit["HistoryId"] = kept.FirstOrDefault(k => (long?)k["InspectionRecordId"] == 0 && (string)k["screenName"] == (string)edit["screenName"])?["HistoryId"] ?? edit["HistoryId"];
                    }
                    uploads.Rows(u, projectId, edits, "RecentEdits", "HistoryId");
                }
                return new JArray((projectIds.Count > 0 ? projectIds : store.ProjectIds(u)).SelectMany(id => downloads.Section(u, id, "RecentEdits", DateTime.MinValue)));
            });
            Get("/SMMobile/CDIMobile/GetCDILiveInfo{id:long}", (c, u, b) => downloads.Cdi(u, Id(c), DateTime.MinValue));
            Post("/SMMobile/CDIMobile/SyncCDIDetails", (c, u, b) => uploads.Cdi(u, b as JObject ?? new JObject()));
            Get("/SMMobile/MiscTasksMobile/GeneratePDPPdfByProjectID_Sync/{id:long}", (c, u, b) => downloads.Pdp(u, Id(c), DateTime.MinValue));
            Handler projectData = (c, u, b) =>
            {
                var project = store.Project(u, Id(c));
                return new JObject
                {
                    ["Projects"] = project == null ? new JArray() : new JArray(project["Index"]),
                    ["ProjectVersions"] = project == null ? new JArray() : new JArray(project["SiteSpec"]["SiteSpec"].Select(s => new JObject { ["ProjectId"] = s["ProjectId"], ["SiteSpecId"] = s["Id"], ["RevisionNo"] = s["RevisionNo"] }))
                };
            };
            Get("/SMMobile/MiscTasksMobile/GetProjectData{id:long}", projectData);
            Get("/SMMobile/ClientToggleMobile/Get/{id:long}", (c, u, b) => new JObject { ["ProjectId"] = Id(c), ["ProjectSwitchSelected"] = store.Project(u, Id(c))?["ClientToggle"] ?? false });

            // Error logs (APIInterface.Queries SyncErrorLogs).
            Post("/SMMobile/MiscTasksMobile/SaveErrorLog", (c, u, b) => uploads.ErrorLogs(u, b as JArray ?? new JArray()));

            // Media (APIInterface.MediaAndSupportTeam SyncMedia; documents by MediaDL.Downloads).
            Post("/SMMobile/MediaMobile/SyncFolderStructureAndImageDetails", (c, u, b) =>
            {
                long projectId = Id(c, b);
                uploads.Media(u, projectId, Http.Find(b, "imageDetails") as JObject);
                return downloads.Media(u, projectId, Http.Since(b, "lastSyncDateTIme"), true);
            });
            Post("/SMMobile/MediaMobile/GetDocumentDetailsByProjectId_Sync", (c, u, b) => downloads.Media(u, Id(c, b), Http.Since(b, "lastSyncDateTIme", "LastSyncDate"), false));

            // Inspection records (APIInterface.cs, APIInterface.InspectionRecords.cs; retries resend SyncInspectionBO).
            Post("/SMMobile/BELRANIXMobile/GetIRWebDetails_Sync", (c, u, b) => downloads.InspectionRecords(u, new[] { Id(c, b) }, Http.Since(b, "lastSyncDate")));
            Handler syncIndex = (c, u, b) =>
            {
                if (b is JArray keepers)
                {
                    return Keepers(store, downloads, u, keepers);
                }
                var saved = uploads.InspectionRecords(u, Http.Find(b, "InspectionRecords") as JArray ?? new JArray());
                return new JObject { ["InspectionRecords"] = saved, ["LastSyncDate"] = DateTime.Now };
            };
            Post("/SMMobile/BELRANIXMobile/SyncIndexDetails_ByProject", syncIndex);
            Post("/{a}/{b}/_SyncMobileNWebInspectionRecords", (c, u, b) => uploads.InspectionRecords(u, b as JArray ?? new JArray()));
        }

        private static void Add(WebApplication app, Store store, string pattern, string methods, Handler handler)
        {
            app.MapMethods(pattern, methods.Split(','), async (HttpContext context) =>
            {
                JToken body;
                try
                {
                    body = context.Request.Method == "POST" ? await Http.Body(context) : JValue.CreateNull();
                }
                catch (Newtonsoft.Json.JsonException ex)
                {
                    return Results.BadRequest(ex.Message);
                }
                var user = Http.User(context);
                return Http.Json(store.Locked(() =>
                {
                    var answer = handler(context, user, body);
                    store.Save();
                    return answer;
                }));
            });
        }

        private static long Id(HttpContext context, JToken body = null)
        {
            var value = context.Request.RouteValues["id"];
            return value != null && long.TryParse(value.ToString(), out long id) ? id : (Http.FindLong(body, "projectId", "ProjectId", "ProjectID", "Item1") ?? 0);
        }

        /// <summary>
        /// SizeApiWebList: for each API the app names, how much it would download since the date it gives.
        /// </summary>
        private static JObject Sizes(Store store, Downloads downloads, JObject user, JToken body)
        {
            long projectId = Http.FindLong(body, "projectId") ?? 0;
            var list = new JArray();
            foreach (var entry in (Http.Find(body, "apiNamesNSyncdates") as JArray ?? new JArray()).OfType<JObject>())
            {
                string api = (string)entry["Key"];
                // The app fetches phases and recent edits in steps of their own while this answer does not size them:
                // this server does not measure them, so it leaves them out.
                if (api == "SMMobile/MasterData/GetPhasesAndSubPhasesByProjectId/" || api == "SMMobile/MasterData/GetRecentEditDataByProjectId")
                {
                    continue;
                }
                var since = entry["Value"]?["LastSyncDate"] is JToken date && date.Type != JTokenType.Null ? Http.Date(date) : DateTime.MinValue;
                // SyncSystemData's first three steps are required: their routes send the whole list each time.
                if (api != null && (api.EndsWith("GetAllProductMasterDataByProject") || api.EndsWith("GetAllProductThinnerMasterDataByProject") || api.EndsWith("GetAllApplicationGuideTemperature")))
                {
                    since = DateTime.MinValue;
                }
                var measure = downloads.Catalogue.TryGetValue(api ?? string.Empty, out var payload) ? Downloads.Measure(payload(user, projectId, since)) : (0, 0L);
                list.Add(new JObject
                {
                    ["Name"] = api.TrimEnd('/').Split('/').Last(), ["projectId"] = projectId, ["ApiName"] = api,
                    ["Size"] = new JObject { ["Size"] = measure.Item2, ["Count"] = measure.Item1 }, ["Syncdate"] = DateTime.Now
                });
            }
            return new JObject { ["ListSizeApi"] = list, ["APIRegion"] = user["Region"] };
        }

        /// <summary>
        /// SM_Mob_SyncDateTimeKeeper rows back: a table with nothing new since its date moves to now.
        /// </summary>
        private static JArray Keepers(Store store, Downloads downloads, JObject user, JArray keepers)
        {
            foreach (var keeper in keepers.OfType<JObject>())
            {
                string table = (string)keeper["TableName"] ?? string.Empty;
                var since = keeper["LastSyncDateTime"] == null ? DateTime.MinValue : Http.Date(keeper["LastSyncDateTime"]);
                if (downloads.Catalogue.TryGetValue(table, out var payload) && Downloads.Measure(payload(user, (long?)keeper["ProjectId"] ?? 0, since)).Count == 0)
                {
                    keeper["LastSyncDateTime"] = DateTime.Now;
                }
            }
            return keepers;
        }
    }
}
